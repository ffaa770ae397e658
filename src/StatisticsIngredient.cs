/*
 * A statistic tied to one ingredient and stored under its own PlayerPrefs key. StatisticsManager
 * keeps one per ingredient and adds to it through UseIngredient.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// StatisticsIngredient representation.
    /// </summary>
    public class StatisticsIngredient : Statistics
    {
        protected BMIngredient.Type ingredient;

        public StatisticsIngredient(int id, StatisticsType type, BMIngredient.Type ingredient) : base(id, type)
        {
            this.ingredient = ingredient;
        }

        /// <summary>
        /// Get ingredient type.
        /// </summary>
        /// <returns>IngredientType.</returns>
        public BMIngredient.Type GetIngredient()
        {
            return ingredient;
        }

        public override void Load()
        {
            // The key appends the ingredient name to the base form, so id 10 with Juice reads
            // "Statistics_UsedIngredients_10_Juice". The value defaults to 0 when the key is
            // absent.
            value = PlayerPrefs.GetFloat("Statistics_" + type + "_" + id+"_"+ingredient, 0f);
        }

        public override void Save()
        {
            PlayerPrefs.SetFloat("Statistics_" + type + "_" + id + "_" + ingredient, value);
        }
    }
}
