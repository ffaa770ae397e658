using System.Collections.Generic;

namespace GalleNo.FoodTruck {
    /// <summary>
    /// One level: the player's progress on it (saved by BMUserCareer) and its settings and orders
    /// (read from the XML data).
    /// </summary>
    public class BMLevelInfo {
        /// <summary>
        /// One customer's order: up to three menu dish ids, 0 for an empty slot.
        /// </summary>
        public class COrder {
            public int[] order = new int[3];
        }

        public bool available;
        public int userStars;
        public int userMoney;
        public int userTip;
        public int lostCustomers;

        public float difficulty;
        public float time;
        public float customerDelay;
        public float tipValue;
        public int unlockDish;
        public int[] starsScore;

        public List<COrder> orderList = new List<COrder>();

        public BMLevelInfo() {
            starsScore = new int[3];
        }

        public void AddCustomerOrder(int order1, int order2, int order3) {
            COrder order = new COrder();
            order.order[0] = order1;
            order.order[1] = order2;
            order.order[2] = order3;
            orderList.Add(order);
        }

        /// <summary>
        /// The second and third stars take 1.6 and 2 times the first, so 100 gives 160 and 200.
        /// </summary>
        public void SetScoreForFirstStar(int score) {
            starsScore[0] = score;
            starsScore[1] = score * 8 / 5;
            starsScore[2] = score * 2;
        }

        public void Reset() {
            available = false;
            userStars = 0;
            userMoney = 0;
            userTip = 0;
            lostCustomers = 0;
            orderList.Clear();
        }
    }
}
