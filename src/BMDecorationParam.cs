/*
 * Holds per-level bonus values for one decoration category, namely waiting time and tip amount,
 * and sums them in several ways. The static ints index the five categories and line up with the
 * two name tables by position. Init fills the per-level values, and the sums depend on
 * currentLevel and isAvailable inherited from BMUpgradeParam.
 */
namespace GalleNo.FoodTruck {
    public class BMDecorationParam: BMUpgradeParam {
        public static int Wall = 0;
        public static int Chairs = 1;
        public static int Umbrellas = 2;
        public static int Fence = 3;
        public static int Plants = 4;
        public static int eMax = 5;

        /// <summary>
        /// Both tables are read by category index, so their order has to match the constants above.
        /// </summary>
        public static string[] nameXML = new string[] { "Wall", "Chairs", "Umbrellas", "Fence", "Flowers" };
        public static string[] name = new string[] { "TID_DECORATION_1", "TID_DECORATION_2", "TID_DECORATION_3", "TID_DECORATION_4", "TID_DECORATION_5" };

        private float[] waitingTime;
        private float[] tipAmount;

        /// <summary>
        /// Both arrays are sized from the inherited count, so any level passed to Init must be
        /// below it.
        /// </summary>
        public BMDecorationParam(): base(4) {
            waitingTime = new float[count];
            tipAmount = new float[count];
        }

        public void Init(int level, float waitingTime, float tipAmount) {
            this.waitingTime[level] = waitingTime;
            this.tipAmount[level] = tipAmount;
        }

        public float GetWaitingTime(int id) {
            return waitingTime[id];
        }

        public float GetTipAmount(int id) {
            return tipAmount[id];
        }

        /// <summary>
        /// Cumulative: it adds every level up to and including currentLevel, so waiting times {2,
        /// 3, 5} at level 1 give 5, and a currentLevel below 0 gives 0.
        /// </summary>
        public float GetWaitingTime() {
            float result = 0.0F;
            for (int i = 0; i <= currentLevel; ++i) {
                result += waitingTime[i];
            }
            return result;
        }

        public float GetTipAmount() {
            float result = 0.0F;
            for (int i = 0; i <= currentLevel; ++i) {
                result += tipAmount[i];
            }
            return result;
        }

        /// <summary>
        /// Adds only the levels flagged in the inherited isAvailable array, wherever they sit, not
        /// just a prefix of levels.
        /// </summary>
        public float GetAvailableWaitingTime() {
            float result = 0.0F;
            for (int i = 0; i < waitingTime.Length; ++i) {
                if (isAvailable[i]) result += waitingTime[i];
            }
            return result;
        }

        public float GetAvailableTipAmount() {
            float result = 0.0F;
            for (int i = 0; i < tipAmount.Length; ++i) {
                if (isAvailable[i]) result += tipAmount[i];
            }
            return result;
        }

        /// <summary>
        /// Returns the largest single level value, not a sum; it starts from 0, so all-negative
        /// entries yield 0.
        /// </summary>
        public float GetMaxWaitingTime() {
            float result = 0.0F;
            for (int i = 0; i < waitingTime.Length; ++i) {
                if (waitingTime[i] > result) result = waitingTime[i];
            }
            return result;
        }

        public float GetAllTipAmount() {
            float result = 0.0F;
            for (int i = 0; i < tipAmount.Length; ++i) {
                result += tipAmount[i];
            }
            return result;
        }

        public float GetAllWaitingTime() {
            float result = 0.0F;
            for (int i = 0; i < waitingTime.Length; ++i) {
                result += waitingTime[i];
            }
            return result;
        }

        public float GetMaxTipAmount() {
            float result = 0.0F;
            for (int i = 0; i < tipAmount.Length; ++i) {
                if (tipAmount[i] > result) result = tipAmount[i];
            }
            return result;
        }

        /// <summary>
        /// Clears the level values after the base reset, so Init has to run again before the sums
        /// mean anything.
        /// </summary>
        public override void Reset() {
            base.Reset();

            for (int i = 0; i < count; ++i) {
                waitingTime[i] = 0.0F;
                tipAmount[i] = 0.0F;
            }
        }
    }
}
