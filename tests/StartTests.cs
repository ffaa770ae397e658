using FoodTruckHost;
using GalleNo.FoodTruck;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace FoodTruck.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void InitSceneReachesMainMenuWithCareerDataAndGermanTexts()
        {
            BMUserCareer.languageId = -1;
            EngineHost.SetLanguage(SystemLanguage.German);
            SceneManager.LoadScene(BMScenesList.Init);
            Frames(100, 0.02f);
            Assert.True(IsLoaded(BMScenesList.MainMenu));
            Assert.True(IsLoaded(BMScenesList.Init));
            Frames(100, 0.02f);

            Assert.Equal(BMScenesList.MainMenu, EngineHost.ActiveScene);
            Assert.False(IsLoaded(BMScenesList.Init));
            Assert.True(IsLoaded(BMScenesList.MenuBar));
            Assert.Equal(BMUserCareer.BMLanguageType.German, BMUserCareer.languageId);
            Assert.NotEqual("TID_SURE_EXIT", BMLanguagePack.GetTranslatedString("TID_SURE_EXIT"));
            Assert.True(BMUserCareer.levelInfo[59].starsScore[0] > 0);
            NoErrors();
        }
    }
}
