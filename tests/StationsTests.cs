/*
 * Drives each kitchen station of a Gameplay scene built in code through taps, drags, wipes, stirs
 * and simulated seconds. It checks the food ids each station hands on, its smoke, indicators and
 * events, and the failed-dishes statistic. It then follows the tutorials of the first levels and
 * of the stations, which advance only when the expected action happens, as Current() shows. Scene
 * builders assign the tests' locals, so those locals can be used only after Scene or
 * GameplayScenes.Load returns.
 */
using System.Collections.Generic;
using System.Reflection;
using GalleNo.FoodTruck;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static FoodTruckHost.Scenes;
using Type = GalleNo.FoodTruck.BMIngredient.Type;
using State = GalleNo.FoodTruck.BMIngredient.State;
using Container = GalleNo.TimeManagers.Container;

namespace FoodTruck.Tests
{
    public class StationsTests : StationsTest
    {
        /// <summary>
        /// Reads the failed-dishes statistic. Tests take it before acting and expect exactly one
        /// more after a dish spoils.
        /// </summary>
        static float Failed() { return StatisticsManager.GetStatistics(StatisticsType.FailedDishes).GetValue(); }

        /// <summary>
        /// Maps each plate to its food id, or 0 when the plate is empty, so a whole row compares at
        /// once. For example, {10, 10, 0, 0} means the first two bowls were filled.
        /// </summary>
        static int[] Ids(List<Plate> plates) { return plates.ConvertAll(p => p.foodContainer != null ? p.foodContainer.id : 0).ToArray(); }

        /// <summary>
        /// The type of the running tutorial, or null when none runs, so the assertions can follow a
        /// chain step by step.
        /// </summary>
        static Tutorial.Type? Current() { return Tutorial.GetTutorial() != null ? Tutorial.GetTutorial().type : null; }

        /// <summary>
        /// Steps one frame at a time while done() is false, checking before each frame, for at most
        /// seconds * 50 frames (10 s gives 500). When time runs out it returns quietly, and the
        /// assertion after it reports the failure.
        /// </summary>
        static void Until(System.Func<bool> done, float seconds)
        {
            for (int i = 0; i < seconds * 50 && !done(); i++)
                Frames(1);
        }

        /// <summary>
        /// Loads Gameplay with Camera() built before the test's own stations. The builder runs
        /// during the load, and that is when the captured locals get their values.
        /// </summary>
        static void Scene(System.Action build)
        {
            LoadScene(BMScenesList.Gameplay, () => { Camera(); build(); });
        }

        [Fact]
        public void JuiceDispenserFillsCupsThatOverflowWhenLeftAndHandsAStoppedCupToAPlate()
        {
            JuiceDispenser dispenser = null;
            Plate plate = null;
            // The dispenser and plate stay null until the builder runs inside Scene.
            Scene(() => { dispenser = Dispenser(-3); plate = Plate("Plate", 3); });
            JuiceDispenserSlot a = dispenser.slots[0], b = dispenser.slots[1];
            float failed = Failed();

            // After one second the first slot is about half full (0.4 to 0.6), so a cup takes
            // about two seconds and is done by 2.1 s.
            Tap(dispenser);
            Run(1);
            Assert.True(a.IsPrepare() && b.IsEmpty());
            Assert.InRange(((Juice)a.foodContainer).FillAmount, 0.4f, 0.6f);
            Run(1.1f);
            Assert.True(a.IsDone());
            Assert.Equal(State.Done, a.foodContainer.GetIngredients()[0].state);
            // Left 2.1 s more, the cup overflows: its ingredient turns Overdone and one failed
            // dish is counted.
            Run(2.1f);
            Assert.True(a.IsOverdone());
            Assert.Equal(State.Overdone, a.foodContainer.GetIngredients()[0].state);
            Assert.Equal(failed + 1, Failed());

            // With slot a spoiled, the next tap fills slot b. The tap on the done cup stops it, so
            // three seconds later b is still waiting rather than overdone.
            Tap(dispenser);
            Run(2.1f);
            Assert.True(b.IsDone());
            Tap(dispenser);
            Run(3);
            Assert.True(b.IsWaiting());
            // The stopped cup reaches the plate as id 1 and empties slot b, while slot a keeps its
            // overflowed cup.
            Drag(dispenser, plate);
            Assert.Equal(1, plate.foodContainer.id);
            Assert.True(b.IsEmpty() && a.IsOverdone());
            NoErrors();
        }

