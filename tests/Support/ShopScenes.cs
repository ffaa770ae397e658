/*
 * Builds the shop's object trees in code for the tests: food upgrades with tab switching and a
 * shop tutorial, decorations with their tier card and achievement pop-up, the kitchen's decoration
 * renderers, achievements, statistics and the encyclopedia. Scenes' New and Add, imported
 * statically, create every object and component, and the sprites are blank ones from
 * GameplayScenes.Blank. Each public builder fills in its parts and keeps those tests need in
 * static fields, replacing whatever an earlier call kept. Rows is set by the achievement,
 * statistics and encyclopedia builders, so it refers to whichever ran last. Achievement and
 * encyclopedia rows come from factories registered with EngineHost as prefabs.
 */
using System.Collections.Generic;
using GalleNo;
using GalleNo.FoodTruck;
using UnityEngine;
using UnityEngine.UI;
using static FoodTruckHost.Scenes;

namespace FoodTruck.Tests
{
    /// <summary>
    /// The shop scenes (food upgrades with the candy item, decorations, achievements, statistics,
    /// encyclopedia) as their scene files hold them, built in plain code; the last built parts are
    /// kept for the tests. Art is blank.
    /// </summary>
    public static class ShopScenes
    {
        /// <summary>
        /// Each field holds what the latest call of its builder made and stays null until then.
        /// BuildFoodUpgrade sets Equipment through DecorationTab, BuildDecoration sets Decoration
        /// through Popup, and BuildAchievements sets Rows and Counter.
        /// </summary>
        public static BMEquipmentScreen Equipment;
        public static KitchenCard KitchenCard;
        public static KitchenItemGadget CandyItem;
        public static KitchenItem FryingPanItem;
        public static BMEquipmentScroll EquipmentList;
        public static BMTutorialEquipment EquipmentTutorial;
        public static GameObject DecorationTab;
        public static BMDecorationScreen Decoration;
        public static DecorationCard DecorationCard;
        public static DecorationItem ChairsItem;
        public static BMTutorialDecoration DecorationTutorial;
        public static Achievement_popup Popup;
        public static Transform Rows;
        public static UnclaimedAchiCounter Counter;

        static Sprite[] Blanks(string name, int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
                sprites[i] = GameplayScenes.Blank(name + i);
            return sprites;
        }

        static List<T> Many<T>(string name, int count, Transform parent) where T : Component
        {
            List<T> list = new List<T>();
            for (int i = 0; i < count; i++)
                list.Add(Add<T>(name + i, parent));
            return list;
        }

