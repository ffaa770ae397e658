/*
 * Settings menu that toggles music and sound, shows the current language flag and opens the
 * credits, language, reset and quit actions. The on/off state is read from SoundsManager volumes
 * at Start and written back as 0 or -80 on each toggle. Reset and Quit do not act at once: they
 * load the YesNo scene additively with a callback and disable this screen while the dialog is
 * open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class BMSettingsScreen : UIScreen
    {
        public UIScreen creditsScreen;
        public UIScreen languageScreen;

        public GameObject musicOn;
        public GameObject musicOff;
        public GameObject soundsOn;
        public GameObject soundsOff;

        public Image languageImage;
        public Sprite[] languageSprites;

        private bool soundsEnable;
        private bool musicEnable;

        public void Start()
        {
            // The -40 threshold lies between the 0 and -80 that the toggles write, so both stored
            // values read back correctly.
            soundsEnable = SoundsManager.SoundVolume > -40;
            musicEnable = SoundsManager.MusicVolume > -40;

            CheckSound();

            onEnable();
        }

        public void Update()
        {
            // Escape acts as Back, but only while IsEnable reports true.
            if (Input.GetKeyDown(KeyCode.Escape) && IsEnable())
            {
                BackAction();
            }
        }

        public override void onEnable()
        {
            base.onEnable();

            if (parentScreen == null)
                parentScreen = currentScreen;

            currentScreen = this;

            // The clamp keeps any language id inside the sprite array: with 4 sprites, id 9 shows
            // sprite 3 and a negative id shows sprite 0.
            languageImage.sprite = languageSprites[Mathf.Clamp(BMUserCareer.languageId, 0, languageSprites.Length - 1)];
        }

        private void CheckSound()
        {
            musicOn.SetActive(musicEnable);
            musicOff.SetActive(!musicEnable);

            soundsOn.SetActive(soundsEnable);
            soundsOff.SetActive(!soundsEnable);
        }

        public void Music()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            musicEnable = !musicEnable;
            // Music is switched both by volume and by starting or stopping playback.
            SoundsManager.MusicVolume = musicEnable ? 0 : -80;

            if (musicEnable)
            {
                SoundsManager.PlayMusicFade(SoundsName.music_menu, 1, 1);
            }
            else
            {
                SoundsManager.StopMusic();
            }

            CheckSound();
        }

        public void Sound()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            soundsEnable = !soundsEnable;
            SoundsManager.SoundVolume = soundsEnable ? 0 : -80;

            CheckSound();
        }

        public void ResetAction()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_RESETGAME"));
            // The No callback is null, so declining only closes the dialog.
            BMYesNoScreen.SetDelegateFunction(Reset, null);
            SceneManager.LoadScene(BMScenesList.YesNo, LoadSceneMode.Additive);
            // BMYesNoScreen.Close re-enables its parentScreen once the dialog is answered.
            DisableScreen();
        }

        public void LanguageAction()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            SoundsManager.PlaySound(SoundsName.screen_open);
            HideScreen();
            languageScreen.ShowScreen();
            languageScreen.EnableScreen();
        }

        /// <summary>
        /// Prefs are wiped first, then career, unlocks, dish locks, achievements and statistics are
        /// reset, with achievement popups off for the whole run. CheckSound reuses the cached
        /// toggle flags and does not re-read volumes.
        /// </summary>
        private void Reset()
        {
            PlayerPrefs.DeleteAll();
            Achievement_popup.DisablePopups(true);
            BMUserCareer.Reset();
            BMUserCareer.ResetNewUnlockList();
            BMUserCareer.UpdateDishesLock();
            Achievements.Reset();
            StatisticsManager.Reset();
            CheckSound();
            Achievement_popup.DisablePopups(false);
        }

        public void CreditsAction()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            SoundsManager.PlaySound(SoundsName.screen_open);
            // The settings screen is hidden, and the sub-screen is both shown and enabled.
            HideScreen();
            creditsScreen.ShowScreen();
            creditsScreen.EnableScreen();
        }

        public void BackAction()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            LoadScene(BMScenesList.MainMenu);
        }

        public void QuitAction()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_EXIT"));
            BMYesNoScreen.SetDelegateFunction(QuitGame, null);
            SceneManager.LoadScene(BMScenesList.YesNo, LoadSceneMode.Additive);
            DisableScreen();
        }

        private void QuitGame()
        {
            BMApplicationData.Quit();
        }
    }
}