        [Fact]
        public void FryerFriesOnTapServesItsPortionsToEmptyBowlsAndBurnsWhenLeft()
        {
            // Fryer level 1: two portions a batch.
            BMUserCareer.equipment[BMEquipmentParam.Fryer].SetCurrentLevel(1);
            List<Plate> bowls = null;
            Fryer fryer = null;
            // All four bowls go to FryerAt. The Ids checks below show the fryer filling them on
            // its own taps.
            Scene(() => { bowls = Plates(4); fryer = FryerAt(0, bowls.ToArray()); });
            int done = 0;
            // Counts prepare events, showing that a batch finishes between 1.5 s and 2.1 s after
            // the tap.
            fryer.GetOnPrepareEvent().AddListener(() => done++);
            float failed = Failed();

            Tap(fryer);
            Run(1.5f);
            Assert.Equal(0, done);
            Run(0.6f);
            Assert.Equal(1, done);
            Assert.True(fryer.smokeWhite.gameObject.activeSelf);
            // A tap on a finished batch puts its two portions in the first empty bowls. The next
            // batch, tapped again after 2.1 s, fills the other two.
            Tap(fryer);
            Assert.Equal(new[] { 10, 10, 0, 0 }, Ids(bowls));
            Tap(fryer);
            Run(2.1f);
            Tap(fryer);
            Assert.Equal(new[] { 10, 10, 10, 10 }, Ids(bowls));

            // No empty bowl: the done fries stay in the fryer and burn.
            Tap(fryer);
            // Burning takes a further 2.1 s after the batch is done, then shows dark smoke and
            // counts one failed dish.
            Run(2.1f);
            Tap(fryer);
            Run(2.1f);
            Assert.True(fryer.smokeDark.gameObject.activeSelf);
            Assert.Equal(failed + 1, Failed());
            // Pressing and holding the burnt fryer for three seconds leaves its ingredient Burnt;
            // Release ends the press.
            Press(fryer);
            Hold(fryer, 3);
            Assert.Equal(State.Burnt, fryer.foodContainer.GetIngredients()[0].state);
            Release(fryer);
            NoErrors();
        }

        [Fact]
        public void FryingPanFriesTheSausagePutOnItThroughTheMenuAndBurnsIt()
        {
            Creator fridge = null;
            FryingPan pan = null;
            Plate plate = null;
            Scene(() =>
            {
                fridge = Source<Creator>("SausageFridge", -3, Food(Type.Sausage));
                pan = Pan("SausagePan", 0, Type.Sausage, State.Normal);
                plate = Plate("Plate", 3);
            });
            int fried = 0;
            pan.GetOnPrepareEvent().AddListener(() => fried++);
            float failed = Failed();

            // The fridge's sausage lands on the pan as id 5. The pan will not give it to the plate
            // before frying, so the plate stays empty and the sausage stays put.
            Drag(fridge, pan);
            Assert.Equal(5, pan.foodContainer.id);
            Drag(pan, plate);
            Assert.Null(plate.foodContainer);
            // At 1.7 s the sausage is fried: id 6, one prepare event and white smoke. Another 2.1
            // s burns it: id 7, dark smoke and one failed dish.
            Run(1.7f);
            Assert.Equal(6, pan.foodContainer.id);
            Assert.Equal(1, fried);
            Assert.True(pan.smokeWhite.gameObject.activeSelf);
            Run(2.1f);
            Assert.Equal(7, pan.foodContainer.id);
            Assert.True(pan.smokeDark.gameObject.activeSelf);
            Assert.Equal(failed + 1, Failed());
            NoErrors();
        }

        [Fact]
        public void CornCakeCoatsCorndogsFromTheFridgeAndGivesThemToThePanToFry()
        {
            Creator fridge = null;
            CornCake dough = null;
            FryingPan pan = null;
            Scene(() =>
            {
                fridge = Source<Creator>("CorndogFridge", -3, Food(Type.Corndog));
                dough = Dough(0);
                pan = Pan("CorndogPan", 3, Type.Corndog, State.Cooked);
            });

            // An empty dough has nothing to give, so the pan stays empty.
            Drag(dough, pan);
            Assert.Null(pan.foodContainer);
            // After the second fridge drop the dough shows sprite 1. Handing the corndog to the
            // pan (id 13) switches it back to sprite 0, and two seconds of frying give id 14.
            Drag(fridge, dough);
            Drag(fridge, dough);
            Assert.Same(dough.conrdogSprite[1], dough.corndogRenderer.sprite);
            Drag(dough, pan);
            Assert.Equal(13, pan.foodContainer.id);
            Assert.Same(dough.conrdogSprite[0], dough.corndogRenderer.sprite);
            Run(2);
            Assert.Equal(14, pan.foodContainer.id);
            NoErrors();
        }

