/*
 * Keeps the player's money in one shared instance, reports the total to an achievement on every
 * increase, and stores it in PlayerPrefs as a whole number.
 */
using UnityEngine;

namespace GalleNo
{
    public class UserCareer
    {
        private static UserCareer m_Instance = new UserCareer();

        public static UserCareer Instance
        {
            get { return m_Instance; }
        }

        private static readonly string PrefKey_Money = "Money";
        private float m_Money;
        private UserCareer()
        {
        }

        public void Initialize()
        {
        }

        public float Money
        {
            get { return m_Money; }
        }

        public void AddMoney(float value)
        {
            m_Money += value;
            // Passes the new total, not the amount added.
            FoodTruck.Achievements.GetAchievement(FoodTruck.AchievementType.Achi_4_1).SetValue(m_Money);
        }

        public void TakeMoney(float value)
        {
            // Clamped so money never drops below zero.
            m_Money = Mathf.Max(m_Money - value, 0);
        }

        public bool HasMoney(float value)
        {
            return m_Money >= value;
        }

        public void Load()
        {
            // Stored as an int, so Save's cast drops any fraction, e.g. 12.7 is saved and reloaded
            // as 12.
            m_Money = PlayerPrefs.GetInt(PrefKey_Money, 0);
        }

        public void Save()
        {
            PlayerPrefs.SetInt(PrefKey_Money, (int)m_Money);
        }

        public void Reset()
        {
            m_Money = 0;
        }
    }
}
