/*
 * Spawns customers into a fixed set of counter places and supplies them with orders, voices and
 * shared prefabs. Start loads the customer prefabs, sizes the per-place arrays and calls Reset. It
 * then builds one order per level entry. FixedUpdate advances a spawn timer while some place is
 * free. When the timer or CallNextCustomer fires, it picks a random free place and CreateCustomer
 * instantiates a prefab, configures it, hands it the next order in sequence and sorts its dishes.
 * The emptyPlace flags and static prefab helpers are shared with BMCustomer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.FoodTruck
{
    public class BMCustomerManager : MonoBehaviour
    {
        /// <summary>
        /// One flag per place, meaning a customer may spawn there. CreateCustomer clears it; Reset
        /// and BMCustomer.GoAway, when nothing was earned, set it.
        /// </summary>
        public static bool[] emptyPlace;

        /// <summary>
        /// When true, a new customer may not share a body or head sprite with anyone present.
        /// </summary>
        public bool differentCustomers = true;

        /// <summary>
        /// Index 0 is shown when there is no tip and index 1 when there is one, so at least two
        /// prefabs are needed.
        /// </summary>
        private static GameObject[] cashObj;
        private static GameObject orderBG;
        private static GameObject canvas;
        private static GameObject timerPrefab;

        /// <summary>
        /// Indexed by place id together with waitPosition and customersList. Start only logs when
        /// the lengths differ.
        /// </summary>
        public MoneyContainer[] moneyContainers;
        public Vector2[] waitPosition;
        public Vector2[] startPosition;
        public Vector2[] endPosition;

        public string customersPath;
        public BMCustomer[] customers;

        public GameObject[] moneyPrefab;
        public GameObject orderBackground;
        public GameObject gameplayCanvas;
        public GameObject customerTimerPrefab;

        public AudioSource[] maleVoiceAngry;
        public AudioSource[] maleVoiceHappy;

        public AudioSource[] femaleVoiceAngry;
        public AudioSource[] femaleVoiceHappy;

        private float createTime;
        private float createDelay;

        private GameObject[] availableOrders;
        private BMFoodContainer[] availableOrdersFC;
        
        /// <summary>
        /// Slots are never cleared. Unity's == null turns true once a customer object is destroyed,
        /// so the null checks treat a departed customer as gone.
        /// </summary>
        private BMCustomer[] customersList;
        /// <summary>
        /// Orders are consumed in sequence through customersCounter, one per spawned customer.
        /// </summary>
        private CustomerOrder[] randOrderList;

        private int customersCounter;
        private bool forceCallCustomer;

        public class CustomerOrder
        {
            public List<int> orderList = new List<int>();

            public void Clear()
            {
                orderList.Clear();
            }
        }

        void Start()
        {
            customers = Resources.LoadAll<BMCustomer>(customersPath);
            // CreateCustomer uses customerContainer on a fresh copy before its Start runs, so it
            // is filled here on the loaded prefabs.
            foreach (BMCustomer customer in customers)
            {
                customer.Init();
            }

            forceCallCustomer = false;
            if (moneyContainers.Length != waitPosition.Length)
            {
                Debug.Log("CustomerManager Error!");
            }

            // Sized before Reset, which loops over both arrays.
            emptyPlace = new bool[moneyContainers.Length];
            customersList = new BMCustomer[moneyContainers.Length];

            cashObj = new GameObject[moneyPrefab.Length];
            for (int i = 0; i < cashObj.Length; i++)
            {
                cashObj[i] = moneyPrefab[i];
            }
            
            // Reset drops randOrderList, so it must run before the level orders are built below.
            Reset();

            int currentLevel = BMUserCareer.GetCurrentLevelID();

            BMUserCareer.UpdateWaitingTime();
            BMUserCareer.UpdateTipAmount();

            BMLevelInfo levelInfo = BMUserCareer.levelInfo[currentLevel];
            int orders = levelInfo.orderList.Count;

            BMGameplayManager.SetCustomers(orders);

            randOrderList = new CustomerOrder[orders];
            for (int i = 0; i < orders; i++)
            {
                randOrderList[i] = new CustomerOrder();

                // Each level entry holds up to three dish ids. Ids of 0 or less are skipped, so an
                // order may have 0 to 3 dishes.
                for (int j = 0; j < 3; j++)
                {
                    int food = levelInfo.orderList[i].order[j];
                    if (food > 0)
                    {
                        randOrderList[i].orderList.Add(food);
                    }
                }
            }

            createDelay = BMUserCareer.levelInfo[currentLevel].customerDelay;
            // Starting 2 s short of the delay brings the first customer about 2 s after a place is
            // free.
            createTime = createDelay - 2.0f;

            // The static helpers read these copies, so they only work after Start.
            orderBG = orderBackground;
            canvas = gameplayCanvas;
            timerPrefab = customerTimerPrefab;
        }

        public void CallNextCustomer()
        {
            forceCallCustomer = true;
        }

        void FixedUpdate()
        {
            if (BMGameplayManager.pause)
            {
                return;
            }

            // During tutorials only the Juice and Sausage types spawn, always into place 2. They
            // ignore the timer and the order count.
            if(Tutorial.IsActive())
            {
                Tutorial.Type t = Tutorial.GetTutorial().type;

                if(t == Tutorial.Type.Welcome)
                {
                    return;
                }

                if(t == Tutorial.Type.Juice)
                {
                    if(emptyPlace[2])
                    {
                        CreateCustomer(2);
                    }
                    return;
                }
                if (t == Tutorial.Type.Sausage)
                {
                    if (emptyPlace[2])
                    {
                        CreateCustomer(2);
                    }
                    return;
                }

                return;
            }



            bool canCreate = false;

            // If more than 3 s remain and no customer is present, the wait shortens to 3 s. For
            // example, with a delay of 10 and a timer of 2, the timer jumps to 7.
            if(createTime + 3.0f < createDelay)
            {
                // recount after all customers
                bool allEmpty = true;
                for (int i = 0; i < emptyPlace.Length; i++)
                {
                    if (customersList[i] != null)
                    {
                        allEmpty = false;
                        break;
                    }
                }

                if(allEmpty)
                {
                    createTime = createDelay - 3.0f;
                }
            }

            if (customersCounter < randOrderList.Length)
            {
                for (int i = 0; i < emptyPlace.Length; i++)
                {
                    // A place is free only when its flag is set and its previous customer object
                    // has been destroyed.
                    if (emptyPlace[i] && customersList[i] == null)
                    {
                        canCreate = true;
                        break;
                    }
                }
            }

            if (canCreate)
            {
                // The timer advances only while a place is free and orders remain.
                createTime += Time.fixedDeltaTime;
                if (createTime >= createDelay || forceCallCustomer)
                {
                    // No spawns happen in the last 5 s of the level. A forced call stays pending
                    // until a spawn succeeds.
                    if(BMGameplayManager.GetLevelTime() + 5.0f < BMGameplayManager.GetLevelMaxTime())
                    {
                        forceCallCustomer = false;
                        // The random restart shortens the next wait. With a delay of 10, the next
                        // customer comes 8 to 10 s later.
                        createTime = UnityEngine.Random.Range(0.0f, createDelay * 0.2f);

                        int freePlaces = 0;
                        for (int i = 0; i < emptyPlace.Length; i++)
                        {
                            if (emptyPlace[i] && customersList[i] == null)
                            {
                                freePlaces++;
                            }
                        }

                        // Picks uniformly among free places. With places 0 and 2 free, r = 1
                        // selects place 2.
                        int r = UnityEngine.Random.Range(0, freePlaces);
                        int c = 0;
                        for (int i = 0; i < emptyPlace.Length; i++)
                        {
                            if (emptyPlace[i] && customersList[i] == null)
                            {
                                if (c == r)
                                {
                                    CreateCustomer(i);
                                    return;
                                }
                                c++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds randOrderList from a price budget. The number of customers is floor(dishesPrice /
        /// (average price * dishes per customer)). Each customer gets one random dish, then the
        /// loop adds, removes or swaps dishes until the total lies in [dishesPrice, dishesPrice +
        /// average). For example, prices 10, 20 and 30 with a budget of 200 and 2 dishes per
        /// customer give floor(200 / 40) = 5 customers.
        /// </summary>
        private void CreateOrders(int dishesPrice, float dishesPerCustomer)
        {
            // calc avg price for dish

            float dishesPrices = 0.0f;
            BMFoodContainer container = null;
            for (int i = 0; i < availableOrders.Length; i++)
            {
                dishesPrices += availableOrdersFC[i].GetPrice();
            }

            float avgDishesPrice = dishesPrices / availableOrders.Length;
            // Dishes per customer is limited to 1..3 before sizing the customer count.
            float dishesPC = Mathf.Clamp(dishesPerCustomer, 1.0f, 3.0f);

            int customerCount = (int)Mathf.Floor(dishesPrice / (avgDishesPrice * dishesPC));
            BMGameplayManager.SetCustomers(customerCount);

            Debug.Log("Customers Info: " + customerCount + "  " + dishesPrice + " dishes avg: " + avgDishesPrice + "  DishesPerCustomer: " + dishesPC);

            if (randOrderList != null)
            {
                for (int i = 0; i < randOrderList.Length; i++)
                {
                    randOrderList[i].orderList.Clear();
                    randOrderList[i].orderList = null;
                    randOrderList[i].Clear();
                    randOrderList[i] = null;
                }
            }
            randOrderList = null;
            randOrderList = new CustomerOrder[customerCount];

            for (int i = 0; i < customerCount; i++)
            {
                randOrderList[i] = new CustomerOrder();
            }

            bool find = false;
            float orderSum = 0.0f;

            // Dish ids here are indexes into availableOrders and availableOrdersFC.
            for (int i = 0; i < customerCount; i++)
            {
                int r = UnityEngine.Random.Range(0, availableOrders.Length);
                orderSum += availableOrdersFC[r].GetPrice();
                randOrderList[i].orderList.Add(r);
            }

            int it = 0;
            while (!find)
            {
                it++;

                // After 1000 passes the loop stops, but that pass still makes its adjustment.
                if(it > 1000)
                {
                    find = true;
                }

                if (orderSum < dishesPrice)
                {
                    int minOrderSize = GetMinCustomerOrders();

                    // When every customer already holds three or more dishes, the cheapest dish
                    // across all orders is removed.
                    if (minOrderSize >= 3)
                    {
                        float cheaperPrice = 0.0f;
                        int customer = 0;
                        int dish = 0;
                        for (int i = 0; i < customerCount; i++)
                        {
                            int ordersCount = randOrderList[i].orderList.Count;
                            for (int d = 0; d < ordersCount; d++)
                            {
                                container = availableOrdersFC[randOrderList[i].orderList[d]];
                                // The first dish seeds the search. The strict comparison keeps the
                                // earliest of equally cheap dishes.
                                if ((i == 0 && d == 0) || (cheaperPrice > container.GetPrice()))
                                {
                                    cheaperPrice = container.GetPrice();
                                    customer = i;
                                    dish = d;
                                }
                            }
                        }

                        orderSum -= availableOrdersFC[randOrderList[customer].orderList[dish]].GetPrice();
                        randOrderList[customer].orderList.RemoveAt(dish);
                    }
                    else
                    {
                        // Otherwise a random dish goes to a random customer among those with the
                        // fewest dishes who lack it. If none qualifies, the pass changes nothing.
                        int orderIDToAdd = UnityEngine.Random.Range(0, availableOrders.Length);

                        List<int> orderList = GetOrderListWithParams(minOrderSize, orderIDToAdd);
                        if (orderList.Count > 0)
                        {
                            int ordID = UnityEngine.Random.Range(0, orderList.Count);

                            orderSum += availableOrdersFC[orderIDToAdd].GetPrice();
                            randOrderList[orderList[ordID]].orderList.Add(orderIDToAdd);
                        }
                    }
                }
                else if (orderSum >= dishesPrice + avgDishesPrice)
                {
                    int maxOrderSize = GetMaxCustomerOrders();

                    // When no order has more than one dish, the most expensive dish is swapped for
                    // the first cheaper dish in menu order. If none exists, nothing changes.
                    if (maxOrderSize <= 1)
                    {
                        float expensivePrice = 0.0f;
                        int customer = 0;
                        int dish = 0;
                        for (int i = 0; i < customerCount; i++)
                        {
                            int ordersCount = randOrderList[i].orderList.Count;
                            for (int d = 0; d < ordersCount; d++)
                            {
                                container = availableOrdersFC[randOrderList[i].orderList[d]];
                                if ((i == 0 && d == 0) || (expensivePrice < container.GetPrice()))
                                {
                                    expensivePrice = container.GetPrice();
                                    customer = i;
                                    dish = d;
                                }
                            }
                        }

                        int chID = SearchCheaperDish(expensivePrice);
                        if (chID >= 0)
                        {
                            orderSum -= availableOrdersFC[randOrderList[customer].orderList[dish]].GetPrice();
                            randOrderList[customer].orderList.RemoveAt(dish);

                            orderSum += availableOrdersFC[chID].GetPrice();
                            randOrderList[customer].orderList.Add(chID);
                        }
                    }
                    else
                    {
                        // Otherwise a random customer holding the most dishes loses their most
                        // expensive one.
                        List<int> orderList = GetOrderListWithMinOrderSize(maxOrderSize);
                        if (orderList.Count > 0)
                        {
                            int orderListID = UnityEngine.Random.Range(0, orderList.Count);
                            int orderID = orderList[orderListID];

                            int dishesCount = randOrderList[orderID].orderList.Count;
                            float expensivePrice = 0.0f;
                            int dishIndex = 0;
                            for (int i = 0; i < dishesCount; i++)
                            {
                                container = availableOrdersFC[randOrderList[orderID].orderList[i]];

                                if (i == 0 || expensivePrice < container.GetPrice())
                                {
                                    expensivePrice = container.GetPrice();
                                    dishIndex = i;
                                }
                            }

                            orderSum -= expensivePrice;
                            randOrderList[orderID].orderList.RemoveAt(dishIndex);
                        }
                    }
                }
                else
                {
                    // The total is inside the band, so the search ends.
                    find = true;
                }
            }

            Debug.Log("OrderSum: " + orderSum);
        }

        public BMCustomer[] GetCustomerList()
        {
            return customersList;
        }

        /// <summary>
        /// Returns 0 for an empty list. The first entry seeds the minimum.
        /// </summary>
        private int GetMinCustomerOrders()
        {
            int minOrderSize = 0;

            int cSize = randOrderList.Length;
            for (int i = 0; i < cSize; i++)
            {
                if (i == 0 || randOrderList[i].orderList.Count < minOrderSize)
                {
                    minOrderSize = randOrderList[i].orderList.Count;
                }
            }

            return minOrderSize;
        }

        private int GetMaxCustomerOrders()
        {
            int maxOrderSize = 0;

            int cSize = randOrderList.Length;
            for (int i = 0; i < cSize; i++)
            {
                if (i == 0 || randOrderList[i].orderList.Count > maxOrderSize)
                {
                    maxOrderSize = randOrderList[i].orderList.Count;
                }
            }

            return maxOrderSize;
        }

        /// <summary>
        /// Returns customer indexes whose order size is at most the given bound and that do not
        /// contain the dish.
        /// </summary>
        private List<int> GetOrderListWithParams(int maxOrderSize, int notContainsOrderID)
        {
            List<int> orderList = new List<int>();

            int cSize = randOrderList.Length;
            for (int i = 0; i < cSize; i++)
            {
                if (randOrderList[i].orderList.Count <= maxOrderSize && !FindOrderID(randOrderList[i].orderList, notContainsOrderID))
                {
                    orderList.Add(i);
                }
            }

            return orderList;
        }

        private List<int> GetOrderListWithMinOrderSize(int minOrderSize)
        {
            List<int> orderList = new List<int>();

            int cSize = randOrderList.Length;
            for (int i = 0; i < cSize; i++)
            {
                if (randOrderList[i].orderList.Count >= minOrderSize)
                {
                    orderList.Add(i);
                }
            }

            return orderList;
        }

        private bool FindOrderID(List<int> list, int orderID)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == orderID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first cheaper dish in array order, not the cheapest, or -1 when none is
        /// cheaper.
        /// </summary>
        private int SearchCheaperDish(float price)
        {
            int cSize = availableOrdersFC.Length;
            for (int i = 0; i < cSize; i++)
            {
                if (price > availableOrdersFC[i].GetPrice())
                {
                    return i;
                }
            }

            return -1;
        }

        public void CreateCustomer(int id)
        {
            // The place is claimed at once, so the spawn loop will not pick it again.
            emptyPlace[id] = false;

            int startID = UnityEngine.Random.Range(0, startPosition.Length);
            int endID = UnityEngine.Random.Range(0, endPosition.Length);

            int custID = 0;
            if(Tutorial.IsActive())
            {
                Tutorial.Type t = Tutorial.GetTutorial().type;
            }

            bool findCustomer = false;
            // Keeps drawing prefabs at random and ends only once one clashes with no present
            // customer's body or head sprite.
            while (!findCustomer)
            {
                custID = UnityEngine.Random.Range(0, customers.Length);

                if (differentCustomers)
                {
                    Sprite body = customers[custID].bodySprite.sprite;
                    Sprite head = customers[custID].headSprite.sprite;

                    bool findEqual = false;
                    for (int j = 0; j < customersList.Length; j++)
                    {
                        if (customersList[j] != null)
                        {
                            if (customersList[j].bodySprite.sprite == body || customersList[j].headSprite.sprite == head)
                            {
                                findEqual = true;
                                break;
                            }
                        }
                    }

                    if (!findEqual)
                    {
                        findCustomer = true;
                    }
                }
                else
                {
                    findCustomer = true;
                }
            }

            Vector3 pos = new Vector3(startPosition[startID].x, startPosition[startID].y, 0);

            // The setters below run before the copy's Start, which reads the positions and orders.
            GameObject customerObject = Instantiate(customers[custID].gameObject, pos, Quaternion.identity);

            BMCustomer customer = customerObject.GetComponent<BMCustomer>();

            customersList[id] = customer;
            customer.SetManager(this);

            customer.SetPlaceID(id);
            customer.SetStartPosition(startPosition[startID]);
            customer.SetEndPosition(endPosition[endID]);
            customer.SetWaitPosition(waitPosition[id]);
            customer.SetMoneyPlace(moneyContainers[id]);

            // Indexes by customersCounter, so the orders are handed out in list order.
            int orders = randOrderList[customersCounter].orderList.Count;
            customer.customerContainer.ClearOrders();
            for (int j = 0; j < orders; j++)
            {
                BMFoodContainer container = BMMenuCard.GetInstance().GetDish(randOrderList[customersCounter].orderList[j]).GetComponent<BMFoodContainer>();
                customer.customerContainer.AddOrder(container);
            }

            // Each dish past the first adds extra time. With a base of 30, extra time of 10 and 3
            // dishes, the wait is 50; SetWaitingTime then adds the grace delay.
            float waitingTime = BMUserCareer.GetWaitingTime();
            if (orders > 1)
            {
                waitingTime += (float)(orders - 1) * BMUserCareer.GetAdditionalTime();
            }
            customer.SetWaitingTime(waitingTime);

            SortOrders(customer);

            customersCounter++;
        }

        /// <summary>
        /// Reorders dishes by weight using a stable selection: Plate is 0 and Juice is 1. The first
        /// matching ingredient decides, and dishes with neither keep the default 0. Ties keep their
        /// original order, so [juice, plate dish] becomes [plate dish, juice].
        /// </summary>
        private void SortOrders(BMCustomer customer)
        {
            int count = customer.customerContainer.GetOrders().Count;

            bool[] sorted = new bool[count];
            int[] weight = new int[count];
            BMFoodContainer[] tempOrders = new BMFoodContainer[count];

            for (int i = 0; i < count; i++)
            {
                sorted[i] = false;

                tempOrders[i] = customer.customerContainer.GetOrders()[i];
                List<BMIngredient> list = tempOrders[i].GetIngredients();

                for (int j = 0; j < list.Count; j++)
                {
                    if(list[j].type == BMIngredient.Type.Plate)
                    {
                        weight[i] = 0;
                        break;
                    }
                    else if (list[j].type == BMIngredient.Type.Juice)
                    {
                        weight[i] = 1;
                        break;
                    }
                }
            }

            customer.customerContainer.ClearOrders();

            for (int i = 0; i < count; i++)
            {
                // The sentinel is above every weight, so some unsorted entry is always chosen.
                int maxWeight = 1000;
                int maxWeightID = 0;

                for (int j = 0; j < count; j++)
                {
                    if(!sorted[j] && weight[j] < maxWeight)
                    {
                        maxWeight = weight[j];
                        maxWeightID = j;
                    }
                }

                sorted[maxWeightID] = true;
                customer.customerContainer.AddOrder(tempOrders[maxWeightID]);
            }
        }

        /// <summary>
        /// Refreshes the available dishes, frees every place and destroys present customers.
        /// randOrderList ends null, so orders must be rebuilt before FixedUpdate spawns again.
        /// </summary>
        public void Reset()
        {
            createTime = 0.0f;
            customersCounter = 0;

            BMMenuCard card = BMMenuCard.GetInstance();
            card.UpdateAvailableDishes();

            availableOrders = new GameObject[card.GetAvailableSize()];
            availableOrdersFC = new BMFoodContainer[availableOrders.Length];
            int j = 0;
            // Compacts the available dishes. j should end equal to GetAvailableSize for the arrays
            // to be full.
            for (int i = 0; i < card.dishes.Length; i++)
            {
                if (card.IsAvailable(i))
                {
                    availableOrders[j] = card.dishes[i].gameObject;
                    availableOrdersFC[j] = card.dishes[i];
                    j++;
                }
            }

            for (int i = 0; i < emptyPlace.Length; i++)
            {
                emptyPlace[i] = true;

                // Each container learns its place id, which BMCustomer.GoAway uses to free the
                // place.
                moneyContainers[i].Clear();
                moneyContainers[i].SetId(i);
            }

            for (int i = 0; i < customersList.Length; i++)
            {
                if(customersList[i] != null)
                {
                    customersList[i].Destroy();
                }
            }

            if (randOrderList != null)
            {
                for (int i = 0; i < randOrderList.Length; i++)
                {
                    randOrderList[i].orderList.Clear();
                    randOrderList[i].orderList = null;
                    randOrderList[i].Clear();
                    randOrderList[i] = null;
                }
            }

            randOrderList = null;
        }

        private void PlayVoice(AudioSource[] voice)
        {
            // Up to ten random picks look for an idle clip. If every pick hits a playing source,
            // no voice plays.
            for (int i = 0; i < 10; i++)
            {
                int r = UnityEngine.Random.Range(0, voice.Length);
                if (!voice[r].isPlaying)
                {
                    voice[r].Play();
                    break;
                }
            }
        }

        public void PlayMaleHappy()
        {
            PlayVoice(maleVoiceHappy);
        }

        public void PlayMaleAngry()
        {
            PlayVoice(maleVoiceAngry);
        }

        public void PlayFemaleHappy()
        {
            PlayVoice(femaleVoiceHappy);
        }

        public void PlayFemaleAngry()
        {
            PlayVoice(femaleVoiceAngry);
        }

        public static GameObject GetOrderBackground()
        {
            return Instantiate(orderBG);
        }

        /// <summary>
        /// Only the tip decides the prefab; money does not affect the choice.
        /// </summary>
        public static GameObject GetObjectForMoney(int money, int tip)
        {
            if(tip <= 0)
            {
                return Instantiate(cashObj[0]);
            }
            return Instantiate(cashObj[1]);
        }

        public static GameObject GetCustomerTimer()
        {
            GameObject obj = Instantiate(timerPrefab);
            // Timers are parented to the gameplay canvas.
            obj.transform.parent = canvas.transform;

            return obj;
        }
    }
}
