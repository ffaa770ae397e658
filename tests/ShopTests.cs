/*
 * Drives the food-truck shop, decoration, achievement, statistics, encyclopedia and candy screens
 * end to end through the GameTest base. Each test seeds career money, static tutorial flags or
 * progress, loads a scene through a ShopScenes builder, then works cards, toggles and buttons and
 * checks money, levels and visible UI. The tutorial flags and the encyclopedia selection are
 * static, so they outlive a test, and Dispose clears them before the base teardown. Frames and Run
 * advance play so that delayed pop-ups and timed fills settle before they are checked, and every
 * test ends with NoErrors.
 */
using System.Collections.Generic;
using GalleNo;
using GalleNo.FoodTruck;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FoodTruck.Tests
{
    public class ShopTests : GameTest
    {
        /// <summary>
        /// Read through the singleton each time, so the checks see the balance after every purchase
        /// or reward rather than a saved copy.
        /// </summary>
        static float Money { get { return UserCareer.Instance.Money; } }

        /// <summary>
        /// Static flags set by the tutorial tests would otherwise make the next test open its shop
        /// in tutorial mode, and a leftover encyclopedia selection would move its new ribbon.
        /// </summary>
        public override void Dispose()
        {
            BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy = false;
            BMTutorialEquipment.tutorialEquipment_FryingPanBuy = false;
            BMTutorialDecoration.tutorialChairBuy = false;
            EncyklopediaContentBuilder.currentElementID = 0;
            base.Dispose();
        }

        /// <summary>
        /// Collects one component per child, in hierarchy order, so the list index matches the row
        /// position. A child without T still adds an entry, so Count always equals childCount.
        /// </summary>
        static List<T> Children<T>(Transform parent) where T : Component
        {
            List<T> list = new List<T>();
            for (int i = 0; i < parent.childCount; i++)
                list.Add(parent.GetChild(i).GetComponent<T>());
            return list;
        }

        // Job 19, with issue 7 item 3: the plate pop-up's tutorial congratulates the purchase.
        [Fact]
        public void FoodShopSellsTheNextLevelOfTheSelectedEquipment()
        {
            // 500 covers the first plate level at 200 and leaves 300, which is less than the 600
            // the next level costs. That is why the button goes non-interactive after the
            // purchase.
            UserCareer.Instance.AddMoney(500);
            BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy = true; // as BMInfoScreen.GoToShop leaves it
            LoadScene(BMScenesList.FoodUpgrade, ShopScenes.BuildFoodUpgrade);
            KitchenCard card = ShopScenes.KitchenCard;
            Assert.True(IsLoaded(BMScenesList.MenuBar));
            Assert.True(ShopScenes.Equipment.tutorialInfo.activeSelf);
            Assert.True(ShopScenes.Equipment.tutorialItem.GetToggle().isOn);
            Assert.Equal("200", card.price.text);
            Assert.True(card.upgradeButton.interactable);
            Assert.Equal("+1", card.kitchenParams[0].addValue.text); // dish price 2 -> 3
            Assert.False(card.kitchenParams[1].gameObject.activeSelf);

            card.UpgradeAction();
            Assert.Equal(300, Money);
            Assert.Equal(1, BMUserCareer.equipment[BMEquipmentParam.Plates].GetCurrentLevel());
            Assert.Equal("600", card.price.text);
            Assert.False(card.upgradeButton.interactable);
            // The congratulation screen is checked after one frame, not straight after
            // UpgradeAction.
            Frames(1);
            Assert.True(ShopScenes.EquipmentTutorial.congratulationScreen.activeSelf);
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_SHOP_END_2"), ShopScenes.EquipmentTutorial.congratulationBuyText.text);
            // The upgrade progress fill is read after a second of play. One bought level out of
            // the total gives 1/29.
            Run(1);
            Assert.Equal(1f / 29f, ShopScenes.Equipment.equipmentUpgradeProgress.fillAmount, 4);
            NoErrors();
        }

        // Job 19's oven tutorial steps: pick the card, then upgrade, then the congratulation (issue 7 item 3).
        [Fact]
        public void OvenTutorialLeadsFromTheCardToTheUpgradeAndItsCongratulation()
        {
            // With 500 the frying pan upgrade is affordable, so the disabled button during the
            // card step comes from the tutorial rather than from money.
            UserCareer.Instance.AddMoney(500);
            BMTutorialEquipment.tutorialEquipment_FryingPanBuy = true; // as BMInfoScreen.GoToShop leaves it
            LoadScene(BMScenesList.FoodUpgrade, ShopScenes.BuildFoodUpgrade);
            BMTutorialEquipment tutorial = ShopScenes.EquipmentTutorial;
            KitchenCard card = ShopScenes.KitchenCard;
            Assert.True(tutorial.ovenSelectCard.activeSelf);
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_SHOP_1"), tutorial.ovenSelectCardText.text);
            // The tutorial disables scrolling while it guides the player, and it is expected to
            // enable it again once the purchase is done.
            Assert.False(tutorial.scrollRect.enabled);
            ShopScenes.EquipmentList.Active(0); // another card is refused
            // Selecting the frying pan item alone still leaves the button disabled, because the
            // tutorial waits for its card to be made active in the list.
            ShopScenes.FryingPanItem.GetToggle().isOn = true;
            Frames(1);
            Assert.False(card.upgradeButton.interactable);

            // Activating list entry 1 is the step the tutorial accepts. It moves from the
            // select-card prompt to the upgrade prompt and unlocks the button.
            ShopScenes.EquipmentList.Active(1);
            Frames(1);
            Assert.False(tutorial.ovenSelectCard.activeSelf);
            Assert.True(tutorial.ovenUpgrade.activeSelf);
            Assert.True(card.upgradeButton.interactable);
            card.UpgradeAction();
            Frames(1);
            Assert.Equal(1, BMUserCareer.equipment[BMEquipmentParam.FryingPan].GetCurrentLevel());
            Assert.False(tutorial.ovenUpgrade.activeSelf);
            Assert.True(tutorial.scrollRect.enabled);
            Assert.True(tutorial.congratulationScreen.activeSelf);
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_SHOP_END_1"), tutorial.congratulationBuyText.text);
            NoErrors();
        }

        [Fact]
        public void FoodShopOpensTheRequestedTabAndStopsSellingAtTheTopLevel()
        {
            // 2000 pays for every juice dispenser level: 150, then 400, then 900, 1450 in all,
            // leaving the 550 checked later. The 400 follows from 2000 − 550 − 150 − 900.
            UserCareer.Instance.AddMoney(2000);
            // Marks the food upgrade tutorial as done, so the tutorial panel stays hidden once the
            // food tab opens.
            PlayerPrefs.SetInt("FoodUpgradesTutorial", 1);
            // Requested before the scene loads, so the screen opens on the decoration tab and the
            // equipment list starts inactive.
            UpgradeMenu.ActiveDecorationTab();
            LoadScene(BMScenesList.FoodUpgrade, ShopScenes.BuildFoodUpgrade);
            Assert.True(ShopScenes.DecorationTab.activeSelf);
            Assert.False(ShopScenes.Equipment.gameObject.activeSelf);

            // Switches tabs through the button's own onClick, the same path a tap takes, then
            // waits a frame for the list to build.
            ShopScenes.Equipment.transform.parent.GetComponent<UpgradeMenu>().foodTabBtn.onClick.Invoke();
            Frames(1);
            KitchenCard card = ShopScenes.KitchenCard;
            Assert.False(ShopScenes.Equipment.tutorialInfo.activeSelf);
            Assert.True(ShopScenes.Equipment.firstItem.GetToggle().isOn); // juice dispenser
            Assert.Equal("150", card.price.text);
            Assert.True(card.kitchenParamsBackground[1].activeSelf); // price and preparation time change
            Assert.True(card.kitchenParams[1].positiveIcon.activeSelf); // shorter is better

            // Two upgrades cost 150 and 400. The card then shows 900 for the third level.
            card.UpgradeAction();
            card.UpgradeAction();
            Assert.Equal("900", card.price.text);
            card.UpgradeAction();
            Assert.Equal(550, Money);
            // At the top level the buy button is hidden, not just disabled, and the parameter rows
            // show only values without an increment.
            Assert.False(card.upgradeButton.gameObject.activeSelf);
            Assert.True(card.kitchenParams[0].value2.enabled); // top level: values only
            Assert.False(card.kitchenParams[0].addValue.enabled);
            // A further call at the top level must neither charge money nor raise the level past
            // 3.
            card.UpgradeAction();
            Assert.Equal(550, Money);
            Assert.Equal(3, BMUserCareer.equipment[BMEquipmentParam.JuiceDispenser].GetCurrentLevel());
            NoErrors();
        }

        // Job 20, with issue 7 item 3: the decoration pop-up's tutorial congratulates the purchase.
        [Fact]
        public void DecorationShopSellsTiersAndTheKitchenShowsThem()
        {
            // 1000 buys the wall tier for 300, leaving 700. That is less than the 1000 chair tier
            // 2 costs but enough for chair tier 1, which leaves 300, so that tier costs 400.
            UserCareer.Instance.AddMoney(1000);
            BMTutorialDecoration.tutorialChairBuy = true; // as BMInfoScreen.GoToShop leaves it
            LoadScene(BMScenesList.Decoration, ShopScenes.BuildDecoration);
            DecorationCard card = ShopScenes.DecorationCard;
            Assert.True(ShopScenes.Decoration.tutorialInfo.activeSelf);
            Assert.True(card.upgrades[0].active.activeSelf); // wall tier 0 owned and current
            Assert.True(card.upgrades[1].locked.activeSelf);
            Assert.False(card.upgradeButton.gameObject.activeSelf);

            // The current tier's button starts hidden. Selecting the next, locked tier shows its
            // price and makes it buyable.
            card.upgrades[1].GetToggle().isOn = true;
            Assert.Equal("300", card.price.text);
            Assert.True(card.upgradeButton.interactable);
            card.UpgradeAction();
            Frames(1);
            Assert.Equal(700, Money);
            Assert.Equal(1, BMUserCareer.decorationUpgrade[BMDecorationParam.Wall].GetCurrentLevel());
            Assert.False(card.upgrades[1].locked.activeSelf);
            Assert.True(ShopScenes.DecorationTutorial.congratulationScreen.activeSelf);
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_SHOP_END_4"), ShopScenes.DecorationTutorial.congratulationBuyText.text);

            ShopScenes.ChairsItem.GetToggle().isOn = true;
            // Selecting an unbought tier previews it on the card even when it cannot be afforded.
            card.upgrades[2].GetToggle().isOn = true;
            Assert.True(card.chairsUpgrades[2].activeSelf); // preview
            Assert.Equal("1000", card.price.text);
            Assert.False(card.upgradeButton.interactable);
            card.upgrades[1].GetToggle().isOn = true;
            card.UpgradeAction();
            Assert.Equal(300, Money);
            // Two tiers bought out of the total gives a decoration progress of 2/12 once a second
            // has run.
            Run(1);
            Assert.Equal(2f / 12f, ShopScenes.Decoration.decorationUpgradeProgress.fillAmount, 4);

            // Filled by the builder lambda while the gameplay scene loads, so the kitchen can be
            // inspected afterwards.
            BMKitchenDecorationManager kitchen = null;
            LoadScene(BMScenesList.Gameplay, () => kitchen = ShopScenes.BuildKitchenDecoration());
            // The kitchen shows chair tier 1, which was bought, while umbrellas and environment
            // stay at tier 0.
            Assert.Same(kitchen.chairsSprite[1], kitchen.chairsRenderer[1].sprite);
            Assert.Same(kitchen.umbrellasSprite[0], kitchen.umbrellasRenderer[0].sprite);
            Assert.Same(kitchen.environmentSprite[0], kitchen.environmentRenderer[0].sprite);
            NoErrors();
        }

        // Job 21: a decoration purchase completes Achi_8; its row pays the reward once.
        [Fact]
        public void AchievementFromPlayPopsUpAndItsRewardIsClaimedOnce()
        {
            // Exactly the 300 the wall tier costs, so the balance drops to 0. The 100 checked
            // after claiming is then the reward alone.
            UserCareer.Instance.AddMoney(300);
            LoadScene(BMScenesList.Decoration, ShopScenes.BuildDecoration);
            ShopScenes.DecorationCard.upgrades[1].GetToggle().isOn = true;
            ShopScenes.DecorationCard.UpgradeAction();
            Frames(1);
            Achievement achi = Achievements.GetAchievement(AchievementType.Achi_8);
            Assert.True(achi.IsCompleted());
            Assert.True(ShopScenes.Popup.popup.activeSelf);
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_ACHI_8"), ShopScenes.Popup.achiName.text);
            // The achievement pop-up is expected to hide itself within about three seconds.
            Run(3.1f);
            Assert.False(ShopScenes.Popup.popup.activeSelf);

            LoadScene(BMScenesList.Achievements, ShopScenes.BuildAchievements);
            // One row per achievement. Rows are matched by their title text, so the checks do not
            // rely on row order.
            List<AchievementDetailScreen> rows = Children<AchievementDetailScreen>(ShopScenes.Rows);
            Assert.Equal(Achievements.GetAchievements().Count, rows.Count);
            AchievementDetailScreen row = rows.Find(r => r.title.text == achi.Name);
            AchievementDetailScreen open = rows.Find(r => r.title.text == Achievements.GetAchievement(AchievementType.Achi_10).Name);
            // An unfinished achievement shows its progress as value/target and cannot be claimed.
            Assert.Equal("0/10", open.claimText.text);
            Assert.False(open.claimButton.interactable);
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_CLAIM"), row.claimText.text);
            Assert.True(row.claimButton.interactable);
            Assert.True(ShopScenes.Counter.content.activeSelf);
            Assert.Equal("1", ShopScenes.Counter.counterTxt.text);

            // The second claim must pay nothing: the balance stays at the single 100 reward.
            row.ClaimReward();
            row.ClaimReward();
            Assert.Equal(100, Money);
            Assert.True(row.completedObject.activeSelf);
            Assert.False(row.rewardObject.activeSelf);
            // After the claim the counter of unclaimed rewards hides once play has run.
            Run(5);
            Assert.False(ShopScenes.Counter.content.activeSelf);
            // Reloading from storage checks that the claimed state was saved, not just held in
            // memory.
            Achievements.Load();
            Assert.False(Achievements.GetAchievement(AchievementType.Achi_8).IsRewardAvailable());
            NoErrors();
        }

        [Fact]
        public void AchievementCompletesOnceAtItsTargetAndPerLevelProgressRestarts()
        {
            // Achi_6 restarts each level. Init drops its 3 to 0, while Achi_10 keeps its 4.
            Achievement trash = Achievements.GetAchievement(AchievementType.Achi_6); // per level, target 5
            Achievement levels = Achievements.GetAchievement(AchievementType.Achi_10); // target 10
            trash.AddValue(3);
            levels.SetValue(4);
            Achievements.Init();
            Assert.Equal(0, trash.GetValue());
            Assert.Equal(4, levels.GetValue());

            trash.AddValue(4);
            Assert.False(trash.IsCompleted());
            // 4 + 1 reaches the target of 5, which completes the achievement and marks it new and
            // claimable in one step.
            trash.AddValue(1);
            Assert.True(trash.IsCompleted() && trash.IsNewAchievement() && trash.IsRewardAvailable());
            // Progress past the target, and the reset in Init, must not undo completion: progress
            // stays capped at 1.
            trash.AddValue(7);
            Achievements.Init();
            Assert.Equal(1, trash.GetProgress());
            // 9 of a target of 10 gives a progress of 0.9.
            levels.SetValue(9);
            Assert.Equal(0.9f, levels.GetProgress(), 4);

            // A save and reload must keep both the completed flag and the raw value.
            Achievements.Save();
            Achievements.Load();
            Assert.True(Achievements.GetAchievement(AchievementType.Achi_6).IsCompleted());
            Assert.Equal(9, Achievements.GetAchievement(AchievementType.Achi_10).GetValue());
            NoErrors();
        }

        // Job 22: counters as play leaves them (candies count in job 13's test), stars recounted from the levels.
        [Fact]
        public void StatisticsScreenShowsCountersAndRecountsStars()
        {
            // Star results for the first four levels: two 3s, one 2 and one 1. The star rows are
            // expected to be counted from these, so the 10 set on LevelThreeStars does not show.
            int[] stars = { 3, 2, 3, 1 };
            for (int i = 0; i < stars.Length; i++)
                BMUserCareer.levelInfo[i].userStars = stars[i];
            // 3725 seconds is 1 hour and 125 seconds, that is 1 hour 2 minutes, so the play-time
            // row reads "1:02".
            StatisticsManager.GetStatistics(StatisticsType.PlayTime).AddValue(3725);
            StatisticsManager.GetStatistics(StatisticsType.ServedCustomers).AddValue(7);
            StatisticsManager.UseIngredient(BMIngredient.Type.Sausage);
            StatisticsManager.GetStatistics(StatisticsType.LevelThreeStars).SetValue(10);

            LoadScene(BMScenesList.Statistics, ShopScenes.BuildStatistics);
            // Keyed by each label's id, so the checks address statistics rows by id rather than by
            // position.
            Dictionary<int, string> shown = new Dictionary<int, string>();
            foreach (StatisticsDetailScreen label in Children<StatisticsDetailScreen>(ShopScenes.Rows))
                shown[label.id] = label.GetComponent<Text>().text;
            Assert.Equal("1:02", shown[0]);
            Assert.Equal("7", shown[3]);
            Assert.Equal("1", shown[7]);
            Assert.Equal("1", shown[8]);
            Assert.Equal("2", shown[9]);
            Assert.Equal("1", shown[11]);
            Assert.Equal("0", shown[12]);
            NoErrors();
        }

        // Job 23: after three levels with stars, dish 22 is open and dish 23 still locked.
        [Fact]
        public void EncyclopediaListsTheMenusDishesWithTheirIngredients()
        {
            // Four levels available, three finished with stars, and level 4 current: dish 22 opens
            // while dish 23 waits for level 4.
            for (int i = 0; i < 4; i++)
                BMUserCareer.levelInfo[i].available = true;
            for (int i = 0; i < 3; i++)
                BMUserCareer.levelInfo[i].userStars = 2;
            BMUserCareer.currentLevel = 4;
            BMUserCareer.CheckUnlockEquipment();
            BMUserCareer.UpdateDishesLock();
            // Marks dish 24 as the element to flag, so only its row shows the new ribbon.
            EncyklopediaContentBuilder.currentElementID = 24;

            LoadScene(BMScenesList.Encyklopedia, ShopScenes.BuildEncyclopedia);
            Assert.True(IsLoaded(BMScenesList.MenuBar));
            List<EncyklopediaContentDescription> rows = Children<EncyklopediaContentDescription>(ShopScenes.Rows);
            Assert.Equal(19, rows.Count); // dishes 20 to 38: two unlocked from the start, then by level
            // Rows start at dish 20, so indexes 2, 3 and 4 are dishes 22, 23 and 24.
            EncyklopediaContentDescription bread = rows[2], plate = rows[3], fries = rows[4];
            Assert.False(bread.dishLock.enabled); // 22: bread, sausage, ketchup
            Assert.True(bread.ingredientImages[2].enabled && !bread.ingredientLocks[2].enabled);
            Assert.True(bread.plusSigns[1].enabled);
            Assert.False(bread.ingredientBG[3].enabled);
            Assert.True(plate.dishLock.enabled); // 23: unlocked at level 4
            // A locked dish image is drawn at 0.4 alpha.
            Assert.Equal(0.4f, plate.dishImage.color.a, 4);
            Assert.True(fries.dishLock.enabled); // 24: ketchup (level 4), fries (level 7)
            Assert.False(fries.ingredientLocks[0].enabled);
            Assert.True(fries.ingredientLocks[1].enabled);
            Assert.False(fries.plusSigns[1].enabled);
            Assert.False(fries.ingredientBG[2].enabled);
            Assert.True(fries.newRibbon.activeSelf);
            Assert.False(plate.newRibbon.activeSelf);
            NoErrors();
        }

        // Job 13: a candy bought in the shop, dragged onto a waiting customer.
        [Fact]
        public void CandyBoughtInTheShopGivesAWaitingCustomerMorePatience()
        {
            // 100 covers one candy at 50, leaving 50.
            UserCareer.Instance.AddMoney(100);
            LoadScene(BMScenesList.FoodUpgrade, ShopScenes.BuildFoodUpgrade);
            ShopScenes.CandyItem.GetToggle().isOn = true;
            KitchenCard card = ShopScenes.KitchenCard;
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_BUY"), card.buttonText.text);
            Assert.Equal("50", card.price.text);
            card.UpgradeAction();
            Assert.Equal(1, BMUserCareer.candyCurrNum);
            Assert.Equal(50, Money);

            Candies candies = null;
            // The candies holder is built while level 1 loads, so it can be captured and dropped
            // on a customer.
            GameplayScenes.Load(1, () => candies = GameplayScenes.Creator<Candies>(BMIngredient.Type.Gadget, 6, 2));
            BMCustomer customer = GameplayScenes.Customers.GetCustomerList()[GameplayScenes.WaitForCustomer()];
            // Twenty seconds of waiting are run before the drop, so the bonus is added to patience
            // that has already been used.
            Run(20);
            float patience = customer.waitingTime;
            GameplayScenes.Drop(candies, customer);
            // The lower bound allows 0.1 s of slack, for time that may pass while the drop is
            // handled.
            Assert.InRange(customer.waitingTime, patience + BMUserCareer.candyBonusTime - 0.1f, patience + BMUserCareer.candyBonusTime);
            Assert.True(customer.IsWaiting());
            Assert.Equal(0, BMUserCareer.candyCurrNum);
            Assert.Equal(0, candies.GetAmount());
            Assert.Equal(1, StatisticsManager.GetStatistics(StatisticsType.DonatedGadgets).GetValue());
            NoErrors();
        }

        [Fact]
        public void CandyButtonBuysWhileThereIsMoneyAndRoom()
        {
            // The bar gets one child per candy slot. The button is expected to show the first
            // candyCurrNum children and hide the rest.
            GameObject bar = new GameObject("Bar");
            for (int i = 0; i < BMUserCareer.candyMaxNum; i++)
                new GameObject("Candy" + i).transform.SetParent(bar.transform, false);
            // 120 pays for two candies at 50 and leaves 20, below the price, so the button
            // disables after the second buy.
            UserCareer.Instance.AddMoney(120);
            BuyCandyBtn button = BuyCandyButton(bar.transform);
            Assert.Equal("50", button.priceText.text);
            button.BuyCandy();
            Assert.True(button.GetComponent<Button>().interactable);
            button.BuyCandy();
            Assert.Equal(2, BMUserCareer.candyCurrNum);
            Assert.Equal(20, Money);
            Assert.False(button.GetComponent<Button>().interactable);
            Assert.True(bar.transform.GetChild(1).gameObject.activeSelf);
            Assert.False(bar.transform.GetChild(2).gameObject.activeSelf);

            UserCareer.Instance.AddMoney(1000);
            // One slot short of full, with ample money: the buy fills the last slot and the button
            // disables because there is no room left.
            BMUserCareer.candyCurrNum = BMUserCareer.candyMaxNum - 1;
            button = BuyCandyButton(bar.transform);
            button.BuyCandy();
            Assert.Equal(BMUserCareer.candyMaxNum, BMUserCareer.candyCurrNum);
            Assert.False(button.GetComponent<Button>().interactable);
            NoErrors();
        }

        /// <summary>
        /// Fields are assigned while the object is inactive. Unity defers a component's Awake and
        /// OnEnable until activation, so they run with fillBar and priceText already set.
        /// </summary>
        static BuyCandyBtn BuyCandyButton(Transform bar)
        {
            GameObject go = new GameObject("BuyCandy");
            go.SetActive(false);
            BuyCandyBtn button = go.AddComponent<BuyCandyBtn>();
            button.fillBar = bar;
            button.priceText = new GameObject("Price").AddComponent<Text>();
            go.SetActive(true);
            return button;
        }
    }
}
