/*
 * Tags a game object with an ingredient type and cooking state, and maps each type to the
 * equipment whose career upgrade sets its price and availability.
 */
using UnityEngine;

namespace GalleNo.FoodTruck {
    public class BMIngredient: MonoBehaviour {
        public Type type;
        public State state;

        public enum Type { Plate, Juice, Sausage, Corndog, Fries, Ketchup, Mustard, Bread, Dessert, Salad, Gadget, Length };
        public enum State { Normal, Cooked, Fried, Burnt, Overdone, Done };

        /// <summary>
        /// Indexed by Type ordinal, so its order must follow the enum: Plate maps to Plates, Juice
        /// to JuiceDispenser and so on, while Gadget maps to index 0.
        /// </summary>
        public static int[] equipmentType = CreateEquipmentType();

        private static int[] CreateEquipmentType() {
            return new int[] { BMEquipmentParam.Plates, BMEquipmentParam.JuiceDispenser, BMEquipmentParam.SausageFridge, BMEquipmentParam.CorndogFridge,
            BMEquipmentParam.Fryer, BMEquipmentParam.Ketchup, BMEquipmentParam.Mustard, BMEquipmentParam.Bread, BMEquipmentParam.Dessert,
            BMEquipmentParam.Salad, 0 };
        }

        public static float GetPrice(Type type) {
            return BMUserCareer.equipment[equipmentType[(int)type]].GetPrice();
        }

        public static float GetPrice(Type type, int id) {
            return BMUserCareer.equipment[equipmentType[(int)type]].GetPrice(id);
        }

        public static bool IsAvailable(Type type) {
            return IsAvailable((int)type);
        }

        public static bool IsAvailable(int type) {

            // Length and any out-of-range value count as unavailable instead of reading past the
            // table.
            if (type < 0 || type >= (int)Type.Length) return false;

            BMEquipmentParam upgrade = BMUserCareer.equipment[equipmentType[type]];
            // Available when the equipment has a current level and its unlock level is not above
            // the career's current level.
            return ((upgrade.GetCurrentLevel() >= 0) && !(upgrade.GetUnlockLevel() > BMUserCareer.currentLevel));
        }

        public static int GetUpgrade(Type type) {
            // Callers such as BMIngredientVersion clamp this level to 0..4 before using it as an
            // index.
            return BMUserCareer.equipment[equipmentType[(int)type]].GetCurrentLevel();
        }
    }
}
