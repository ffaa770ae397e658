/*
 * One stat row on the kitchen card. It shows either a plain value or a value with its change to
 * the next level, plus a positive or negative icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class KitchenCardParam : MonoBehaviour
	{
		public Text title;
		public Text value;
		public Text value2;
		public Text addValue;
		public GameObject positiveIcon;
		public GameObject negativeIcon;

		public virtual void SetParam(string title, string value, string addValue, bool isPositive)
		{
			this.title.text = title;
			this.value.text = value;
			this.value2.text = value;
			this.addValue.text = addValue;

			// An empty addValue shows only value2 with no icons. Otherwise value, addValue and one
			// icon chosen by isPositive are shown.
			bool hasAddValue = addValue != "";
			value2.enabled = !hasAddValue;
			this.value.enabled = hasAddValue;
			this.addValue.enabled = hasAddValue;
			positiveIcon.SetActive(isPositive && hasAddValue);
			negativeIcon.SetActive(!isPositive && hasAddValue);

			if (hasAddValue)
			{
				// addValue must parse as a number, for example "+1" or "-0.5".
				float val = float.Parse(addValue);

				Vector3 scale = positiveIcon.transform.localScale;
				// A positive change flips the positive icon vertically; zero or a negative change
				// keeps its normal scale.
				scale.y = val > 0 ? -1 : 1;
				positiveIcon.transform.localScale = scale;
			}
		}
	}
}
