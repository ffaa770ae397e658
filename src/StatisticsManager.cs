/*
 * Holds a fixed, process-wide set of statistics built once by the static constructor, and hands
 * them out by id, type or ingredient. Callers read and change entries in place. Load, Save and
 * Reset forward to every entry, so each entry's own class decides its persistence key. Until Load
 * runs, every entry holds 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// StatisticsManager representation.
    /// </summary>
    public class StatisticsManager
    {
        static List<Statistics> statisticsList = new List<Statistics>(20);

        /// <summary>
        /// Ids run from 0 to 19 in list order, so each id also equals its index. Entries 10 to 18
        /// are per-ingredient counters that share the UsedIngredients type.
        /// </summary>
        static StatisticsManager()
        {
            statisticsList.Add(new Statistics(0, StatisticsType.PlayTime));
            statisticsList.Add(new Statistics(1, StatisticsType.CompletedDishes));
            statisticsList.Add(new Statistics(2, StatisticsType.FailedDishes));
            statisticsList.Add(new Statistics(3, StatisticsType.ServedCustomers));
            statisticsList.Add(new Statistics(4, StatisticsType.LostCustomers));
            statisticsList.Add(new Statistics(5, StatisticsType.FastService));
            statisticsList.Add(new Statistics(6, StatisticsType.PerfectService));
            statisticsList.Add(new Statistics(7, StatisticsType.LevelOneStar));
            statisticsList.Add(new Statistics(8, StatisticsType.LevelTwoStars));
            statisticsList.Add(new Statistics(9, StatisticsType.LevelThreeStars));
            statisticsList.Add(new StatisticsIngredient(10, StatisticsType.UsedIngredients, BMIngredient.Type.Juice));
            statisticsList.Add(new StatisticsIngredient(11, StatisticsType.UsedIngredients, BMIngredient.Type.Sausage));
            statisticsList.Add(new StatisticsIngredient(12, StatisticsType.UsedIngredients, BMIngredient.Type.Corndog));
            statisticsList.Add(new StatisticsIngredient(13, StatisticsType.UsedIngredients, BMIngredient.Type.Fries));
            statisticsList.Add(new StatisticsIngredient(14, StatisticsType.UsedIngredients, BMIngredient.Type.Ketchup));
            statisticsList.Add(new StatisticsIngredient(15, StatisticsType.UsedIngredients, BMIngredient.Type.Mustard));
            statisticsList.Add(new StatisticsIngredient(16, StatisticsType.UsedIngredients, BMIngredient.Type.Salad));
            statisticsList.Add(new StatisticsIngredient(17, StatisticsType.UsedIngredients, BMIngredient.Type.Dessert));
            statisticsList.Add(new StatisticsIngredient(18, StatisticsType.UsedIngredients, BMIngredient.Type.Bread));
            statisticsList.Add(new Statistics(19, StatisticsType.DonatedGadgets));
        }

        /// <summary>
        /// Get a list of all statistics.
        /// </summary>
        /// <returns>Statistics list.</returns>
        public static List<Statistics> GetStatistics()
        {
            // The live list is returned, so any change a caller makes to it also changes what the
            // other methods search.
            return statisticsList;
        }

        /// <summary>
        /// Get statistics by id.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <returns>Statistics.</returns>
        public static Statistics GetStatistics(int id)
        {
            // Find returns the first match, or null when no entry has this id (for example, id
            // 20).
            return statisticsList.Find(s => s != null && s.GetId() == id);
        }

        /// <summary>
        /// Get statistics by type.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <returns>Statistics.</returns>
        public static Statistics GetStatistics(StatisticsType type)
        {
            // Returns only the first entry of the type; for UsedIngredients, that is the Juice
            // counter with id 10.
            return statisticsList.Find(s => s != null && s.GetStatisticsType() == type);
        }

        /// <summary>
        /// Use ingredient.
        /// </summary>
        public static void UseIngredient(BMIngredient.Type type)
        {
            // The exact type comparison skips subclasses of StatisticsIngredient. An ingredient
            // with no counter here finds nothing, so the call does nothing.
            Statistics statistics = statisticsList.Find(s => s != null && s.GetStatisticsType() == StatisticsType.UsedIngredients && s.GetType() == typeof(StatisticsIngredient) && ((StatisticsIngredient)s).GetIngredient() == type);
            if (statistics != null) statistics.AddValue(1);
        }

        public static void Load()
        {
            // Overwrites all in-memory values with the stored ones, discarding anything counted
            // since the last Save.
            foreach (Statistics statistics in statisticsList) statistics.Load();
        }

        public static void Save()
        {
            foreach (Statistics statistics in statisticsList) statistics.Save();
        }

        public static void Reset()
        {
            // Zeroes values in memory only; the stored values stay until the next Save.
            foreach (Statistics statistics in statisticsList) statistics.Reset();
        }
    }
}
