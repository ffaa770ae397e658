/*
 * Builds the menu screens' object trees in code for the Menu tests, with blank sprites in place of
 * art. Each screen's child objects are created and wired into its public fields. Each Build method
 * stands alone and stores the screen it made in a public static field, so a test calls the builder
 * it needs and then reads that field. Calling a builder again replaces the earlier reference.
 * SetStatic and GetStatic reach a game type's static fields by reflection, so a test can set or
 * inspect state kept between screens.
 */
using System.Reflection;
using FoodTruckHost;
using GalleNo.FoodTruck;
using UnityEngine;
using UnityEngine.UI;

namespace FoodTruck.Tests
{
    /// <summary>
    /// The menu screens' scenes as their scene files hold them (art is blank), and the components
    /// last built, for the Menu tests.
    /// </summary>
    static class MenuScenes
    {
        /// <summary>
        /// Each field holds the component from the latest call of its Build method and stays null
        /// until that builder has run; nothing here clears them.
        /// </summary>
        public static BMYesNoScreen YesNo;
        public static BMSelectLevelScreen LevelSelect;
        public static BMSettingsScreen Settings;
        public static BMLanguageScreen Language;
        public static BMCreditsScreen Credits;
        public static BMConsoleScreen Console;
        public static BMLevelInfoScreen LevelInfo;
        public static BMInfoScreen Info;
        public static GameObject FoodTab, DecorationTab;

