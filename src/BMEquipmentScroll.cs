/*
 * Keeps one equipment card selected in a scrolled list. Choosing a card clears the decoration
 * list's selection, switches the shared info background to the food version, resets every card's
 * order and look, and moves the chosen card to draw last. While the equipment tutorial runs,
 * Active ignores every card except BMTutorialEquipment.cardID. A static request made through
 * ActiveItem picks the card at Start and is applied, with scrolling, on the next Update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class BMEquipmentScroll : MonoBehaviour
	{	
		public GameObject infoBG_food;
		public GameObject infoBG_decoration;
				
		public static bool startActive = false;
		public static int startActiveItem = 0;
		
		public ScrollRect scrollRect;
		public BMEquipmentItem[] items;

		public Scrollbar scrollBar;

		public BMDecorationScroll decorationScroll;


		public int currentItem;


		void Start ()
		{
			if (startActiveItem < 0 || startActiveItem >= items.Length) {
				startActiveItem = 0;
			}
			
			Active (startActiveItem);
			UpdatePanel ();


		}

		void Update() 
		{
			if (startActive) {
				// The card is marked active again here because Start may have run before the
				// request was set.
				items[startActiveItem].SetActive(true);

				UnselectDecoration();

				RectTransform scrollRectParent = scrollRect.gameObject.GetComponent<RectTransform>();
				float limit = items.Length * 110f - scrollRectParent.rect.height;
				// Example: with 10 cards and a view 440 high, limit is 660, so card 3 gives 1 -
				// 330 / 660 = 0.5; card 0 gives exactly 1, and only the lower bound needs a clamp.
				float position = 1f - (110f * (startActiveItem)) / limit; 


				if (position < 0)
				{
					position = 0;
				}
				
				scrollRect.verticalNormalizedPosition = position;
				// Example: with 10 cards and card 3, the bar value is (10 + 3 - 3) / 13, about
				// 0.77; it is written after the scroll position.
				scrollBar.value = ((float)items.Length + 3.0f - startActiveItem) / ((float)items.Length + 3f);

				startActiveItem = 0;
				startActive = false;
			}
		}

		private void UnselectDecoration() {
			infoBG_food.SetActive (true);
			infoBG_decoration.SetActive (false);

			foreach (BMUpgradeItem item in decorationScroll.items) {
				item.SetActive(false);
			}
		}

		
		private void UpdatePanel ()
		{
		}

		public void ActivateByEquipmentId(int id) {

		}
		
		public void Active (int itemID)
		{
			if (BMTutorialEquipment.isTutorial) {
				// During the tutorial, any other card is rejected before anything changes, so the
				// current selection stays.
				if (itemID != BMTutorialEquipment.cardID) {
					return;
				}
				
				BMTutorialEquipment.ActiveCard ();
			}


			UnselectDecoration ();

			if (currentItem != itemID) {
				SoundsManager.PlaySound(SoundsName.screen_open);
			}
			
			currentItem = itemID;
			Reset ();
			// An index past the last sibling moves the card to the end of its parent, so it draws
			// over the others.
			items [itemID].gameObject.transform.SetSiblingIndex (items.Length);
			items [itemID].SetActive (true);
			UpdatePanel ();
		}
		
		private void Reset ()
		{
			for (int i = 0; i < items.Length; ++i) {
				items [i].gameObject.transform.SetSiblingIndex (i);
				items [i].SetActive (false);
			}
		}

		public int GetCurrentItem() {
			return currentItem;
		}

		public static void ActiveItem (int id) {
			startActiveItem = id;
			startActive = true;
		}
	}
} // namespace
