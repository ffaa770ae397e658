/*
 * A plain popup tutorial that shows one optional object on start and hides it on stop or when its
 * close button is used.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// Info tutorial.
    /// Provide informations for level.
    /// </summary>
    public class TutorialInfo : Tutorial
    {
        public GameObject mainObject;

        public override void Awake()
        {
            base.Awake();

            // Hidden at Awake, so it stays off until started.
            if (mainObject != null) mainObject.SetActive(false);
        }
        /// <summary>
        /// Starts the info tutorial.
        /// </summary>
        public override void OnStart()
        {
            if (mainObject != null) mainObject.SetActive(true);
        }

        /// <summary>
        /// Stop.
        /// </summary>
        public override void OnStop()
        {
            if (mainObject != null) mainObject.SetActive(false);
            // Only the CustomerTime type clears its flag; other types that share this class stay
            // available.
            if (type == Type.CustomerTime) availableCustomerTime = false;
        }

        public void CloseButton()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            StopTutorial();
        }
    }
}