        /// <summary>FoodUpgrade: tab menu, equipment screen with juice dispenser, plates, frying pan and the candy item on one card, the shop tutorial and the equipment list its oven step points at.</summary>
        public static void BuildFoodUpgrade()
        {
            UpgradeMenu menu = Add<UpgradeMenu>("UpgradeMenu");
            menu.foodTabBtn = Add<Button>("FoodTab", menu.transform);
            menu.decorationTabBtn = Add<Button>("DecorationTab", menu.transform);
            BMEquipmentScreen screen = Equipment = Add<BMEquipmentScreen>("Food", menu.transform);
            GameObject decorationTab = DecorationTab = New("Decorations", menu.transform);
            decorationTab.SetActive(false);
            // These lambdas capture the locals screen and decorationTab, so they keep toggling
            // this build's objects even after the static fields are replaced. Each hides the other
            // page first, leaving one page active.
            menu.decorationTabBtn.onClick.AddListener(() => { screen.gameObject.SetActive(false); decorationTab.SetActive(true); });
            menu.foodTabBtn.onClick.AddListener(() => { decorationTab.SetActive(false); screen.gameObject.SetActive(true); });

            screen.equipmentUpgradeProgress = Add<Image>("Progress", screen.transform);
            screen.foodUpgradesText = Add<Text>("Title", screen.transform);
            screen.tutorialInfo = New("TutorialInfo", screen.transform);
            screen.verticalLayout = Add<VerticalLayout>("Items", screen.transform);
            // One card serves all three kitchen items and the candy item below; each of them gets
            // a reference to it.
            KitchenCard card = KitchenCard = BuildKitchenCard(screen.transform);
            // The second argument is the item's count of level icons: 4 for the juice dispenser
            // and frying pan, 3 for the plates.
            screen.firstItem = BuildKitchenItem(BMEquipmentParam.JuiceDispenser, 4, card, screen.verticalLayout.transform);
            screen.tutorialItem = BuildKitchenItem(BMEquipmentParam.Plates, 3, card, screen.verticalLayout.transform);
            FryingPanItem = BuildKitchenItem(BMEquipmentParam.FryingPan, 4, card, screen.verticalLayout.transform);

            // The candy item is a KitchenItemGadget added to a plain object. Unlike the
            // KitchenItems, it holds a single icon sprite and separate Upgrade3 and Upgrade4
            // objects.
            KitchenItemGadget candy = CandyItem = New("Candy", screen.verticalLayout.transform).AddComponent<KitchenItemGadget>();
            candy.card = card;
            candy.title = Add<Text>("Title", candy.transform);
            candy.icon = GameplayScenes.Blank("candy");
            candy.upgradeAnim = Add<Animator>("Fill", candy.transform);
            candy.upgrade3 = New("Upgrade3", candy.transform);
            candy.upgrade4 = New("Upgrade4", candy.transform);

            BMTutorialEquipment tutorial = EquipmentTutorial = Add<BMTutorialEquipment>("Tutorial", menu.transform);
            tutorial.scrollbar = Add<Scrollbar>("Scrollbar", tutorial.transform);
            tutorial.scrollRect = Add<ScrollRect>("Scroll", tutorial.transform);
            // The tutorial holds the very Button the card owns, not a copy, so clicking through
            // either reference clicks one button.
            tutorial.upgradeButton = card.upgradeButton;
            tutorial.ovenSelectCard = New("SelectCard", tutorial.transform);
            tutorial.ovenUpgrade = New("Upgrade", tutorial.transform);
            tutorial.congratulationScreen = New("Congratulation", tutorial.transform);
            tutorial.matT = New("Mat", tutorial.transform).transform;
            tutorial.handT = New("Hand", tutorial.transform).transform;
            tutorial.tapT = New("Tap", tutorial.transform).transform;
            tutorial.ovenSelectCardText = Add<Text>("SelectCardText", tutorial.ovenSelectCard.transform);
            tutorial.ovenUpgradeText = Add<Text>("UpgradeText", tutorial.ovenUpgrade.transform);
            tutorial.congratulationBuyText = Add<Text>("Text", tutorial.congratulationScreen.transform);
            tutorial.selectOvenID = 1;

            // The equipment list the oven tutorial points at: its entries call Active(index) when tapped.
            BMEquipmentScroll list = EquipmentList = Add<BMEquipmentScroll>("EquipmentList", screen.transform);
            list.infoBG_food = New("InfoFood", list.transform);
            list.infoBG_decoration = New("InfoDecoration", list.transform);
            list.scrollRect = Add<ScrollRect>("Scroll", list.transform);
            list.scrollBar = Add<Scrollbar>("Scrollbar", list.transform);
            // The list has only two entries, the juice dispenser at index 0 and the frying pan at
            // index 1.
            list.items = new[] { BuildListItem(BMEquipmentParam.JuiceDispenser, list.transform), BuildListItem(BMEquipmentParam.FryingPan, list.transform) };
            GameObject decorationList = New("DecorationList", list.transform);
            decorationList.SetActive(false);
            list.decorationScroll = decorationList.AddComponent<BMDecorationScroll>();
            // The decoration items are an empty array rather than null, so code looping over them
            // finds none. The decoration list object starts inactive.
            list.decorationScroll.items = new BMUpgradeItem[0];
        }

        static BMEquipmentItem BuildListItem(int equipmentId, Transform parent)
        {
            // The object's name is looked up in BMEquipmentParam.nameXML at the equipment id, so
            // the id must be a valid index there. A RectTransform object is made first, and the
            // item is added to that object.
            BMEquipmentItem item = Add<RectTransform>(BMEquipmentParam.nameXML[equipmentId], parent).gameObject.AddComponent<BMEquipmentItem>();
            item.equipmentParamID = equipmentId;
            item.name = Add<Text>("Name", item.transform);
            item.activeArrow = Add<Image>("Arrow", item.transform);
            item.activeShadow = Add<Image>("Shadow", item.transform);
            item.rightShadow = Add<Image>("RightShadow", item.transform);
            item.upgradeLevel = Add<Image>("Level", item.transform);
            // Four level sprites, level0 to level3, and five icon sprites, icon0 to icon4.
            item.upgradeLevelSprite = Blanks("level", 4);
            item.upgradeIcon = Blanks("icon", 5);
            item.icon = Add<RectTransform>("Icon", item.transform);
            // Icon is held as a RectTransform, and its Image goes on that same object.
            item.icon.gameObject.AddComponent<Image>();
            item.iconBG = Add<RectTransform>("IconBackground", item.transform);
            item.newEquipment = New("New", item.transform);
            return item;
        }

