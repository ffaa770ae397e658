/*
 * Holds one achievement's fixed definition, given once through Set, along with its progress,
 * completion, "new" and reward flags. Progress arrives through AddValue or SetValue. When
 * currentValue reaches targetValue, the achievement completes, is flagged new with its reward
 * available, and a popup is shown; later values are ignored. Save and Load store the flags, plus
 * the value only when perLevel is false, under keys built from the type name, so Set must run
 * before Load. Name and Description are fetched lazily from the language pack and cached until
 * ResetTranslation clears them.
 */
using System;
using UnityEngine;


namespace GalleNo.FoodTruck
{
    public class Achievement
    {
        public AchievementType type
        {
            get;
            private set;
        }

        public bool perLevel
        {
            get;
            private set;
        }

        public float targetValue
        {
            get;
            private set;
        }

        public string nameId
        {
            get;
            private set;
        }

        public string descriptionId
        {
            get;
            private set;
        }

        public RewardType rewardType
        {
            get;
            private set;
        }

        public float rewardValue
        {
            get;
            private set;
        }

        public string Name
        {
            get {
                // An empty translation counts as not cached, so the lookup is retried on every
                // access until it returns text.
                if (name == null || name.Equals ("")) {
                    name = BMLanguagePack.GetTranslatedString (nameId);
                }
                return name;
            }
        }

        public string Description
        {
            get {
                if (description == null || description.Equals ("")) {
                    description = BMLanguagePack.GetTranslatedString (descriptionId);
                    // "%d" is replaced with the target truncated to an int, for example a target
                    // of 25.7 shows as "25". The result is cached with the number already
                    // inserted.
                    if (description.Contains("%d")) {
                        description = description.Replace ("%d", ((int)targetValue).ToString ());
                    }
                }
                return description;
            }
        }

        private string name;
        private string description;
        private bool isCompleted;  //  If this is true, isn't updated.
        private bool newAchievement;

        private float currentValue;

        /// <summary>
        /// Starts true, and Load also falls back to true when nothing was saved.
        /// </summary>
        private bool rewardAvailable = true;

        public void Set (AchievementType type, bool perLevel, float targetValue, string nameId, string descriptionId, RewardType rewardType, float rewardValue)
        {
            this.type = type;
            this.perLevel = perLevel;
            this.targetValue = targetValue;
            this.nameId = nameId;
            this.descriptionId = descriptionId;
            this.rewardType = rewardType;
            this.rewardValue = rewardValue;
        }

        /// <summary>
        /// Only per-level achievements restart their count here. Others keep a running total across
        /// levels, which Save and Load carry over.
        /// </summary>
        public void Init ()
        {
            if (perLevel) {
                currentValue = 0;
            }
        }

        public void ResetTranslation ()
        {
            name = null;
            description = null;
        }

        /// <summary>
        /// Clears progress and flags but keeps the definition and cached texts. Nothing is written
        /// until Save is called.
        /// </summary>
        public void Reset ()
        {
            isCompleted = false;
            newAchievement = false;
            rewardAvailable = true;
            currentValue = 0;
        }

        public void Save ()
        {
            QuamelixUtility.SetBool ("Achi_" + type.ToString () + "_Completed", isCompleted);
            QuamelixUtility.SetBool ("Achi_" + type.ToString () + "_New", newAchievement);
            QuamelixUtility.SetBool ("Achi_" + type.ToString () + "_RewardAvailable", rewardAvailable);
            // A per-level value is not persisted, because Init restarts it at zero anyway.
            if (!perLevel)
                QuamelixUtility.SetFloat ("Achi_" + type.ToString () + "_Value", currentValue);
        }

        public void Load ()
        {
            isCompleted = QuamelixUtility.GetBool ("Achi_" + type.ToString () + "_Completed", false);
            newAchievement = QuamelixUtility.GetBool ("Achi_" + type.ToString () + "_New", false);
            rewardAvailable = QuamelixUtility.GetBool ("Achi_" + type.ToString () + "_RewardAvailable", true);
            if (!perLevel)
                currentValue = QuamelixUtility.GetFloat ("Achi_" + type.ToString () + "_Value", 0f);
        }

        public void AddValue (float value)
        {
            if (!isCompleted) {
                currentValue += value;
                CheckValue ();
            }
        }

        public void SetValue (float value)
        {
            if (!isCompleted) {
                currentValue = value;
                CheckValue ();
            }
        }

        /// <summary>
        /// Shared by AddValue and SetValue. A target of 0 or less completes on the first call, even
        /// with a value of 0.
        /// </summary>
        private void CheckValue ()
        {
            if (!isCompleted && currentValue >= targetValue) {
                isCompleted = true;
                newAchievement = true;
                rewardAvailable = true;

                // The flags are already set when the popup receives this instance, so it sees the
                // completed state.
                Achievement_popup.ShowPopup (this);
            }
        }

        public void Claim ()
        {
            rewardAvailable = false;
        }

        public void Show ()
        {
            newAchievement = false;
        }

        /// <summary>
        /// After completion this reports the target rather than the stored value. For a target of
        /// 10 with 13 accumulated, it returns 10.
        /// </summary>
        public float GetValue ()
        {
            if (!isCompleted) {
                return currentValue;
            } 
            return targetValue;
        }

        /// <summary>
        /// For example, 3 of 10 gives 0.3, and a completed achievement always gives 1.
        /// </summary>
        public float GetProgress ()
        {
            return GetValue () / targetValue;
        }

        /// If this is true, isn't updated.
        public bool IsCompleted ()
        {
            return isCompleted;
        }

        public bool IsNewAchievement ()
        {
            return newAchievement;
        }

        public bool IsRewardAvailable ()
        {
            return rewardAvailable;
        }
    }
}
