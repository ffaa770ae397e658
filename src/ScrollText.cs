using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	/// <summary>
	/// A text inside a scroll view. Rebuild fits the scroll content to the text's height and
	/// scrolls back to the top; call it after changing the text.
	/// </summary>
	public class ScrollText : MonoBehaviour
	{
		public ScrollRect scrollRect;
		public Text text;

		public void Rebuild()
		{
			RectTransform content = scrollRect.content;
			Vector2 size = content.sizeDelta;
			size.y = text.preferredHeight;
			content.sizeDelta = size;
			scrollRect.verticalNormalizedPosition = 1;
		}
	}
}