        static KitchenCard BuildKitchenCard(Transform parent)
        {
            KitchenCard card = Add<KitchenCard>("KitchenCard", parent);
            card.icon = Add<Image>("Icon", card.transform);
            card.upgradeButton = Add<Button>("Upgrade", card.transform);
            card.buttonText = Add<Text>("Text", card.upgradeButton.transform);
            card.price = Add<Text>("Price", card.transform);
            card.coins = Add<Image>("Coins", card.transform);
            card.description = Add<Image>("Description", card.transform).gameObject;
            card.descriptionText = Add<Text>("Text", card.description.transform);
            // The description object carries the Image, the ScrollText and its ScrollRect
            // together, with Content and the description Text as its children; the ScrollText is
            // pointed at that Text.
            card.scrollTextDescription = card.description.AddComponent<ScrollText>();
            card.scrollTextDescription.scrollRect = card.description.AddComponent<ScrollRect>();
            card.scrollTextDescription.scrollRect.content = Add<RectTransform>("Content", card.description.transform);
            card.scrollTextDescription.text = card.descriptionText;
            // The loop adds one background per parameter row, so index i in both lists belongs to
            // the same row. The backgrounds are children of the card, not of the rows.
            card.kitchenParamsBackground = new List<GameObject>();
            card.kitchenParams = Many<KitchenCardParam>("Param", 3, card.transform);
            foreach (KitchenCardParam row in card.kitchenParams)
            {
                card.kitchenParamsBackground.Add(New("Background", card.transform));
                row.title = Add<Text>("Title", row.transform);
                row.value = Add<Text>("Value", row.transform);
                row.value2 = Add<Text>("Value2", row.transform);
                row.addValue = Add<Text>("Add", row.transform);
                row.positiveIcon = New("Positive", row.transform);
                row.negativeIcon = New("Negative", row.transform);
            }
            return card;
        }

        static KitchenItem BuildKitchenItem(int equipmentId, int levels, KitchenCard card, Transform parent)
        {
            // As with list items, the object's name comes from nameXML at the equipment id.
            KitchenItem item = New(BMEquipmentParam.nameXML[equipmentId], parent).AddComponent<KitchenItem>();
            item.card = card;
            item.equipmentId = equipmentId;
            item.title = Add<Text>("Title", item.transform);
            item.upgrade3Anim = Add<Animator>("Upgrade3", item.transform);
            item.upgrade4Anim = Add<Animator>("Upgrade4", item.transform);
            item.newIndicator = New("New", item.transform);
            // levels sets the icon count, so a call with 3 gives level0 to level2.
            item.icons = Blanks("level", levels);
            return item;
        }

