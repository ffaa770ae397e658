/*
 * Holds upgrade data for one item: the current level, plus an availability flag and a price for
 * each level index. Methods that take an index ignore it, or return a default, when it falls
 * outside 0..count-1. Reset and Unlock are virtual so subclasses can extend them.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
    public class BMUpgradeParam
    {
        protected int currentLevel = -1;

        protected int count = 1;

        protected bool[] isAvailable;

        protected float[] upgradePrice;
		
		/// <summary>
		/// A level count below 1 is raised to 1, so both arrays always have at least one slot.
		/// </summary>
		public BMUpgradeParam(int levelCount)
        {
            if(levelCount < 1)
			{
				levelCount = 1;
			}
            count = levelCount;

            isAvailable = new bool[count];
            upgradePrice = new float[count];
        }

        public int Count()
        {
            return count;
        }

        public void SetCurrentLevel(int id)
        {
            // Clamped to -1..count-1, where -1 means no level is held; with count 3,
            // SetCurrentLevel(5) stores 2.
            currentLevel = Mathf.Clamp(id, -1, count-1);
        }

        public int GetCurrentLevel()
        {
            return currentLevel;
        }
		
		public bool IsAvailable(int id)
        {
            if (id < 0 || id >= count)
                return false;
            return isAvailable[id];
        }

        public virtual void Unlock(int id) {
            if (id < 0 || id >= count)
                return;

            isAvailable[id] = true;
        }

        public float GetUpgradePrice()
        {
            // At level -1 the range check in the overload returns 0.
            return GetUpgradePrice(currentLevel);
        }

        public float GetUpgradePrice(int id)
        {
            if(id < 0 || id >= count) 
			  return 0.0f;

            return upgradePrice[id];
        }

        public void SetUpgradePrice(int id, float value)
        {
            if(id < 0 || id >= count) 
			  return;

            upgradePrice[id] = value;
        }
		
		public virtual void Reset() {
            currentLevel = -1;

            for(int i = 0; i<count; i++)
            {
                isAvailable[i] = false;
                upgradePrice[i] = 0.0f;

            }
        }
    }
}
