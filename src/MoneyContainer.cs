/*
 * Holds one customer's payment and an optional visual object for a seat id. A click frees that
 * seat in BMCustomerManager.emptyPlace when the id is in range. When money is positive, the click
 * fires onTakeMoneyEvent, records the achievement, adds the rounded amount, shows the effect and
 * plays a sound. It then clears the container.
 */
using GalleNo.TimeManagers;
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{
	public class MoneyContainer : EventSystem
	{
		private int id;
		private float money;
		private GameObject container;
		private UnityEvent onTakeMoneyEvent = new UnityEvent();
	
		public override void OnClick ()
		{
			if (id >= 0 && id < BMCustomerManager.emptyPlace.Length) {
				BMCustomerManager.emptyPlace [id] = true;
			}
			if (money > 0) {
				onTakeMoneyEvent.Invoke ();
				Achievements.AchiGetMoney (id);
				// Mathf.Round rounds halves to the even number, so 2.5 pays 2 and 3.5 pays 4.
				int moneyAmount = (int)Mathf.Round(money);
				BMGameplayManager.AddMoney (moneyAmount);
				MoneyChangeEffect.Instantiate(moneyAmount, transform.position);
				SoundsManager.PlaySound (SoundsName.money_collected);
			}
			Clear ();
		}
	
		public void SetMoney (float money)
		{
			this.money = money;
		}
	
		public void SetId (int id)
		{
			this.id = id;
		}
	
		public void SetContainer (GameObject container)
		{
			this.container = container;
			if (this.container != null) {
				this.container.transform.position = transform.position;
			}
		}
	
		public bool IsEmpty ()
		{
			// Empty only when there is no money and no visual object.
			return money == 0 && container == null;
		}
	
		public int GetId ()
		{
			return id;
		}
	
		public void Clear ()
		{
			money = 0;
			if (container != null) {
				Destroy (container);
			}
			container = null;
		}
	
		public float GetMoney() {
			return money;
		}
	
		public UnityEvent GetOnTakeMoneyEvent ()
		{
			return onTakeMoneyEvent;
		}

		public override void RemoveAllListeners ()
		{
			base.RemoveAllListeners ();
			onTakeMoneyEvent.RemoveAllListeners ();
		}
	}
}
