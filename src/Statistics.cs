using UnityEngine;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// Statistics representation.
    /// </summary>
    public class Statistics
    {
        protected int id;
        protected StatisticsType type;
        protected float value;

        /// <summary>
        /// Init Statistics.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="type">Type.</param>
        public Statistics(int id, StatisticsType type)
        { 
            this.id = id;
            this.type = type;
        }

        /// <summary>
        /// Set value.
        /// </summary>
        /// <param name="value">Value.</param>
        public void SetValue(float value)
        {
            this.value = value;
        }

        /// <summary>
        /// Add value.
        /// </summary>
        /// <param name="value">Value.</param>
        public void AddValue(float value)
        {
            this.value += value;
        }

        /// <summary>
        /// Get type.
        /// </summary>
        /// <returns>Type.</returns>
        public StatisticsType GetStatisticsType()
        {
            return type;
        }

        /// <summary>
        /// Get id.
        /// </summary>
        /// <returns>Identifier.</returns>
        public int GetId()
        {
            return id;
        }

        /// <summary>
        /// Get value.
        /// </summary>
        /// <returns>Value.</returns>
        public float GetValue()
        {
            return value;
        }

        /// <summary>
        /// Virtual so subclasses can build a longer key; Load and Save must always build the same
        /// string.
        /// </summary>
        public virtual void Load()
        {
            // Key is "Statistics_" plus the enum name and id, e.g. PlayTime with id 0 reads
            // "Statistics_PlayTime_0". A key never saved loads as 0.
            value = PlayerPrefs.GetFloat("Statistics_" + type + "_" + id, 0f);
        }

        public virtual void Save()
        {
            PlayerPrefs.SetFloat("Statistics_" + type + "_" + id, value);
        }

        /// <summary>
        /// Clears only the value in memory; the stored value stays until Save runs.
        /// </summary>
        public virtual void Reset()
        {
            value = 0;
        }
    }
}