        [Fact]
        public void BreadWarmedSausageAndKetchupMakeAHotDogOnThePlate()
        {
            Bread bread = null;
            Creator fridge = null;
            FryingPan pan = null;
            Warmer warmer = null;
            SauceCreator ketchup = null;
            Plate plate = null;
            Scene(() =>
            {
                bread = Source<Bread>("Bread", -4, Food(Type.Bread));
                fridge = Source<Creator>("SausageFridge", -2, Food(Type.Sausage));
                pan = Pan("SausagePan", 0, Type.Sausage, State.Normal);
                warmer = Station<Warmer>("Warmer", 2);
                // The warmer's one required dish is a fried sausage, which is what the pan holds
                // after two seconds.
                warmer.requiredDishes = new List<BMFoodContainer> { Dish("Warm", warmer.transform, (Type.Sausage, State.Fried)) };
                warmer.glowEffect = New("Glow", warmer.transform);
                ketchup = Ketchup(4, 4);
                plate = Plate("Plate", 0);
            });

            // Bread on the plate gives id 3. The sausage then goes from fridge to pan, fries, and
            // moves on to the warmer.
            Drag(bread, plate);
            Assert.Equal(3, plate.foodContainer.id);
            Drag(fridge, pan);
            Run(2);
            // Dropping the fried sausage on the warmer empties the pan and turns the glow on.
            Drag(pan, warmer);
            Assert.Null(pan.foodContainer);
            Assert.True(warmer.glowEffect.activeSelf);
            // After ten seconds in the warmer the sausage is still id 6, the id the pan gives a
            // fried sausage, so warming neither changes nor burns it.
            Run(10);
            Assert.Equal(6, warmer.foodContainer.id);
            // The warmed sausage joins the bread on the plate as id 20 and the glow goes off.
            // Ketchup then makes id 22 and costs the sauce one unit, leaving 3.
            Drag(warmer, plate);
            Assert.Equal(20, plate.foodContainer.id);
            Assert.False(warmer.glowEffect.activeSelf);
            Drag(ketchup, plate);
            Assert.Equal(22, plate.foodContainer.id);
            Assert.Equal(3, ketchup.GetAmount());
            NoErrors();
        }

        [Fact]
        public void SauceRefillStoppedEarlyByATapKeepsItsAmountAndRecoversOnce()
        {
            SauceCreator ketchup = null;
            List<Plate> plates = null;
            // Two drops use up this sauce, leaving an amount of 0.
            Scene(() => { ketchup = Ketchup(0, 2); plates = Plates(3); });
            int recovered = 0;
            ketchup.GetOnRecoverEvent().AddListener(() => recovered++);

            Drag(ketchup, plates[0]);
            Drag(ketchup, plates[1]);
            Assert.Equal(0, ketchup.GetAmount());
            // The tap on the empty sauce starts its refill and shows the indicator. The tap two
            // seconds in does not end it: three seconds later the amount is between 1 and 1.5.
            Tap(ketchup);
            Assert.True(ketchup.indicator.activeSelf);
            Run(2);
            Tap(ketchup);
            Run(3);
            float kept = ketchup.GetAmount();
            Assert.InRange(kept, 1, 1.5f);
            // This tap ends the refill. The recover event fires once and the indicator hides, and
            // four more seconds change neither the amount nor the event count.
            Tap(ketchup);
            Assert.Equal(1, recovered);
            Assert.False(ketchup.indicator.activeSelf);
            Run(4);
            Assert.Equal(kept, ketchup.GetAmount());
            Assert.Equal(1, recovered);

            // The partly refilled sauce still serves (id 8). A refill left running for nine
            // seconds reaches 2 and fires the recover event a second time.
            Drag(ketchup, plates[2]);
            Assert.Equal(8, plates[2].foodContainer.id);
            Tap(ketchup);
            Run(9);
            Assert.Equal(2, ketchup.GetAmount());
            Assert.Equal(2, recovered);
            NoErrors();
        }

