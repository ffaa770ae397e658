/*
 * Runs the in-game pause overlay, which shows the music and sound toggle states. Back clears the
 * gameplay pause, enables the parent screen again and unloads the pause scene. Restart and home
 * disable this screen and open a yes/no confirmation. Their Yes actions stop the gameplay
 * background sound and then load the loading scene or the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck
{
    public class BMPauseScreen : UIScreen
    {
        public GameObject musicOn;
        public GameObject musicOff;
        public GameObject soundsOn;
        public GameObject soundsOff;

        private bool soundsEnable = false;
        private bool musicEnable = false;

        public void Start()
        {
            // A volume above -40 counts as on. The toggles below write 0 or -80, so values they
            // set read back on the same side of the threshold.
            soundsEnable = SoundsManager.SoundVolume > -40;
            musicEnable = SoundsManager.MusicVolume > -40;
            onEnable();
        }

        public override void onEnable()
        {
            base.onEnable();

            // The parent is whatever screen was current when the pause screen opened. BackButton
            // enables that screen again.
            if (parentScreen == null)
            {
                parentScreen = currentScreen;
            }
            currentScreen = this;

            CheckSound();
        }

        void CheckSound()
        {
            musicOn.SetActive(musicEnable);
            musicOff.SetActive(!musicEnable);
            soundsOn.SetActive(soundsEnable);
            soundsOff.SetActive(!soundsEnable);
        }

        public void BackButton()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            // The pause flag is cleared before the parent is enabled, and the pause scene then
            // unloads itself.
            BMGameplayManager.pause = false;
            parentScreen.EnableScreen();
            UnloadSceneAsync(BMScenesList.Pause);
        }

        public void MusicButton()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            musicEnable = !musicEnable;
            // Turning music on also starts gameplay music again, and turning it off stops the
            // music as well as muting it.
            SoundsManager.MusicVolume = (musicEnable ? 0f : -80f);
            if (musicEnable == true)
            {
                BMGameplayManager.PlayGamepalayMusic();
            }
            else
            {
                SoundsManager.StopMusic();
            }
            CheckSound();
        }

        public void SoundButton()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            soundsEnable = !soundsEnable;
            // Sound effects have only a volume change; nothing is restarted or stopped here.
            SoundsManager.SoundVolume = (soundsEnable ? 0f : -80f);
            CheckSound();
        }

        public void RestartButton()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            // The Yes action loads the loading scene, which in turn loads the gameplay scene
            // again.
            DisableScreen();
            BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_RETRY"));
            BMYesNoScreen.SetDelegateFunction(new BMYesNoScreen.Function(RestartAction), null);
            SceneManager.LoadScene(BMScenesList.YesNo, LoadSceneMode.Additive);
        }

        private void RestartAction()
        {
            BMGameplayManager.StopGameplayBackground();
            SoundsManager.PlaySound(SoundsName.ui_button);
            LoadScene(BMScenesList.Loading);
        }

        public void HomeButton()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            DisableScreen();
            BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_QUIT"));
            BMYesNoScreen.SetDelegateFunction(new BMYesNoScreen.Function(HomeAction), null);
            // Does the same as restart, but loads the dialog through the LoadSceneAdditive helper.
            LoadSceneAdditive(BMScenesList.YesNo);
        }

        private void HomeAction()
        {
            BMGameplayManager.StopGameplayBackground();
            SoundsManager.StopMusic();
            LoadScene(BMScenesList.MainMenu);
        }
    }
}