        /// <summary>Decoration: screen with wall and chairs on one card with four tiers and previews, the shop tutorial and the achievement pop-up.</summary>
        public static void BuildDecoration()
        {
            BMDecorationScreen screen = Decoration = Add<BMDecorationScreen>("Decoration");
            screen.decorationUpgradeProgress = Add<Image>("Progress", screen.transform);
            screen.tutorialInfo = New("TutorialInfo", screen.transform);
            DecorationCard card = DecorationCard = Add<DecorationCard>("DecorationCard", screen.transform);
            card.upgradeButton = Add<Button>("Upgrade", card.transform);
            card.price = Add<Text>("Price", card.transform);
            card.coins = Add<Image>("Coins", card.transform);
            // Four tier icons, Tier0 to Tier3. Each gets an id equal to its index and a reference
            // back to the card.
            card.upgrades = Many<DecorationUpgradeIcon>("Tier", 4, card.transform);
            for (int i = 0; i < 4; i++)
            {
                DecorationUpgradeIcon icon = card.upgrades[i];
                icon.card = card;
                icon.id = i;
                icon.active = New("Active", icon.transform);
                icon.locked = New("Locked", icon.transform);
                icon.icon = Add<Image>("Icon", icon.transform);
            }
            // Each of the five decoration kinds gets four preview objects on the card, matching
            // the four tiers in count; for example, Wall0 to Wall3.
            card.environmentUpgrades = Previews("Wall", card.transform);
            card.chairsUpgrades = Previews("Chairs", card.transform);
            card.umbrellasUpgrades = Previews("Umbrellas", card.transform);
            card.fenceUpgrades = Previews("Fence", card.transform);
            card.plantsUpgrades = Previews("Plants", card.transform);
            // Wall becomes the screen's first item, while Chairs is kept only in ChairsItem; both
            // share the one card.
            screen.firstItem = BuildDecorationItem(BMDecorationParam.Wall, card, screen.transform);
            ChairsItem = BuildDecorationItem(BMDecorationParam.Chairs, card, screen.transform);

            BMTutorialDecoration tutorial = DecorationTutorial = Add<BMTutorialDecoration>("Tutorial", screen.transform);
            tutorial.congratulationScreen = New("Congratulation", tutorial.transform);
            tutorial.congratulationBuyText = Add<Text>("Text", tutorial.congratulationScreen.transform);

            // The pop-up sits at the scene root, not under the screen. Its popup field is the
            // child Animator's object, and the name label sits under that child.
            Popup = Add<Achievement_popup>("AchievementPopup");
            Popup.popup = Add<Animator>("Popup", Popup.transform).gameObject;
            Popup.achiName = Add<Text>("Name", Popup.popup.transform);
        }

        static GameObject[] Previews(string name, Transform parent)
        {
            GameObject[] previews = new GameObject[4];
            // The count is fixed at four, so Previews("Fence", parent) makes Fence0 to Fence3.
            for (int i = 0; i < 4; i++)
                previews[i] = New(name + i, parent);
            return previews;
        }

        static DecorationItem BuildDecorationItem(int decorationId, DecorationCard card, Transform parent)
        {
            DecorationItem item = New(BMDecorationParam.nameXML[decorationId], parent).AddComponent<DecorationItem>();
            item.card = card;
            item.decorationId = decorationId;
            item.title = Add<Text>("Title", item.transform);
            // Every decoration item gets four tier sprites, tier0 to tier3.
            item.icons = Blanks("tier", 4);
            return item;
        }

        /// <summary>The kitchen part of Gameplay: four renderers a decoration, each with its four sprites.</summary>
        public static BMKitchenDecorationManager BuildKitchenDecoration()
        {
            BMKitchenDecorationManager kitchen = Add<BMKitchenDecorationManager>("Kitchen");
            // Renderer counts differ by kind: one environment, two chairs, two umbrellas, one
            // fence and one plant. ToArray turns each List into the array the field takes.
            kitchen.environmentRenderer = Many<SpriteRenderer>("Environment", 1, kitchen.transform).ToArray();
            kitchen.chairsRenderer = Many<SpriteRenderer>("Chair", 2, kitchen.transform).ToArray();
            kitchen.umbrellasRenderer = Many<SpriteRenderer>("Umbrella", 2, kitchen.transform).ToArray();
            kitchen.fenceRenderer = Many<SpriteRenderer>("Fence", 1, kitchen.transform).ToArray();
            kitchen.plantsRenderer = Many<SpriteRenderer>("Plant", 1, kitchen.transform).ToArray();
            // Every kind gets four sprites, whatever its renderer count.
            kitchen.environmentSprite = Blanks("environment", 4);
            kitchen.chairsSprite = Blanks("chairs", 4);
            kitchen.umbrellasSprite = Blanks("umbrellas", 4);
            kitchen.fenceSprite = Blanks("fence", 4);
            kitchen.plantsSprite = Blanks("plants", 4);
            // Nothing is stored in a static field here, so the caller keeps the returned manager.
            return kitchen;
        }