        [Fact]
        public void SaladChoppedByWipingRefillsTheBoardAndGivesSalad()
        {
            Salad salad = null;
            List<Plate> plates = null;
            // This board holds two servings: two drops succeed and the third is refused.
            Scene(() => { salad = SaladAt(0, 2); plates = Plates(3); });
            int recovered = 0;
            salad.GetOnRecoverEvent().AddListener(() => recovered++);

            Drag(salad, plates[0]);
            Drag(salad, plates[1]);
            // Refused when empty; the move across the board chops a little.
            Drag(salad, plates[2]);
            Assert.Null(plates[2].foodContainer);
            Assert.InRange(salad.GetAmount(), 0.1f, 0.9f);
            // Fifteen wipe strokes finish the chopping: one recover event, the amount back at 2
            // and the knife hint hidden. The next drop serves salad as id 16.
            Wipe(salad, 15);
            Assert.Equal(1, recovered);
            Assert.Equal(2, salad.GetAmount());
            Assert.False(salad.knifeIndicator.activeSelf);
            Drag(salad, plates[2]);
            Assert.Equal(16, plates[2].foodContainer.id);
            NoErrors();
        }

        [Fact]
        public void DessertStirredUntilReadyGivesDessertAndOvercooksWhenLeft()
        {
            Dessert dessert = null;
            List<Plate> plates = null;
            Scene(() => { dessert = DessertAt(0); plates = Plates(2); });
            int ready = 0;
            dessert.GetOnPrepareEvent().AddListener(() => ready++);

            // The move onto the plate stirs a little too.
            Drag(dessert, plates[0]);
            Assert.Null(plates[0].foodContainer);
            // Twenty-five stir strokes are not enough. Fifteen more make the dessert ready, firing
            // the prepare event once with the fill between 0.5 and 0.55.
            Stir(dessert, 25);
            Assert.Equal(0, ready);
            Stir(dessert, 15);
            Assert.Equal(1, ready);
            Assert.InRange(dessert.FillAmount, 0.5f, 0.55f);
            // Serving the ready dessert gives id 17 and resets the fill to 0.
            Drag(dessert, plates[0]);
            Assert.Equal(17, plates[0].foodContainer.id);
            Assert.Equal(0, dessert.FillAmount);

            // Stirred ready again and then left for 21 s, the fill climbs to 1, and the dessert
            // then served is id 18.
            Stir(dessert, 40);
            Run(21);
            Assert.Equal(1, dessert.FillAmount);
            Drag(dessert, plates[1]);
            Assert.Equal(18, plates[1].foodContainer.id);
            NoErrors();
        }

        /// <summary>
        /// Adds a tutorial component named after its type and sets that type, which Current()
        /// reports.
        /// </summary>
        static T Tutor<T>(Tutorial.Type type) where T : Tutorial
        {
            T tutorial = Add<T>(type.ToString());
            tutorial.type = type;
            return tutorial;
        }

        /// <summary>
        /// An info tutorial also gets a Window child as its mainObject, which the tests check is
        /// shown.
        /// </summary>
        static TutorialInfo Info(Tutorial.Type type)
        {
            TutorialInfo info = Tutor<TutorialInfo>(type);
            info.mainObject = New("Window", info.transform);
            return info;
        }

        /// <summary>
        /// Waits up to ten seconds for the customer at that place to be waiting, then returns it.
        /// After a timeout it returns whatever is there, which may be null.
        /// </summary>
        static BMCustomer Waiting(int place)
        {
            BMCustomer[] list = GameplayScenes.Customers.GetCustomerList();
            Until(() => list[place] != null && list[place].IsWaiting(), 10);
            return list[place];
        }

