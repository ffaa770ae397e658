/*
 * Fills the attached Text with the translation of stringID on Start and each time the object is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class SetLabelText : MonoBehaviour
	{
		public string stringID;
		private Text label;

		private void Awake()
		{
			label = GetComponent<Text>();
		}

		private void Start()
		{
			SetText();
		}

		private void OnEnable()
		{
			SetText();
		}

		private void SetText()
		{
			// Fetches the Text again if label has not been set yet.
			if (label == null)
				label = GetComponent<Text>();
			label.text = BMLanguagePack.GetTranslatedString(stringID);
		}
	}
}
