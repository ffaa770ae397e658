using System.IO;
using System;
using UnityEngine;


namespace GalleNo.FoodTruck
{
    public class BMApplicationData : MonoBehaviour
    {
        private static bool firstInit = true;

        void Awake ()
        {
            #if !UNITY_EDITOR
        // Always full screen mode on Android for devices with hardware home buttons.
        Screen.fullScreen = true;
            #endif


            #if UNITY_ANDROID && !UNITY_EDITOR
		if(Mathf.Min(Screen.width, Screen.height) < 640) {
			QualitySettings.SetQualityLevel((int)BMUserCareer.QualityLevel.LOW);
		} else {
			QualitySettings.SetQualityLevel((int)BMUserCareer.QualityLevel.HIGH);
		}
            #endif

            Debug.Log ("QualityLevel: " + QualitySettings.GetQualityLevel () + "  Screen: " + Screen.width + "x" + Screen.height);

            if (firstInit) {
                BMUserCareer.Initialize ();
            }
        }

        void Start ()
        {
            if (firstInit) {
                BMUserCareer.Reset ();
                BMUserCareer.Load ();
                firstInit = false;
            }

            if (BMUserCareer.languageId < 0) {
                string lang = Application.systemLanguage.ToString ();

                string country = "";

                #if UNITY_EDITOR
                
                #elif UNITY_ANDROID
			using (AndroidJavaClass cls = new AndroidJavaClass ("java.util.Locale")) {
				using (AndroidJavaObject locale = cls.CallStatic<AndroidJavaObject> ("getDefault")) {
					country = locale.Call<string>("getDisplayCountry", cls.GetStatic<AndroidJavaObject> ("ENGLISH"));
                }
			}
                #endif

                BMUserCareer.languageId = BMUserCareer.BMLanguageType.English;
                if (lang == "German") {
                    BMUserCareer.languageId = BMUserCareer.BMLanguageType.German;
                } else if (lang == "French") {
                    BMUserCareer.languageId = BMUserCareer.BMLanguageType.French;
                } else if (lang == "Italian") {
                    BMUserCareer.languageId = BMUserCareer.BMLanguageType.Italian;
                } else if (lang == "Spanish") {
                    BMUserCareer.languageId = BMUserCareer.BMLanguageType.Spanish;
                } else if (lang == "Turkish") {
                    BMUserCareer.languageId = BMUserCareer.BMLanguageType.Turkish;
                } else if (lang == "Portuguese") {
                    BMUserCareer.languageId = BMUserCareer.BMLanguageType.Portuguese;
                    if (country.Equals ("Brazil")) {
                        BMUserCareer.languageId = BMUserCareer.BMLanguageType.Brazilian_Portuguese;
                    }
                }
            }

            if (!BMUserCareer.readFromURL) {
                BMLanguagePack.Create (new MemoryStream ((Resources.Load ("sm_gameTexts") as TextAsset).bytes),
                    (int)BMUserCareer.languageId);
            }
        }

        public static void Quit ()
        {
            BMUserCareer.Save ();

            Application.Quit ();
        }

        public static float Lerp (float from, float to, float time)
        {
            if (from + time < to) {
                return from + time;
            } else if (from - time > to) {
                return from - time;
            } else
                return to;
        }
    }
}