        [Fact]
        public void FirstLevelTutorialsChainFromWelcomeThroughJuiceMoneyPlateAndSausageToGratulations()
        {
            TutorialWelcome welcome = null;
            TutorialInfo gratulations = null;
            JuiceDispenser dispenser = null;
            Creator plates = null, fridge = null;
            FryingPan pan = null;
            Plate plate = null;
            // Level 1 with its stations and a five-step tutorial chain. Where a tutorial has
            // several hint fields, they share one Hint object.
            GameplayScenes.Load(1, () =>
            {
                dispenser = Dispenser(-3);
                plate = Plate("Plate", 3);
                plates = Source<Creator>("Plates", -6, Food(Type.Plate));
                // Tapping the plates source sends a plate to this table plate.
                plates.onClickDestination = new Container[] { plate };
                fridge = Source<Creator>("SausageFridge", -3, Food(Type.Sausage));
                pan = Pan("SausagePan", 0, Type.Sausage, State.Normal);
                welcome = Tutor<TutorialWelcome>(Tutorial.Type.Welcome);
                welcome.mainObject = New("Window", welcome.transform);
                TutorialJuice juice = Tutor<TutorialJuice>(Tutorial.Type.Juice);
                juice.juiceDispenser = new[] { dispenser };
                juice.tutorialClickJuiceDispenser = juice.tutorialStopJuiceDispenser = juice.tutorialPutJuiceToCustomer = New("Hint", juice.transform);
                TutorialTakeMoney money = Tutor<TutorialTakeMoney>(Tutorial.Type.TakeMoney);
                money.tutorialTakeMoney = New("Hint", money.transform);
                money.money = GameplayScenes.Customers.moneyContainers;
                TutorialPlate platesTutorial = Tutor<TutorialPlate>(Tutorial.Type.Plate);
                platesTutorial.tutorialPlate = New("Hint", platesTutorial.transform);
                platesTutorial.platesCreator = plates;
                TutorialSausage sausage = Tutor<TutorialSausage>(Tutorial.Type.Sausage);
                sausage.tutorialToPan = sausage.tutorialToPlate = sausage.tutorialToClient = New("Hint", sausage.transform);
                sausage.sausageFridge = fridge;
                sausage.fryingPan = new[] { pan };
                sausage.plates = new[] { plate };
                gratulations = Info(Tutorial.Type.Gratulations);
            });

            // The welcome window opens with gameplay paused. Continue moves on to the juice step
            // and unpauses.
            Assert.Equal(Tutorial.Type.Welcome, Current());
            Assert.True(welcome.mainObject.activeSelf && BMGameplayManager.pause);
            welcome.ContinueButton();
            Assert.Equal(Tutorial.Type.Juice, Current());
            Assert.False(BMGameplayManager.pause);
            // Five seconds finish slot 0. The next tap and the drop on the customer at place 2
            // serve the juice, which moves the chain on to taking money.
            Tap(dispenser);
            Run(5);
            Assert.True(dispenser.slots[0].IsDone());
            Tap(dispenser);
            Drag(dispenser, Waiting(2).customerContainer);

            Assert.Equal(Tutorial.Type.TakeMoney, Current());
            // The money tapped is at place 2, where the juice was served. Tapping the plates
            // source then puts a plate (id 4) on the table and starts the sausage step.
            Tap(GameplayScenes.Customers.moneyContainers[2]);
            Assert.Equal(Tutorial.Type.Plate, Current());
            Tap(plates);
            Assert.Equal(4, plate.foodContainer.id);
            Assert.Equal(Tutorial.Type.Sausage, Current());
            // Six seconds leave the sausage at id 6, though in the pan test it had burned by 3.8
            // s. On the plate it makes id 21, and serving that opens the Gratulations window.
            Drag(fridge, pan);
            Run(6);
            Assert.Equal(6, pan.foodContainer.id);
            Drag(pan, plate);
            Assert.Equal(21, plate.foodContainer.id);
            Drag(plate, Waiting(2).customerContainer);
            Assert.Equal(Tutorial.Type.Gratulations, Current());
            Assert.True(gratulations.mainObject.activeSelf);
            // Closing the window leaves no tutorial running and marks the welcome as shown.
            gratulations.CloseButton();
            Assert.Null(Current());
            Assert.False(Tutorial.availableWelcome);
            NoErrors();
        }