        /// <summary>Achievements: the list screen whose rows come from a row prefab, and the unclaimed badge.</summary>
        public static void BuildAchievements()
        {
            // The path is registered with the AchievementRow factory before the Resources.Load
            // below asks for the same path.
            EngineHost.RegisterPrefab("Test/AchievementRow", AchievementRow);
            AchievementScreen screen = Add<AchievementScreen>("Achievements");
            screen.layout = Add<VerticalLayout>("Panel", screen.transform);
            screen.panel = screen.layout.gameObject;
            screen.achiDetailPrefab = Resources.Load<GameObject>("Test/AchievementRow");
            // Rows is the panel, which is the object holding the VerticalLayout.
            Rows = screen.panel.transform;
            Counter = Add<UnclaimedAchiCounter>("Unclaimed");
            // The count label sits under the badge object, not directly under the counter.
            Counter.content = New("Badge", Counter.transform);
            Counter.counterTxt = Add<Text>("Count", Counter.content.transform);
        }

        static GameObject AchievementRow()
        {
            AchievementDetailScreen row = Add<AchievementDetailScreen>("AchievementRow");
            // Each call builds a new row. The claim text sits under the claim button, and the
            // reward value under the reward object.
            row.gameObject.AddComponent<RectTransform>();
            row.iconAchieved = Add<Image>("Achieved", row.transform);
            row.iconNormal = Add<Image>("Normal", row.transform);
            row.title = Add<Text>("Title", row.transform);
            row.desc = Add<Text>("Description", row.transform);
            row.claimButton = Add<Button>("Claim", row.transform);
            row.claimText = Add<Text>("Text", row.claimButton.transform);
            row.rewardObject = New("Reward", row.transform);
            row.rewardVal = Add<Text>("Value", row.rewardObject.transform);
            row.completedObject = New("Completed", row.transform);
            return row.gameObject;
        }

        /// <summary>Statistics: the screen and one label a counter, play time as hours and minutes.</summary>
        public static void BuildStatistics()
        {
            StatisticsScreen screen = Add<StatisticsScreen>("Statistics");
            // Labels are grouped under one child, and Rows now points at that child.
            Rows = New("Labels", screen.transform).transform;
            foreach (Statistics statistics in StatisticsManager.GetStatistics())
            {
                // One label is made for each statistic StatisticsManager returns at build time,
                // named Statistics plus its id; if the manager returns none, Labels stays empty.
                StatisticsDetailScreen label = Add<Text>("Statistics" + statistics.GetId(), Rows).gameObject.AddComponent<StatisticsDetailScreen>();
                label.id = statistics.GetId();
                // Only PlayTime statistics show as Time, and every other type shows as IntValue.
                label.type = statistics.GetStatisticsType() == StatisticsType.PlayTime ? StatisticsDetailScreen.Type.Time : StatisticsDetailScreen.Type.IntValue;
            }
        }

        /// <summary>Encyclopedia: screen, content builder and the row prefab with four ingredient slots.</summary>
        public static void BuildEncyclopedia()
        {
            // The row factory is registered under the bare name EncyklopediaDescription; nothing
            // in this method loads it.
            EngineHost.RegisterPrefab("EncyklopediaDescription", EncyclopediaRow);
            Add<EncyklopediaScreen>("Encyklopedia");
            EncyklopediaContentBuilder builder = Add<EncyklopediaContentBuilder>("Scroll");
            builder.viewPort = Add<RectTransform>("Viewport", builder.transform);
            // Content is nested under the viewport, which sits under the builder, and Rows points
            // at it below.
            builder.content = Add<RectTransform>("Content", builder.viewPort).gameObject;
            builder.verticalScroll = Add<Scrollbar>("Scrollbar", builder.transform);
            Rows = builder.content.transform;
        }

        static GameObject EncyclopediaRow()
        {
            EncyklopediaContentDescription row = Add<EncyklopediaContentDescription>("EncyklopediaDescription");
            row.gameObject.AddComponent<RectTransform>();
            // There are four slots each of background, ingredient image and lock, indexed alike,
            // plus three plus-sign texts, one fewer than the slots.
            row.ingredientBG = Many<Image>("Background", 4, row.transform);
            row.ingredientImages = Many<Image>("Ingredient", 4, row.transform);
            row.ingredientLocks = Many<Image>("Lock", 4, row.transform);
            row.plusSigns = Many<Text>("Plus", 3, row.transform);
            row.dishImage = Add<Image>("Dish", row.transform);
            row.dishLock = Add<Image>("DishLock", row.transform);
            row.newRibbon = New("New", row.transform);
            return row.gameObject;
        }
    }
}
