/*
 * Checks the game's start and two XML helpers. The first test runs the Init scene until it hands
 * over to the main menu, then checks the career data and the German texts picked from the system
 * language. The second test checks that the helpers read comma decimals and step through nodes
 * that share a name.
 */
using System.Xml;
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
            // With -1 no language is chosen, so the start takes the system language set next; the
            // final check expects German.
            BMUserCareer.languageId = -1;
            EngineHost.SetLanguage(SystemLanguage.German);
            SceneManager.LoadScene(BMScenesList.Init);
            // A hundred frames of 0.02 s make two seconds: the main menu is loaded by then, while
            // Init is still loaded.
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

        [Fact]
        public void XmlHelpersReadDecimalCommaNumbersAndWalkSuccessiveNodes()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<p><A/><Upgrade price='1,5'/><B/><Upgrade price='2'/></p>");
            XmlNode root = doc.SelectSingleNode("p");
            int index = 0;

            // The search leaves index one past the match. The first Upgrade is child 1, so index
            // becomes 2. The next call finds child 3 and leaves 4. A call with nothing left
            // returns null and keeps 4.
            XmlNode first = BMUserCareer.GetNextNodeByName(root, "Upgrade", ref index);
            Assert.Equal(2, index);
            Assert.Equal(1.5f, BMUserCareer.GetAttributeValue(first, "price"));
            Assert.Equal(0f, BMUserCareer.GetAttributeValue(first, "missing"));
            Assert.Equal(2f, BMUserCareer.GetAttributeValue(BMUserCareer.GetNextNodeByName(root, "Upgrade", ref index), "price"));
            Assert.Null(BMUserCareer.GetNextNodeByName(root, "Upgrade", ref index));
            Assert.Equal(4, index);
        }
    }
}