        [Fact]
        public void DirtCustomerTimeAndLevelTimeTutorialsStartFromPlayAndEndOnTheirAction()
        {
            // All decorations bought: customers wait long enough for the level's last 25 s.
            foreach (BMDecorationParam decoration in BMUserCareer.decorationUpgrade)
                for (int i = 0; i < decoration.Count(); i++)
                    decoration.Unlock(i);
            // Dirt left from earlier levels: it shows after a second of play (0.003 a second past 0.5).
            BMUserCareer.AddDirt(0.4955f);
            TutorialInfo customerTime = null, levelTime = null;
            TutorialDirt dirt = null;
            BMTutorialInfo captions = null;
            // Level 2 with only the dirt and the two info tutorials, plus a caption holder for
            // checking translated texts.
            GameplayScenes.Load(2, () =>
            {
                dirt = Tutor<TutorialDirt>(Tutorial.Type.Dirt);
                dirt.tutorialDirt = New("Hint", dirt.transform);
                dirt.cleaningCloth = GameplayScenes.Cloth;
                customerTime = Info(Tutorial.Type.CustomerTime);
                levelTime = Info(Tutorial.Type.LevelTime);
                captions = Add<BMTutorialInfo>("Captions");
                // Gives each public field of BMTutorialInfo Text children. A Text field gets one
                // Text; any other field gets an array of one. The assertions below read them
                // filled.
                foreach (FieldInfo field in typeof(BMTutorialInfo).GetFields())
                    field.SetValue(captions, field.FieldType == typeof(Text) ? Add<Text>(field.Name, captions.transform) : new[] { Add<Text>(field.Name, captions.transform) });
            });
            // The welcome caption ends in exactly one newline, whatever the translated text ends
            // with.
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_1").TrimEnd('\n') + "\n", captions.welcomeText.text);
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_13"), captions.juicePour.text);
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_CONTINUE"), captions.continueTexts[0].text);

            // Nothing shows at load; one second of play brings the dirt tutorial and its hint.
            Assert.Null(Current());
            Run(1);
            Assert.Equal(Tutorial.Type.Dirt, Current());
            Assert.True(dirt.tutorialDirt.activeSelf);
            // Twenty wipe strokes with the cloth end the dirt tutorial and mark it shown.
            Wipe(GameplayScenes.Cloth, 20, true);
            Assert.Null(Current());
            Assert.False(Tutorial.availableDirt || dirt.tutorialDirt.activeSelf);

            // The customer-time window appears within 100 s of play. Closing it marks it shown,
            // and level time follows with 24 to 25 s of the level left.
            Until(() => Current() != null, 100);
            Assert.Equal(Tutorial.Type.CustomerTime, Current());
            Assert.True(customerTime.mainObject.activeSelf);
            customerTime.CloseButton();
            Assert.False(Tutorial.availableCustomerTime || customerTime.mainObject.activeSelf);
            Until(() => Current() != null, 100);
            Assert.Equal(Tutorial.Type.LevelTime, Current());
            Assert.True(levelTime.mainObject.activeSelf);
            Assert.InRange(BMGameplayManager.GetLevelMaxTime() - BMGameplayManager.GetLevelTime(), 24, 25);
            NoErrors();
        }

