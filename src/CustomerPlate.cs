/*
 * Takes dishes dropped on a customer while that customer waits. A dish containing any Gadget
 * ingredient is spent as extra waiting time instead of filling an order. Any other dish completes
 * the first order whose ingredients match, records its ingredients in the statistics and is
 * consumed from its source. OnEnter highlights that same first match during a drag.
 */
using GalleNo.FoodTruck;
using GalleNo.TimeManagers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{
	/// <summary>
	/// Ensures a BMCustomer exists on the object for Start to fetch.
	/// </summary>
	[RequireComponent(typeof(BMCustomer))]
	public class CustomerPlate : Container
	{
		private List<BMFoodContainer> orders = new List<BMFoodContainer>();
		private UnityEvent orderCompletedEvent = new UnityEvent();
		private BMCustomer customer;

		private void Start()
		{
			customer = gameObject.GetComponent<BMCustomer>();
		}

		public override void OnPut(EventSystem eventSystem)
		{
			Container sourceContainer = eventSystem.gameObject.GetComponent<Container>();
			if (sourceContainer != null && sourceContainer.foodContainer != null && customer.IsWaiting())
			{
				// Checked before the orders, so a gadget dish never completes an order.
				if (sourceContainer.foodContainer.GetIngredients().Exists(x => x.type == BMIngredient.Type.Gadget))
				{
					customer.AddTime(BMUserCareer.candyBonusTime);
					sourceContainer.OnUse();
					StatisticsManager.GetStatistics(StatisticsType.DonatedGadgets).AddValue(1f);
					return;
				}
				for (int i = 0; i < orders.Count; i++)
				{
					if (orders[i] != null && orders[i].CompareIngredients(sourceContainer.foodContainer, true))
					{
						foreach (BMIngredient ingredient in sourceContainer.foodContainer.GetIngredients())
						{
							StatisticsManager.UseIngredient(ingredient.type);
						}
						customer.CompleteOrder(orders[i]);
						// The slot is nulled rather than removed, so the list keeps its length and
						// the other orders keep their indices.
						orders[i] = null;
						sourceContainer.OnUse();
						orderCompletedEvent.Invoke();
						return;
					}
				}
			}
		}

		public override void OnEnter()
		{
			EventSystem dragSystem = GetDragEventSystem();
			if (dragSystem == null || dragSystem == this || !customer.IsWaiting())
			{
				return;
			}
			Container sourceContainer = dragSystem.gameObject.GetComponent<Container>();
			if (sourceContainer == null || sourceContainer.foodContainer == null)
			{
				return;
			}
			for (int i = 0; i < orders.Count; i++)
			{
				if (orders[i] != null && orders[i].CompareIngredients(sourceContainer.foodContainer, true))
				{
					customer.HighlightOrder(orders[i]);
					return;
				}
			}
		}

		public override void OnExit()
		{
			// Clears the order highlight when the drag leaves.
			customer.HighlightOrder(null);
		}

		public void AddOrder(BMFoodContainer food)
		{
			orders.Add(food);
		}

		/// <summary>
		/// Returns the live list, including the nulled slots of completed orders.
		/// </summary>
		public List<BMFoodContainer> GetOrders()
		{
			return orders;
		}

		public void ClearOrders()
		{
			orders.Clear();
		}

		public UnityEvent GetOrderCompletedEvent()
		{
			return orderCompletedEvent;
		}

		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			orderCompletedEvent.RemoveAllListeners();
		}
	}
}
