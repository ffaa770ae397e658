/*
 * Base for the tutorial steps, with a static registry, a single current tutorial and persisted
 * flags saying which tutorials may still run. Each component adds itself to the registry in Awake.
 * StartTutorial stops whatever is current, looks up the first registered tutorial of the requested
 * type and calls its OnStart; StopTutorial calls OnStop and clears the current one. Subclasses
 * launch from Start through StartTutorialCoroutine, which waits out a gameplay pause, and chain to
 * the next step by calling StartTutorial from their own event handlers. Load, Save and
 * ResetTutorials move the flags to and from PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// Main tutorial representation.
    /// Use game start and stop with determinate type.
    /// </summary>
    public abstract class Tutorial : MonoBehaviour
    {
        public enum Type
        {
            Welcome,
            CustomerTime,
            Juice,
            TakeMoney,
            Plate,
            Sausage,
            Fryer,
            Corndog,
            Sauce,
            Salad,
            Dessert,
            Warmer,
            Dirt,
            Trash,
            Gratulations,
            LevelTime,
        }

        /// <summary>
        /// Flags cover only some types; types such as Juice, Plate and TakeMoney have none here.
        /// </summary>
        public static bool availableWelcome;
        public static bool availableCustomerTime;
        public static bool availableLevelTime;
        public static bool availableFryer;
        public static bool availableCorndog;
        public static bool availableSauce;
        public static bool availableSalad;
        public static bool availableDessert;
        public static bool availableWarmer;
        public static bool availableDirt;
        public static bool availableTrashBurnt;
        public static bool availableTrashJuice;
        public static bool availableTrashDessert;


        /// <summary>
        /// Static, so registrations outlive a scene. Destroyed components compare equal to null
        /// under Unity's rules, and the null checks in the lookups skip them.
        /// </summary>
        static List<Tutorial> tutorialList = new List<Tutorial>(10);
        static Tutorial currentTutorial;
        /// <summary>
        /// True while a coroutine waits for unpause. IsActive then reports a pending tutorial, so
        /// the Start checks in other subclasses do not queue a second one.
        /// </summary>
        static bool prepareTutorial;

        public Type type;

        public virtual void Awake()
        {
            // The Contains check keeps a repeated Awake call from adding the same component twice.
            if (!tutorialList.Contains(this)) tutorialList.Add(this);
        }

        public virtual void Start()
        { }

        /// <summary>
        /// Get current tutorial.
        /// </summary>
        /// <returns>Tutorial.</returns>
        public static Tutorial GetTutorial()
        {
            return currentTutorial;
        }

        /// <summary>
        /// Check if tutorial is active
        /// </summary>
        /// <returns><c>true</c>, if active, <c>false</c> otherwise.</returns>
        public static bool IsActive()
        {
            return currentTutorial != null || prepareTutorial;
        }

        /// <summary>
        /// On start for select tutorial.
        /// </summary>
        /// <param name="type"><See cref="Type"/>Tutorial type.</param>
        /// <returns>if success 'true' </returns>
        public static bool StartTutorial(Type type)
        {
            // At level end nothing changes, not even the current tutorial.
            if (BMGameplayManager.endLevel)
            {
                return false;
            }
            // The current tutorial is stopped before the lookup, so even an unmatched type leaves
            // no tutorial running.
            StopTutorial();
            Tutorial tut = tutorialList.Find(t => t != null && t.type.Equals(type));
            if (tut != null)
            {
                // The event system is cleared only when a matching tutorial exists.
                GalleNo.TimeManagers.EventSystem.ClearEventSystem();
                currentTutorial = tut;
                currentTutorial.OnStart();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Wait for game unpause and start tutorial.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <returns>WaitForEndOfFrame.</returns>
        protected IEnumerator StartTutorialCoroutine(Type type)
        {
            // If the game is not paused, the loop is skipped and the tutorial starts in the same
            // frame.
            prepareTutorial = true;
            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            while (BMGameplayManager.pause)
            {
                // Leaving early at level end still reaches StartTutorial, which then returns false
                // because endLevel is set.
                if (BMGameplayManager.endLevel)
                {
                    break;
                }
                else
                {
                    yield return wait;
                }
            }
            prepareTutorial = false;
            StartTutorial(type);
        }

        /// <summary>
        /// On stop for tutorial.
        /// </summary>
        public static void StopTutorial()
        {
            // OnStop runs while currentTutorial still points at the stopping tutorial.
            if (currentTutorial != null) currentTutorial.OnStop();
            currentTutorial = null;
        }

        /// <summary>
        /// On start event.
        /// </summary>
        public abstract void OnStart();

        /// <summary>
        /// On stop event.
        /// </summary>
        public abstract void OnStop();

        public static void Save()
        {
            // Flags are stored as 1 or 0 under one key per tutorial, and Load reads the same keys.
            PlayerPrefs.SetInt("FT_TutorialWelcome", availableWelcome ? 1 : 0);
            PlayerPrefs.SetInt("FT_TutorialCustomerTime", availableCustomerTime ? 1 : 0);
            PlayerPrefs.SetInt("FT_TutorialLevelTime", availableLevelTime ? 1 : 0);
            PlayerPrefs.SetInt("FT_TutorialFryer", availableFryer ? 1 : 0);
            PlayerPrefs.SetInt("FT_TutorialCorndog", availableCorndog ? 1 : 0);
            PlayerPrefs.SetInt("FT_TutorialSauce", availableSauce ? 1 : 0);
            PlayerPrefs.SetInt("FT_TutorialSalad", availableSalad ? 1 : 0);
            PlayerPrefs.SetInt("FT_TutorialDessert", availableDessert ? 1 : 0);
            PlayerPrefs.SetInt("FT_TutorialWarmer", availableWarmer ? 1 : 0);
            PlayerPrefs.SetInt("FT_TutorialDirt", availableDirt ? 1 : 0);
            PlayerPrefs.SetInt("FT_TutorialTrashBurnt", availableTrashBurnt ? 1 : 0);
            PlayerPrefs.SetInt("FT_TutorialTrashJuice", availableTrashJuice ? 1 : 0);
            PlayerPrefs.SetInt("FT_TutorialTrashDessert", availableTrashDessert ? 1 : 0);
        }

        public static void Load()
        {
            // A missing key defaults to 1, so a fresh install has every tutorial available.
            availableWelcome = PlayerPrefs.GetInt("FT_TutorialWelcome", 1) > 0 ? true : false;
            availableCustomerTime = PlayerPrefs.GetInt("FT_TutorialCustomerTime", 1) > 0 ? true : false;
            availableLevelTime = PlayerPrefs.GetInt("FT_TutorialLevelTime", 1) > 0 ? true : false;
            availableFryer = PlayerPrefs.GetInt("FT_TutorialFryer", 1) > 0 ? true : false;
            availableCorndog = PlayerPrefs.GetInt("FT_TutorialCorndog", 1) > 0 ? true : false;
            availableSauce = PlayerPrefs.GetInt("FT_TutorialSauce", 1) > 0 ? true : false;
            availableSalad = PlayerPrefs.GetInt("FT_TutorialSalad", 1) > 0 ? true : false;
            availableDessert = PlayerPrefs.GetInt("FT_TutorialDessert", 1) > 0 ? true : false;
            availableWarmer = PlayerPrefs.GetInt("FT_TutorialWarmer", 1) > 0 ? true : false;
            availableDirt = PlayerPrefs.GetInt("FT_TutorialDirt", 1) > 0 ? true : false;
            availableTrashBurnt = PlayerPrefs.GetInt("FT_TutorialTrashBurnt", 1) > 0 ? true : false;
            availableTrashJuice = PlayerPrefs.GetInt("FT_TutorialTrashJuice", 1) > 0 ? true : false;
            availableTrashDessert = PlayerPrefs.GetInt("FT_TutorialTrashDessert", 1) > 0 ? true : false;
        }

        /// <summary>
        /// Only memory changes; Save must follow for the reset to persist.
        /// </summary>
        public static void ResetTutorials()
        {
            availableWelcome = true;
            availableCustomerTime = true;
            availableLevelTime = true;
            availableFryer = true;
            availableCorndog = true;
            availableSauce = true;
            availableSalad = true;
            availableDessert = true;
            availableWarmer = true;
            availableDirt = true;
            availableTrashBurnt = true;
            availableTrashJuice = true;
            availableTrashDessert = true;
        }
    }
}