        [Fact]
        public void StationTutorialsShowOnceEachAndEndOnTheirStationsAction()
        {
            foreach (int e in new[] { BMEquipmentParam.Warmer, BMEquipmentParam.Fryer, BMEquipmentParam.Dessert, BMEquipmentParam.CorndogFridge })
                BMUserCareer.equipment[e].SetCurrentLevel(0);
            TutorialWarmer warmer = null;
            TutorialTrash trash = null;
            TutorialSauce sauceTutorial = null;
            Fryer fryer = null;
            SauceCreator ketchup = null;
            Salad salad = null;
            Dessert dessert = null;
            Creator fridge = null;
            CornCake dough = null;
            FryingPan pan = null;
            List<Plate> plates = null;
            // Builds a fresh Gameplay scene with every station and the seven station tutorials.
            // Each call reassigns the captured locals, so they point into the latest kitchen.
            System.Action kitchen = () => Scene(() =>
            {
                plates = Plates(4);
                // The fryer gets only plates[0], so its second batch has no free bowl.
                fryer = FryerAt(-4, plates[0]);
                // The sauce and the salad each hold one serving, so the first drop empties each
                // one and opens its tutorial.
                ketchup = Ketchup(-2, 1);
                salad = SaladAt(0, 1);
                dessert = DessertAt(2);
                fridge = Source<Creator>("CorndogFridge", 4, Food(Type.Corndog));
                dough = Dough(6);
                pan = Pan("CorndogPan", 0, Type.Corndog, State.Cooked);
                warmer = Tutor<TutorialWarmer>(Tutorial.Type.Warmer);
                warmer.tutorialWarmer = New("Hint", warmer.transform);
                TutorialFryer fryerTutorial = Tutor<TutorialFryer>(Tutorial.Type.Fryer);
                fryerTutorial.tutorialStart = fryerTutorial.tutorialStop = New("Hint", fryerTutorial.transform);
                fryerTutorial.fryers = new[] { fryer };
                TutorialDessert dessertTutorial = Tutor<TutorialDessert>(Tutorial.Type.Dessert);
                dessertTutorial.tutorialDessert = New("Hint", dessertTutorial.transform);
                dessertTutorial.dessert = new[] { dessert };
                TutorialCorndog corndog = Tutor<TutorialCorndog>(Tutorial.Type.Corndog);
                corndog.tutorialToDough = corndog.tutorialToPan = New("Hint", corndog.transform);
                corndog.corndogFridge = fridge;
                corndog.dough = new[] { dough };
                corndog.pans = new[] { pan };
                trash = Tutor<TutorialTrash>(Tutorial.Type.Trash);
                trash.tutorialTrash = New("Hint", trash.transform);
                trash.description = Add<Text>("Text", trash.transform);
                sauceTutorial = Tutor<TutorialSauce>(Tutorial.Type.Sauce);
                sauceTutorial.tutorialSouce = New("Hint", sauceTutorial.transform);
                sauceTutorial.hand = New("Hand").transform;
                sauceTutorial.sauce = new[] { ketchup };
                TutorialSalad saladTutorial = Tutor<TutorialSalad>(Tutorial.Type.Salad);
                saladTutorial.tutorialSalad = New("Hint", saladTutorial.transform);
                saladTutorial.salad = new[] { salad };
            });
            // A press and release at the screen point zero, one frame apart.
            System.Action touch = () => { EngineHost.SetMouse(Vector3.zero, true); Frames(1); EngineHost.SetMouse(Vector3.zero, false); };

            // Each kitchen opening queues the first tutorial still to show.
            kitchen();
            Assert.Equal(Tutorial.Type.Warmer, Current());
            // A touch at 1.4 s leaves the warmer hint showing; another touch 0.2 s later closes
            // the tutorial.
            Run(1.4f);
            touch();
            Assert.True(warmer.tutorialWarmer.activeSelf);
            Run(0.2f);
            touch();
            Assert.Null(Current());
            Assert.False(Tutorial.availableWarmer || warmer.tutorialWarmer.activeSelf);

            // With the warmer tutorial shown, the second kitchen opens on the fryer. That tutorial
            // ends when the batch is served into plates[0] as id 10.
            kitchen();
            Assert.Equal(Tutorial.Type.Fryer, Current());
            Tap(fryer);
            Run(5);
            Tap(fryer);
            Assert.Null(Current());
            Assert.Equal(10, plates[0].foodContainer.id);
            Assert.False(Tutorial.availableFryer);

            // The next batch, with its only bowl full, brings the trash tutorial within 4.1 s, and
            // a touch three seconds later closes it.
            Tap(fryer);
            Run(4.1f);
            Assert.Equal(Tutorial.Type.Trash, Current());
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_24"), trash.description.text);
            Run(3);
            touch();
            Assert.Null(Current());

            // Emptying the sauce opens its tutorial with the hand on the sauce, and the tap that
            // starts the refill ends it. The salad likewise opens on emptying and ends with
            // wiping.
            Drag(ketchup, plates[1]);
            Assert.Equal(Tutorial.Type.Sauce, Current());
            Assert.Equal(ketchup.transform.position, sauceTutorial.hand.position);
            Tap(ketchup);
            Assert.Null(Current());
            Drag(salad, plates[2]);
            Assert.Equal(Tutorial.Type.Salad, Current());
            Wipe(salad, 15);
            Assert.Null(Current());
            Assert.False(Tutorial.availableSauce || Tutorial.availableSalad);

            // The third kitchen opens on the dessert tutorial, which leaves the dessert running
            // and ends once it is stirred ready.
            kitchen();
            Assert.Equal(Tutorial.Type.Dessert, Current());
            Assert.False(dessert.IsPaused());
            Stir(dessert, 40);
            Assert.Null(Current());

            // The fourth kitchen opens on the corndog tutorial. It lasts through frying and ends
            // only when the corndog (id 14) leaves the pan for a plate.
            kitchen();
            Assert.Equal(Tutorial.Type.Corndog, Current());
            Drag(fridge, dough);
            Drag(dough, pan);
            Run(2.1f);
            Assert.Equal(Tutorial.Type.Corndog, Current());
            Drag(pan, plates[3]);
            Assert.Equal(14, plates[3].foodContainer.id);
            Assert.Null(Current());
            Assert.False(Tutorial.availableDessert || Tutorial.availableCorndog);
            NoErrors();
        }
    }
}
