/*
 * Drives the gameplay end to end through EngineHost. Each test loads a level or a scene of its own
 * with Load or LoadScene, sometimes with a callback that adds kitchen, HUD, bin or gesture
 * objects, then moves simulated time on with Run and Frames and feeds taps, drags and drops
 * through Tap, Drop, Send and EngineHost.SetMouse. It then checks what the game code leaves
 * behind: customers and order bubbles, plate contents and dish ids, money, statistics,
 * achievements, loaded scenes and PlayerPrefs keys. The kitchen pieces live in instance fields
 * that BuildKitchen fills, so Cook works only after BuildKitchen has run. The static gestures list
 * is filled by Gestures objects and drained by Take, and every test ends with NoErrors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GalleNo;
using GalleNo.FoodTruck;
using GalleNo.TimeManagers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static FoodTruck.Tests.GameplayScenes;
using Type = GalleNo.FoodTruck.BMIngredient.Type;
using State = GalleNo.FoodTruck.BMIngredient.State;

namespace FoodTruck.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the kitchen fields start null in every test,
    /// while the static gestures list is not renewed that way.
    /// </summary>
    public class GameplayTests : GameTest
    {
        /// <summary>
        /// Filled only by BuildKitchen, so they stay null in tests that load a level without it.
        /// </summary>
        Bread bread;
        Creator plates, sausages;
        FryingPan pan;
        BasicPlate plate;

        /// <summary>
        /// Places a bread creator and a plate creator on the left, a sausage creator, a frying pan
        /// and the working plate further right, and is passed to Load as its setup callback so
        /// these pieces are part of the loaded level.
        /// </summary>
        void BuildKitchen()
        {
            bread = Creator<Bread>(Type.Bread, -6, 2);
            plates = Creator<Creator>(Type.Plate, -6, 0);
            sausages = Creator<Creator>(Type.Sausage, -3, 2);
            pan = Pan(0, 2);
            plate = Plate(3, 2);
        }

        /// <summary>Puts base on the plate, fries a sausage and adds it.</summary>
        void Cook(Creator bottom)
        {
            // The base goes onto the plate first, so the sausage added later joins it rather than
            // starting a dish of its own.
            Drop(bottom, plate);
            Drop(sausages, pan);
            // 1.1 s is long enough to fry: after the same wait the plate test finds dish 6 in the
            // pan.
            Run(1.1f);
            // Dropping the pan on the plate moves the fried sausage onto the base: bread gives
            // dish 20, a plate from the plate creator gives dish 21.
            Drop(pan, plate);
        }

        /// <summary>
        /// The menu's own object for a dish id, read for its price and as the reference side of
        /// ingredient comparisons.
        /// </summary>
        static BMFoodContainer Dish(int id) => BMMenuCard.GetInstance().GetDish(id).GetComponent<BMFoodContainer>();

        /// <summary>
        /// The bubble's child names in their order, for example Order_21 then Order_20; serving a
        /// dish removes its entry.
        /// </summary>
        static string[] Icons(BMOrderList bubble) => Enumerable.Range(0, bubble.transform.childCount).Select(i => bubble.transform.GetChild(i).name).ToArray();

        /// <summary>
        /// The text of the money change effect, such as "+23 $" after a collection or "-price $"
        /// after binning.
        /// </summary>
        static string Effect() => Prefab("MoneyChangeEffect").GetComponent<MoneyChangeEffect>().changeTxt.text;

        static Achievement Achi(AchievementType type) => Achievements.GetAchievement(type);

        [Fact]
        public void CustomerWalksInShowsItsOrderLosesPatienceAndLeavesAsLost()
        {
            // A level scene may hold no fireworks.
            Load(1, () => Manager.fireworks = null);
            // Play time is read before the waits, so the final check depends only on how much it
            // grew.
            Statistics playTime = StatisticsManager.GetStatistics(StatisticsType.PlayTime);
            float played = playTime.GetValue();
            // The returned place indexes the customer list, BMCustomerManager.emptyPlace and the
            // money containers alike.
            int place = WaitForCustomer();
            BMCustomer customer = Customers.GetCustomerList()[place];
            BMOrderList bubble = Get<BMOrderList>(customer, "orderList");
            // Level 1's first customer orders a juice (dish 1).
            Assert.Equal(new[] { "Order_1" }, Icons(bubble));
            Assert.True(customer.GetComponent<BoxCollider2D>().enabled);
            // A new customer starts with the full waiting time from the career.
            Assert.Equal(BMUserCareer.GetWaitingTime(), customer.startTime);
            // Kept so the later check can see the bubble turn redder and less green.
            Color fresh = bubble.orderBakground.color;

            // After 70% of its waiting time the face sprite is the third of faces or a later one.
            Run(customer.waitingTime * 0.7f);
            Assert.True(Array.IndexOf(customer.faces, customer.faceSprite.sprite) >= 2);
            Assert.True(bubble.orderBakground.color.r > fresh.r && bubble.orderBakground.color.g < fresh.g);

            // This wait is longer than what is left of its patience, so the customer is lost: the
            // place is freed and 5 of level 1's 6 customers remain.
            Run(customer.waitingTime + 0.1f);
            Assert.Equal(1, BMGameplayManager.lostCustomers);
            Assert.Equal(1f, StatisticsManager.GetStatistics(StatisticsType.LostCustomers).GetValue());
            Assert.True(BMCustomerManager.emptyPlace[place]);
            Assert.Equal(5, BMGameplayManager.GetRemainderCustomers());
            // The destroyed bubble compares equal to null even though the local reference is still
            // held.
            Assert.True(bubble == null);
            Run(3);
            // The customer object outlasts its bubble and is gone within 3 more seconds.
            Assert.True(customer == null);
            // Play time keeps counting during the runs, so it grew by more than the last 3 s
            // alone.
            Assert.True(playTime.GetValue() - played > 3);
            NoErrors();
        }

        [Fact]
        public void PlateCombinesBreadAndFriedSausageIntoTheMenuDishAndHighlightsOnlyAMatch()
        {
            Load(1, BuildKitchen);
            Drop(bread, plate);
            // Bread alone on the plate is already dish 3.
            Assert.Equal(3, plate.foodContainer.id);
            Drop(sausages, pan);
            Run(1.1f);
            Assert.Equal(6, pan.foodContainer.id);

            // Bread with a raw sausage is no dish: no highlight, and the plate keeps its bread.
            Drop(sausages, plate, () => Assert.Equal(1f, plate.foodContainer.transform.localScale.x, 3));
            // The check passed to Drop reads the plate's scale during the drop: it stays 1 for a
            // combination that makes no dish, and the plate keeps dish 3.
            Assert.Equal(3, plate.foodContainer.id);
            // Here the scale is 1.1, the highlight for bread with a fried sausage, and the drop
            // then makes dish 20 and empties the pan.
            Drop(pan, plate, () => Assert.Equal(1.1f, plate.foodContainer.transform.localScale.x, 3));
            Assert.Equal(20, plate.foodContainer.id);
            Assert.Null(pan.foodContainer);
            NoErrors();
        }

        [Fact]
        public void ServedDishesCompleteTheirOrdersAndTheCustomerPaysIntoItsMoneyContainerForATap()
        {
            // Level 9's first customer orders dishes 21 (plate, fried sausage) and 20 (bread, fried sausage).
            Load(9, BuildKitchen);
            int place = WaitForCustomer();
            BMCustomer customer = Customers.GetCustomerList()[place];
            BMOrderList bubble = Get<BMOrderList>(customer, "orderList");
            // The icons appear in order, dish 21 before dish 20.
            Assert.Equal(new[] { "Order_21", "Order_20" }, Icons(bubble));

            // Bread with fried sausage is dish 20, so serving it removes only Order_20 and the
            // customer keeps waiting for the other.
            Cook(bread);
            Drop(plate, customer);
            Assert.Equal(new[] { "Order_21" }, Icons(bubble));
            Assert.True(customer.IsWaiting());
            // A plate from the plate creator as base gives dish 21, the second order, and serving
            // it ends the wait.
            Cook(plates);
            Drop(plate, customer);
            Assert.False(customer.IsWaiting());

            MoneyContainer money = Customers.moneyContainers[place];
            float tip = BMGameplayManager.GetTip();
            // The bill is both dish prices plus the tip the gameplay manager reports.
            float bill = Dish(20).GetPrice() + Dish(21).GetPrice() + tip;
            Assert.True(tip > 0);
            // The container holds between 1.1 and 1.2 times the bill, with 0.01 of leeway for
            // rounding: a bill of 20 allows 21.99 to 24.01.
            Assert.InRange(money.GetMoney(), bill * 1.1f - 0.01f, bill * 1.2f + 0.01f);
            // The place stays taken while money sits in its container.
            Assert.False(BMCustomerManager.emptyPlace[place]);

            // The collected total is the rounded amount: 22.6 in the container pays 23.
            int paid = (int)Mathf.Round(money.GetMoney());
            Tap(money);
            Assert.Equal(paid, BMGameplayManager.GetMoney());
            Assert.Equal("+" + paid + " $", Effect());
            Assert.True(money.IsEmpty());
            // Collecting frees the place and counts two dishes and one served customer.
            Assert.True(BMCustomerManager.emptyPlace[place]);
            Assert.Equal(2f, StatisticsManager.GetStatistics(StatisticsType.CompletedDishes).GetValue());
            Assert.Equal(1f, StatisticsManager.GetStatistics(StatisticsType.ServedCustomers).GetValue());
            NoErrors();
        }

        [Fact]
        public void CollectingPaymentsLeftToRightOrRightToLeftCompletesTheMoneyAchievements()
        {
            Load(1);
            // Puts 10 into each listed container and collects them in list order, which is what
            // the two achievements follow.
            Action<int[]> pickUp = ids =>
            {
                foreach (int id in ids)
                {
                    Customers.moneyContainers[id].SetMoney(10);
                    Tap(Customers.moneyContainers[id]);
                }
            };
            // Collecting places 0 to 3 from left to right completes Achi_15.
            pickUp(new[] { 0, 1, 2, 3 });
            Assert.True(Achi(AchievementType.Achi_15).IsCompleted());
            // A wrong pick restarts the right-to-left count.
            pickUp(new[] { 3, 2, 0, 1, 0 });
            // 3, 2, 0 breaks the descending run, so the 1, 0 that follows does not complete
            // Achi_14.
            Assert.False(Achi(AchievementType.Achi_14).IsCompleted());
            // An unbroken 3, 2, 1, 0 completes it.
            pickUp(new[] { 3, 2, 1, 0 });
            Assert.True(Achi(AchievementType.Achi_14).IsCompleted());
            NoErrors();
        }

        [Fact]
        public void FoodDroppedInTheBinIsRemovedChargedAndCounted()
        {
            Trash trash = null;
            Load(1, () =>
            {
                BuildKitchen();
                trash = Touchable<Trash>("Trash", 6, 2);
                // The bin's anim field gets a new Animator so the checks below can read its Open
                // and Close states.
                trash.anim = trash.gameObject.AddComponent<Animator>();
            });
            // 20 is collected first, so the money after binning is 20 minus the price of dish 3.
            Customers.moneyContainers[0].SetMoney(20);
            Tap(Customers.moneyContainers[0]);
            Drop(bread, plate);
            GameObject dish = plate.foodContainer.gameObject;

            // While the plate is dropped on it the bin shows Open; after the drop it shows Close.
            Drop(plate, trash, () => Assert.True(trash.anim.GetCurrentAnimatorStateInfo(0).IsName("Open")));
            Assert.Null(plate.foodContainer);
            // The dish object is destroyed, not only taken off the plate.
            Assert.True(dish == null);
            float price = Dish(3).GetPrice();
            Assert.Equal(20 - price, BMGameplayManager.GetMoney());
            // The charge shows as a negative money effect with the dish price, and Achi_6 counts
            // one binned dish.
            Assert.Equal("-" + price + " $", Effect());
            Assert.Equal(1f, Achi(AchievementType.Achi_6).GetValue());
            Assert.True(trash.anim.GetCurrentAnimatorStateInfo(0).IsName("Close"));
            NoErrors();
        }

        [Fact]
        public void DirtBuildsDuringPlayAndWipingTheClothLowersItInTheCareer()
        {
            // Drags the cloth sideways by 400 px a frame while more(frame) holds.
            void WipeCloth(Func<int, bool> more)
            {
                // The mouse goes to the cloth with the button held before the press message, so
                // the drag starts from the cloth.
                Point(Cloth.transform.position, true);
                Send(Cloth, "OnMouseDown");
                // Each frame the mouse x alternates between 400 and 800 px at y 300, a sideways
                // stroke of 400 px, and a drag message follows the frame.
                for (int i = 0; more(i); i++)
                {
                    EngineHost.SetMouse(new Vector3(i % 2 == 0 ? 400 : 800, 300, 0), true);
                    Frames(1);
                    Send(Cloth, "OnMouseDrag");
                }
                Send(Cloth, "OnMouseUp");
            }

            // Dirt saved from earlier levels reads back as it was set.
            BMUserCareer.Dirt = 0.3f;
            // A value set in the career reads back to 4 decimals.
            Assert.Equal(0.3f, BMUserCareer.Dirt, 4);
            Load(1);
            Animator dirt = Cloth.anim[0];
            float start = BMUserCareer.Dirt;
            // Ten seconds at 0.003 per second add 0.03, shown doubled as 0.06, hence the range
            // 0.05 to 0.07.
            Run(10);
            // 0.003 a second, shown twice as large.
            Assert.InRange(BMUserCareer.Dirt - start, 0.05f, 0.07f);
            // The dirt animator sits on Fill with speed 0.
            Assert.True(dirt.GetCurrentAnimatorStateInfo(0).IsName("Fill") && dirt.speed == 0);

            // One chunk of wiping lowers the shown dirt by that chunk, and it stays there.
            float before = BMUserCareer.Dirt;
            // Wiping stops at the first frame that changes Dirt, with 100 frames as the upper
            // limit.
            WipeCloth(i => BMUserCareer.Dirt == before && i < 100);
            float wiped = BMUserCareer.Dirt;
            // One chunk of wiping takes 0.15 off.
            Assert.Equal(0.15f, before - wiped, 4);
            // 1.1 s of play adds at most about 0.0066 (1.1 times 0.003, doubled), which the 0.01
            // margin below allows.
            Run(1.1f);
            // Play goes on dirtying the counter; the gauge is not reset to clean.
            Assert.InRange(Get<float>(Cloth, "fillAmount"), wiped, wiped + 0.01f);

            // Thirty frames of wiping are enough to clear the rest, down to exactly 0, and the
            // animator shows Clean.
            WipeCloth(i => i < 30);
            Assert.Equal(0f, BMUserCareer.Dirt);
            Assert.True(dirt.GetCurrentAnimatorStateInfo(0).IsName("Clean"));
            NoErrors();
        }

        [Fact]
        public void HudCountsMoneyShowsStarsCustomersAndTimeAndPausesBehindTheBackgroundEffect()
        {
            Load(1, BuildHud);
            // Loading the level also loads the Goal scene with the background shown, and the game
            // stays paused while the goal window is open.
            Assert.True(IsLoaded(BMScenesList.Goal));
            Assert.True(Background.gameObject.activeSelf);
            Run(1);
            Assert.True(Goal.anim.GetCurrentAnimatorStateInfo(0).IsName("In"));
            Assert.True(BMGameplayManager.pause);
            // After CloseEvent one frame is enough to hide the background and clear the pause; the
            // HUD shows level 1's 6 customers.
            Send(Goal, "CloseEvent");
            Frames(1);
            Assert.False(Background.gameObject.activeSelf);
            Assert.False(BMGameplayManager.pause);
            Assert.Equal("6", Hud.customerText.text);

            // Calling the next customer brings exactly one customer within two frames.
            Hud.CallNextCustomer();
            Frames(2);
            Assert.Single(Customers.GetCustomerList(), c => c != null);

            int[] stars = BMUserCareer.levelInfo[0].starsScore;
            Customers.moneyContainers[0].SetMoney(stars[1]);
            Tap(Customers.moneyContainers[0]);
            // Right after the tap the shown money has not reached the new total yet; it catches up
            // within 1.2 s.
            Assert.NotEqual(stars[1].ToString(), Hud.moneyText.text);
            Run(1.2f);
            Assert.Equal(stars[1].ToString(), Hud.moneyText.text);
            // Money at the second threshold lights two of the three stars.
            Assert.Equal(new[] { true, true, false }, Hud.stars.Select(s => s.activeSelf));
            // The score bar is money over the top threshold: 200 out of 300 would fill it to
            // 0.667.
            Assert.Equal((float)stars[1] / stars[2], Hud.progressScore.fillAmount, 3);
            Assert.True(Hud.progressTime.fillAmount < 1);
            // The time bar shows the share of level time left.
            Assert.Equal(1 - BMGameplayManager.GetLevelTime() / BMGameplayManager.GetLevelMaxTime(), Hud.progressTime.fillAmount, 3);

            // Pausing from the HUD takes one frame to load the Pause scene and show the
            // background.
            Hud.Pause();
            Frames(1);
            Assert.True(BMGameplayManager.pause);
            Assert.True(IsLoaded(BMScenesList.Pause));
            Assert.True(Background.gameObject.activeSelf);
            NoErrors();
        }

        /// <summary>
        /// Leaves level 1 paused with its Pause scene loaded: the goal window is closed, and the
        /// frame after Pause lets the scene load.
        /// </summary>
        void PauseGame()
        {
            Load(1, BuildHud);
            Run(1);
            Send(Goal, "CloseEvent");
            Hud.Pause();
            Frames(1);
        }

        [Fact]
        public void PauseTogglesMusicAndSoundResumesAndAsksBeforeRestartOrHome()
        {
            PauseGame();
            BMPauseScreen pause = PauseScreen;
            Assert.True(pause.musicOn.activeSelf && pause.soundsOn.activeSelf);
            // Sound off shows the off icon and sets the sound volume to -80; music works the same
            // way and goes back to 0 when turned on again.
            pause.SoundButton();
            Assert.True(pause.soundsOff.activeSelf && !pause.soundsOn.activeSelf);
            Assert.Equal(-80f, SoundsManager.SoundVolume);
            pause.MusicButton();
            Assert.True(pause.musicOff.activeSelf && !pause.musicOn.activeSelf);
            Assert.Equal(-80f, SoundsManager.MusicVolume);
            pause.MusicButton();
            Assert.Equal(0f, SoundsManager.MusicVolume);
            // Back resumes play and unloads the Pause scene within two frames.
            pause.BackButton();
            Frames(2);
            Assert.False(BMGameplayManager.pause);
            Assert.False(IsLoaded(BMScenesList.Pause));
            Assert.True(Hud.IsEnable());

            Hud.Pause();
            Frames(1);
            // Home asks first, with the TID_SURE_QUIT text in the YesNo window.
            PauseScreen.HomeButton();
            Frames(1);
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_SURE_QUIT"), YesNo.windowText.text);
            // No closes the question and leaves the pause screen working.
            YesNo.NoButton();
            Frames(2);
            Assert.False(IsLoaded(BMScenesList.YesNo));
            Assert.True(PauseScreen.IsEnable());
            // Restart asks with TID_SURE_RETRY; yes then moves to the Loading scene and unloads
            // Gameplay.
            PauseScreen.RestartButton();
            Frames(1);
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_SURE_RETRY"), YesNo.windowText.text);
            YesNo.YesButton();
            Frames(2);
            Assert.Equal(BMScenesList.Loading, EngineHost.ActiveScene);
            Assert.False(IsLoaded(BMScenesList.Gameplay));

            // A second pause, where home and yes lead to the main menu.
            PauseGame();
            PauseScreen.HomeButton();
            Frames(1);
            YesNo.YesButton();
            Frames(2);
            Assert.Equal(BMScenesList.MainMenu, EngineHost.ActiveScene);
            NoErrors();
        }

        [Fact]
        public void LevelEndsWhenEveryCustomerIsDoneAndTheScoreScreenRecordsStarsUnlocksAndSaves()
        {
            Load(1);
            BMLevelInfo info = BMUserCareer.levelInfo[0];
            // A payment left on the counter keeps its place until it is collected.
            Customers.moneyContainers[1].SetMoney(info.starsScore[2]);
            // The place is marked taken to match the container that holds money.
            BMCustomerManager.emptyPlace[1] = false;
            // Career money before the level, so the gain can be checked at the end.
            float career = UserCareer.Instance.Money;

            // The level's time plus 8 s in 0.05 s steps, with no customer served, runs the level
            // to its end.
            EngineHost.Run(info.time + 8, 0.05f);
            // The payment left in container 1 is counted as the level's money at the end.
            Assert.Equal(info.starsScore[2], BMGameplayManager.GetMoney());
            Assert.True(Manager.fireworks.activeSelf);
            Assert.True(IsLoaded(BMScenesList.Score));
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_LEVEL_COMPLETED").Replace("%d", "1"), Score.titleText.text);
            Assert.Equal(info.starsScore[2].ToString(), Score.moneyText.text);
            Assert.Equal(BMGameplayManager.timeBonus.ToString("F0"), Score.timeBonusTxt.text);
            // The clear-speed bonus is 10% of the money for the share of time left.
            Assert.Equal(info.starsScore[2] * 0.1f * (1 - BMGameplayManager.GetTimeProgress()), BMGameplayManager.timeBonus, 3);
            // The top threshold lights all three stars and shows the play button.
            Assert.All(Score.stars, s => Assert.True(s.activeSelf));
            Assert.True(Score.playButton.activeSelf);
            // Career money grows by the level money.
            Assert.Equal(career + info.starsScore[2], UserCareer.Instance.Money);
            Assert.Equal(3, info.userStars);
            // All 6 customers of level 1 were lost, none having been served.
            Assert.Equal(6, info.lostCustomers);
            Assert.True(BMUserCareer.levelInfo[1].available);
            // The result is saved as PlayerPrefs keys: 3 stars for level 1 and level 2 made
            // available.
            Assert.Equal(3, PlayerPrefs.GetInt("SM_Level_1_stars"));
            Assert.Equal(1, PlayerPrefs.GetInt("SM_AvailableLevel_2"));
            Assert.True(Achi(AchievementType.Achi_1).IsCompleted());

            // Play moves on to level 2 through the Loading scene.
            Score.Play();
            Frames(1);
            Assert.Equal(2, BMUserCareer.currentLevel);
            Assert.Equal(BMScenesList.Loading, EngineHost.ActiveScene);
            NoErrors();
        }

        /// <summary>Gameplay of that level with money collected, then the score screen as the level end opens it.</summary>
        BMScoreScreen ScoreFor(int level, int money, int tip = 0)
        {
            Load(level);
            BMGameplayManager.AddTipMoney(tip);
            Customers.moneyContainers[0].SetMoney(money);
            Tap(Customers.moneyContainers[0]);
            // Opens the score screen additively, as the level end does, without waiting for the
            // level to run out.
            SceneManager.LoadScene(BMScenesList.Score, LoadSceneMode.Additive);
            // Five seconds let the score screen finish before its state is read.
            Run(5);
            return Score;
        }

        [Fact]
        public void ScoreStarsFollowTheThresholdsTheRecordKeepsTheBestAndTheLastLevelEndsInCongratulations()
        {
            BMLevelInfo info = BMUserCareer.levelInfo[0];
            // One below the lowest threshold fails the level: no stars, level 2 stays locked and
            // Achi_9 completes.
            BMScoreScreen score = ScoreFor(1, info.starsScore[0] - 1);
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_LEVELFAIL"), score.titleText.text);
            Assert.All(score.stars, s => Assert.False(s.activeSelf));
            Assert.False(BMUserCareer.levelInfo[1].available);
            Assert.False(score.playButton.activeSelf);
            Assert.True(Achi(AchievementType.Achi_9).IsCompleted());

            // The second threshold gives 2 stars and unlocks level 2.
            score = ScoreFor(1, info.starsScore[1]);
            Assert.Equal(new[] { true, true, false }, score.stars.Select(s => s.activeSelf));
            Assert.Equal(2, info.userStars);
            Assert.True(BMUserCareer.levelInfo[1].available);
            Assert.True(score.playButton.activeSelf);

            // A lower score keeps both the recorded stars and the recorded money.
            ScoreFor(1, info.starsScore[0]);
            Assert.Equal(2, info.userStars);
            Assert.Equal(info.starsScore[1], info.userMoney);
            // More base money but a smaller tip, so fewer stars: the money record moves, the stars stay.
            ScoreFor(1, info.starsScore[2], info.starsScore[2] - info.starsScore[1] - 1);
            ScoreFor(1, info.starsScore[1] + 2);
            // After these two results the recorded money is starsScore[1] + 2 and the recorded
            // stars are 3.
            Assert.Equal(info.starsScore[1] + 2, info.userMoney);
            Assert.Equal(3, info.userStars);

            // Passing level 60 leads to Congratulations; 3 stars for level 1 and 1 for level 60
            // make 4 of 180 (60 levels of 3).
            ScoreFor(60, BMUserCareer.levelInfo[59].starsScore[0]);
            Assert.Equal(BMScenesList.Congratulations, EngineHost.ActiveScene);
            Assert.False(BMUserCareer.congratulationScreen);
            Assert.Equal("4/180", Congratulations.stars.text);
            NoErrors();
        }

        /// <summary>
        /// Builds free ingredient objects of the given types and states and wraps them in a
        /// temporary container for menu matching.
        /// </summary>
        static BMFoodContainer Temp(params (Type, State)[] parts)
        {
            List<BMIngredient> list = new List<BMIngredient>();
            foreach ((Type type, State state) in parts)
            {
                BMIngredient ingredient = new GameObject(type.ToString()).AddComponent<BMIngredient>();
                ingredient.type = type;
                ingredient.state = state;
                list.Add(ingredient);
            }
            return BMFoodContainer.GetTempContainer(list);
        }

        [Fact]
        public void DishesMatchByIngredientTypesAndStatesInAnyOrderExactlyOrAsASubset()
        {
            BMMenuCard menu = BMMenuCard.GetInstance();
            (Type, State) bread = (Type.Bread, State.Normal), fried = (Type.Sausage, State.Fried), ketchup = (Type.Ketchup, State.Normal);
            // Order does not matter: fried sausage then bread still makes dish 20.
            Assert.Equal(20, menu.CreateDish(Temp(fried, bread)).GetComponent<BMFoodContainer>().id);
            // A raw sausage makes no dish, and neither does an extra fried sausage.
            Assert.False(menu.FindDish(Temp(bread, (Type.Sausage, State.Normal))));
            Assert.False(menu.FindDish(Temp(bread, fried, fried)));
            // With no matching dish CreateDish gives null.
            Assert.Null(menu.CreateDish(Temp((Type.Bread, State.Fried))));

            // Dish 20's ingredients are found among ketchup, fried sausage and bread, but the
            // exact comparison fails on the extra ketchup.
            Assert.True(Dish(20).CompareSimilarIngredients(Temp(ketchup, fried, bread), true));
            Assert.False(Dish(20).CompareIngredients(Temp(ketchup, fried, bread), true));
            // Bread with fried sausage does not hold all of dish 22, and two fried sausages do not
            // hold dish 20.
            Assert.False(Dish(22).CompareSimilarIngredients(Temp(bread, fried), true));
            Assert.False(Temp(fried, fried).CompareSimilarIngredients(Dish(20), true));
            // With false as the last argument, a burnt sausage in place of the fried one still
            // matches.
            Assert.True(Temp(bread, (Type.Sausage, State.Burnt)).CompareSimilarIngredients(Dish(20), false));
            NoErrors();
        }

        /// <summary>
        /// Shared by every Gestures object; each entry is the object's name, the gesture and, for
        /// swipes, wipes and puts, a detail.
        /// </summary>
        static readonly List<string> gestures = new List<string>();

        /// <summary>
        /// Returns the entries that contain any of the kinds, in order, then clears the whole list,
        /// including entries it did not return.
        /// </summary>
        static string[] Take(params string[] kinds)
        {
            string[] found = gestures.Where(g => kinds.Any(g.Contains)).ToArray();
            gestures.Clear();
            return found;
        }

        /// <summary>
        /// Records each EventSystem callback as text so the test can compare the gestures in the
        /// order they arrive.
        /// </summary>
        class Gestures : EventSystem
        {
            public override void OnClick() { gestures.Add(name + " click"); }
            public override void OnDoubleClick() { gestures.Add(name + " double"); }
            /// <summary>
            /// The invariant culture keeps the decimal point, so half an inch reads "0.5" on any
            /// machine.
            /// </summary>
            public override void OnSwipe(Vector3 d) { gestures.Add(name + " swipe " + d.x.ToString(CultureInfo.InvariantCulture)); }
            public override void OnWipe(Vector3 d) { gestures.Add(name + " wipe " + d.x.ToString(CultureInfo.InvariantCulture)); }
            public override void OnPut(EventSystem e) { gestures.Add(name + " put " + e.name); }
            public override void OnDrop() { gestures.Add(name + " drop"); }
        }

        [Fact]
        public void EventSystemTurnsMouseMessagesIntoClicksSwipesWipesAndDrops()
        {
            Gestures a = null, b = null;
            LoadScene("Gestures", () =>
            {
                // The camera sits at z -10 so the objects at z 0 lie in front of it for the screen
                // mapping.
                Add<Camera>("Camera").transform.position = new Vector3(0, 0, -10);
                a = Touchable<Gestures>("a", 0, 0);
                b = Touchable<Gestures>("b", 3, 0);
            });
            Run(1);
            // A second press within 0.8 s is a double click; the third starts a new pair.
            for (int i = 0; i < 4; i++) Tap(a);
            // Four taps give two clicks and a double click per pair.
            Assert.Equal(new[] { "a click", "a click", "a double", "a click", "a click", "a double" }, Take("click", "double"));

            // A quick release is a swipe measured in inches from the object (96 dpi); a slow one is not.
            Vector3 at = Camera.main.WorldToScreenPoint(a.transform.position);
            Send(a, "OnMouseDown");
            // 48 px at 96 dpi is half an inch, reported as a wipe during the drag; releasing at 96
            // px makes a swipe of 1 inch.
            EngineHost.SetMouse(at + new Vector3(48, 0, 0), true);
            Send(a, "OnMouseDrag");
            EngineHost.SetMouse(at + new Vector3(96, 0, 0), false);
            Send(a, "OnMouseUp");
            Assert.Equal(new[] { "a wipe 0.5", "a swipe 1" }, Take("wipe"));
            Send(a, "OnMouseDown");
            // Holding for a second before release gives no swipe.
            Run(1);
            Send(a, "OnMouseUp");
            Assert.Empty(Take("swipe"));

            // The target gets the put before the dragged object's drop, also up to 2 s after leaving it.
            Drop(a, b);
            // The target's put comes before the dragged object's drop.
            Assert.Equal(new[] { "b put a", "a drop" }, Take("put", "drop"));
            Send(a, "OnMouseDown");
            Send(b, "OnMouseEnter");
            Send(b, "OnMouseExit");
            // Released 1.5 s after leaving b, the put still reaches b.
            Run(1.5f);
            Send(a, "OnMouseUp");
            Assert.Equal(new[] { "b put a" }, Take("put"));
            Send(a, "OnMouseDown");
            Send(b, "OnMouseEnter");
            Send(b, "OnMouseExit");
            // After 2.5 s it no longer does.
            Run(2.5f);
            Send(a, "OnMouseUp");
            Assert.Empty(Take("put"));
            // An inactive target gets no put.
            b.SetActive(false);
            Drop(a, b);
            Assert.Empty(Take("put"));
            NoErrors();
        }
    }
}
