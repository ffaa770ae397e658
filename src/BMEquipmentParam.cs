/*
 * Stores per-level price, portion count and prepare time for one kind of kitchen equipment, plus
 * the player level at which it unlocks. The static ints index the fourteen equipment kinds and
 * line up by position with the nameXML and name tables. Setters fill each level's values, while
 * the parameterless getters read the current level and return 0 while currentLevel is below 0.
 * Unlocking a level also makes it the current one.
 */
using UnityEngine;

namespace GalleNo.FoodTruck {
    public class BMEquipmentParam: BMUpgradeParam {
        public static readonly int JuiceDispenser = 0;
        public static readonly int Fryer = 1;
        public static readonly int Plates = 2;
        public static readonly int Salad = 3;
        public static readonly int Ketchup = 4;
        public static readonly int Mustard = 5;
        public static readonly int CorndogCake = 6;
        public static readonly int FryingPan = 7;
        public static readonly int FryingPanCorndog = 8;
        public static readonly int Dessert = 9;
        public static readonly int Warmer = 10;
        public static readonly int SausageFridge = 11;
        public static readonly int CorndogFridge = 12;
        public static readonly int Bread = 13;
        public static readonly int eMax = 14;

        public static string[] nameXML = new string[] { "EquipmentJuiceDispenser", "EquipmentFryer", "EquipmentPlates", "EquipmentSalad", "EquipmentKetchup",
        "EquipmentMustard", "EquipmentCorndogCake", "EquipmentFryingPan", "EquipmentFryingPanCorndog", "EquipmentDessert", "EquipmentWarmer",
        "EquipmentSausageFridge", "EquipmentCorndogFridge", "EquipmentBread" };
        public static string[] name = new string[] { "TID_FOOD_1", "TID_FOOD_2", "TID_FOOD_3", "TID_FOOD_4", "TID_FOOD_5", "TID_FOOD_6",
        "TID_FOOD_7", "TID_FOOD_8", "TID_FOOD_9", "TID_FOOD_10", "TID_FOOD_11", "TID_FOOD_12", "TID_FOOD_13", "TID_FOOD_14" };

        internal int maxUnlockLevel;

        private int unlockLevel;

        private float[] price;
        private float[] portions;
        private float[] prepareTime;

        public BMEquipmentParam(): base(5) {
            price = new float[count];
            portions = new float[count];
            prepareTime = new float[count];
        }

        /// <summary>
        /// Unlocking a level moves currentLevel to it as well, so the parameterless getters report
        /// that level from then on.
        /// </summary>
        public override void Unlock(int id) {
            base.Unlock(id);
            SetCurrentLevel(id);
        }

        /// <summary>
        /// BMIngredient compares this against the career's current level, and equipment whose
        /// unlock level is higher counts as unavailable.
        /// </summary>
        public void SetUnlockLevel(int level) {
            unlockLevel = level;
        }

        public int GetUnlockLevel() {
            return unlockLevel;
        }

        /// <summary>
        /// Clamps the index into the table, so -1 reads level 0 and an index past the end reads the
        /// last level; the other id getters do not clamp.
        /// </summary>
        public float GetPrice(int id) {
            return price[Mathf.Clamp(id, 0, price.Length - 1)];
        }

        public float GetPrice() {
            if (currentLevel >= 0) {
                return price[currentLevel];
            }
            return 0.0F;
        }

        public void SetPrice(int id, float price) {
            this.price[id] = price;
        }

        public float GetPortions(int id) {
            return portions[id];
        }

        public float GetPortions() {
            if (currentLevel >= 0) {
                return portions[currentLevel];
            }
            return 0.0F;
        }

        public void SetPortions(int id, float portions) {
            this.portions[id] = portions;
        }

        public float GetPrepareTime(int id) {
            return prepareTime[id];
        }

        public float GetPrepareTime() {
            if (currentLevel >= 0) {
                return prepareTime[currentLevel];
            }
            return 0.0F;
        }

        public void SetPrepareTime(int id, float prepareTime) {
            this.prepareTime[id] = prepareTime;
        }
    }
}