        public static Sprite Blank(string name)
        {
            // A 4x4 rectangle with a normalized pivot of (0.5, 0.5), the centre, and no texture;
            // only the name tells one blank from another in assertions.
            Sprite sprite = Sprite.Create(null, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        static Sprite[] Blanks(string name, int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
                sprites[i] = Blank(name + i);
            return sprites;
        }

        static Text Text(string name, Transform parent)
        {
            return Scenes.Add<Text>(name, parent);
        }

        static GameObject[] Objects(string name, int count, Transform parent)
        {
            GameObject[] objects = new GameObject[count];
            for (int i = 0; i < count; i++)
                objects[i] = Scenes.New(name + i, parent);
            return objects;
        }

        /// <summary>An object that starts inactive, as a hidden screen in a scene.</summary>
        static T Hidden<T>(string name, Transform parent) where T : Component
        {
            GameObject go = Scenes.New(name, parent);
            // Because the object is already inactive when the component is added, Unity holds back
            // the component's Awake and OnEnable until something activates the object, as with a
            // screen saved hidden.
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        public static void BuildYesNo()
        {
            // With no parent given, the screen sits at the scene root; its three labels are its
            // children.
            YesNo = Scenes.Add<BMYesNoScreen>("YesNo");
            YesNo.windowText = Text("Window", YesNo.transform);
            YesNo.yesText = Text("Yes", YesNo.transform);
            YesNo.noText = Text("No", YesNo.transform);
        }

        /// <summary>Pages of six levels; each item's button calls its Play.</summary>
        public static void BuildLevelSelect()
        {
            BMSelectLevelScreen screen = LevelSelect = Scenes.Add<BMSelectLevelScreen>("LevelSelect");
            // Kept equal to the six items built on the card below.
            screen.levelsAmount = 6;
            screen.stars = Blanks("Stars", 4);
            screen.titleText = Text("Title", screen.transform);
            screen.availableLevelBG = Blank("Available");
            screen.unavailableLevelBG = Blank("Unavailable");
            screen.arrowLeft = Scenes.New("ArrowLeft", screen.transform);
            screen.arrowRight = Scenes.New("ArrowRight", screen.transform);
            LevelSelectCard card = screen.card = Scenes.Add<LevelSelectCard>("Card", screen.transform);
            card.anim = card.gameObject.AddComponent<Animator>();
            card.items = new BMSelectLevelItem[6];
            for (int i = 0; i < card.items.Length; i++)
            {
                // Items are named Item0 to Item5, and each gets its own child labels, images and
                // Button.
                BMSelectLevelItem item = card.items[i] = Scenes.Add<BMSelectLevelItem>("Item" + i, card.transform);
                item.levelNumber = Text("Number", item.transform);
                item.background = Scenes.Add<Image>("Background", item.transform);
                item.stars = Scenes.Add<Image>("Stars", item.transform);
                item.button = item.gameObject.AddComponent<Button>();
                // The listener is the item's own Play, so invoking this button's onClick from a
                // test runs Play on that item only.
                item.button.onClick.AddListener(item.Play);
            }
            card.dotsRoot = Scenes.New("Dots", card.transform);
            // Ten dot images are made under dotsRoot with no field of their own, so the card can
            // reach them only through dotsRoot's children.
            for (int i = 0; i < 10; i++)
                Scenes.Add<Image>("Dot" + i, card.dotsRoot.transform);
            card.dotSprites = Blanks("Dot", 2);
            card.background = Scenes.Add<Image>("Background", card.transform);
            card.enviro = Blanks("Enviro", 4);
        }

        /// <summary>Settings with its language and credits screens hidden beside it.</summary>
        public static void BuildSettings()
        {
            // Settings, language and credits share this one root, so the two hidden screens are
            // siblings of Settings rather than its children.
            Transform canvas = Scenes.New("Canvas").transform;
            BMSettingsScreen settings = Settings = Scenes.Add<BMSettingsScreen>("Settings", canvas);
            settings.musicOn = Scenes.New("MusicOn", settings.transform);
            settings.musicOff = Scenes.New("MusicOff", settings.transform);
            settings.soundsOn = Scenes.New("SoundsOn", settings.transform);
            settings.soundsOff = Scenes.New("SoundsOff", settings.transform);
            settings.languageImage = Scenes.Add<Image>("Language", settings.transform);
            settings.languageSprites = Blanks("Flag", 8);

            Language = Hidden<BMLanguageScreen>("LanguageScreen", canvas);
            Language.settingsScreen = settings;
            // The links run both ways: each sub-screen refers to Settings, and Settings refers to
            // each sub-screen.
            settings.languageScreen = Language;

            Credits = Hidden<BMCreditsScreen>("CreditsScreen", canvas);
            Credits.settingsScreen = settings;
            Credits.text = Text("Text", Credits.transform);
            ScrollText scroll = Credits.scrollText = Scenes.Add<ScrollText>("Scroll", Credits.transform);
            // The scroll component gets the same Text as the credits screen, so both act on one
            // label.
            scroll.text = Credits.text;
            scroll.scrollRect = scroll.gameObject.AddComponent<ScrollRect>();
            // Content is a child of the scroll object and serves as its ScrollRect's content.
            scroll.scrollRect.content = Scenes.Add<RectTransform>("Content", scroll.transform);
            settings.creditsScreen = Credits;
        }

        public static void BuildConsole()
        {
            Console = Scenes.Add<BMConsoleScreen>("Console");
            Console.codeText = Text("Code", Console.transform);
            Console.diakryticScreen = Scenes.New("Diakrytic", Console.transform);
            // The diakrytic object starts hidden, as the scene saves it.
            Console.diakryticScreen.SetActive(false);
        }

        public static void BuildLevelInfo()
        {
            BMLevelInfoScreen info = LevelInfo = Scenes.Add<BMLevelInfoScreen>("LevelInfo");
            info.titleText = Text("Title", info.transform);
            info.goalMoneyText = Text("Goal", info.transform);
            info.timeText = Text("Time", info.transform);
            info.timeValueText = Text("TimeValue", info.transform);
            info.newIngredientText = Text("New", info.transform);
            info.newIngredient = Scenes.New("NewIngredient", info.transform);
            // Three of each, named Star0 to Star2, StarEmpty0 to StarEmpty2 and GoalPointer0 to
            // GoalPointer2, all direct children of the screen.
            info.stars = Objects("Star", 3, info.transform);
            info.starsEmpty = Objects("StarEmpty", 3, info.transform);
            info.goalPointer = Objects("GoalPointer", 3, info.transform);
        }

        /// <summary>The shop pop-up: its root object holds the screen.</summary>
        public static void BuildInfoPopup()
        {
            BMInfoScreen info = Info = Scenes.Add<BMInfoScreen>("InfoPopup");
            // mainObject is the screen's own object, not a child, so anything that toggles
            // mainObject toggles the object the component lives on.
            info.mainObject = info.gameObject;
            info.spriteIcons = Blanks("Icon", 6);
            info.buttonText = Text("Button", info.transform);
            info.name = Text("Name", info.transform);
            info.description = Text("Description", info.transform);
            info.icon = Scenes.Add<Image>("Icon", info.transform);
        }

        /// <summary>The shop's tab bar: the decoration tab's button shows the decoration page.</summary>
        public static void BuildFoodUpgrade()
        {
            UpgradeMenu menu = Scenes.Add<UpgradeMenu>("UpgradeMenu");
            FoodTab = Scenes.New("FoodPage", menu.transform);
            DecorationTab = Scenes.New("DecorationPage", menu.transform);
            // Only the food page starts active.
            DecorationTab.SetActive(false);
            menu.foodTabBtn = Scenes.Add<Button>("FoodTab", menu.transform);
            menu.decorationTabBtn = Scenes.Add<Button>("DecorationTab", menu.transform);
            // These lambdas read the static FoodTab and DecorationTab when clicked, not when
            // added, so after a rebuild, buttons from an older build toggle the newest pages. Each
            // hides the other page before showing its own, leaving exactly one active.
            menu.foodTabBtn.onClick.AddListener(() => { DecorationTab.SetActive(false); FoodTab.SetActive(true); });
            menu.decorationTabBtn.onClick.AddListener(() => { FoodTab.SetActive(false); DecorationTab.SetActive(true); });
        }

        /// <summary>Sets or reads a private static field of the game, such as a screen's remembered state.</summary>
        public static void SetStatic(System.Type type, string field, object value)
        {
            // Looks only at fields declared on the given type itself, public or not, because
            // FlattenHierarchy is not set, so pass the declaring type. A wrong name makes GetField
            // return null and this line throw NullReferenceException. A value of the wrong type
            // makes SetValue throw ArgumentException.
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
        }

        public static object GetStatic(System.Type type, string field)
        {
            // Same lookup as SetStatic; a value-type field comes back boxed, so unbox or cast it
            // before comparing.
            return type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
        }
    }
}
