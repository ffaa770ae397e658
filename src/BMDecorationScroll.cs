/*
 * Keeps one decoration upgrade card selected in a scrolled list and clears the selection in the
 * linked equipment list, so only one of the two lists shows a choice. Active deselects every card,
 * restores their original sibling order, then moves the chosen card last and marks it active.
 * Another scene can request a card through the static ActiveItem before this one loads. Start then
 * selects that card, and the first Update also scrolls to it and clears the request.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class BMDecorationScroll : MonoBehaviour
	{
		public GameObject infoBG_food;
		public GameObject infoBG_decoration;
				
		public static bool startActive = false;
		public static int startActiveItem = 0;
		
		public ScrollRect scrollRect;
		public BMUpgradeItem[] items;
		private int currentItem;
		public Scrollbar scrollBar;


		public BMEquipmentScroll equipmentScroll;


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

				// Example: with 10 cards and card 2 requested, the bar value is (10 - 2 - 1) / (10
				// + 3) = 7/13, about 0.54.
				scrollBar.value = (items.Length - startActiveItem - 1f) / (items.Length + 3f);

				UnselectEquipment();

				RectTransform scrollRectParent = scrollRect.gameObject.GetComponent<RectTransform>();
				// limit assumes every card is 110 units tall, so it is the content height that
				// lies beyond the visible area.
				float limit = items.Length * 110f - scrollRectParent.rect.height;
				// Example: with 10 cards and a view 440 high, limit is 660, and card 2 gives 1 -
				// 110 * 5 / 660, about 0.17; a small list or a high index can fall outside 0..1,
				// hence the clamp below.
				float position = 1f - (110f * (startActiveItem + 3f)) / limit; 

				
				if (position < 0)
				{
					position = 0;
				}
				else if (position > 1)
				{
					position = 1;
				}
				
				scrollRect.verticalNormalizedPosition = position;
				
				// Clearing the request stops later frames from repeating the jump, and leaves
				// index 0 for the next load.
				startActiveItem = 0;
				startActive = false;
			}
		}

		private void UnselectEquipment() {
			// Switches the shared info background to the decoration version, then deselects every
			// equipment card.
			infoBG_food.SetActive (false);
			infoBG_decoration.SetActive (true);

			foreach (BMEquipmentItem item in equipmentScroll.items) {
				item.SetActive(false);
			}
		}
		
		private void UpdatePanel ()
		{
		}
		
		public void Active (int itemID)
		{
			UnselectEquipment ();

			// The sound plays only when the selection changes; currentItem starts at 0, so a first
			// selection of card 0 is silent.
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
				// Restores each card to its array position so that only the newly chosen card ends
				// up out of order.
				items [i].gameObject.transform.SetSiblingIndex (i );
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
