/*
 * At Start, writes the statistic chosen by id into this object's Text, either as a whole number or
 * as hours and minutes; nothing is written if the statistic is missing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class StatisticsDetailScreen : MonoBehaviour {

        public int id;
        public Type type;
        public enum Type
        {
            IntValue, Time
        }
            
        void Start () {
            var stats = StatisticsManager.GetStatistics(id);
            if (stats == null){
                return;
            }
            Text text = GetComponent<Text>();
            if (type == Type.IntValue)
            {
                text.text = "" + (int)stats.GetValue();
            }
            else
            if (type == Type.Time)
            {
                var time = (int)stats.GetValue();
                // Seconds to h:mm: 3725 gives 1 hour and 2 minutes, shown as "1:02"; leftover
                // seconds are dropped.
                var hour = time / 3600;
                var minutes = (time % 3600) / 60;
                text.text = "" + hour + ":" + minutes.ToString("00");
            }
        }
        
    }
}
