using System.Collections.Generic;
using GalleNo.FoodTruck;
using UnityEngine;
using static FoodTruckHost.Scenes;
using Type = GalleNo.FoodTruck.BMIngredient.Type;
using State = GalleNo.FoodTruck.BMIngredient.State;
using Container = GalleNo.TimeManagers.Container;

namespace FoodTruck.Tests
{
    /// <summary>
    /// Kitchen stations as the Gameplay scene holds them (camera, stations with colliders, food
    /// prefabs, dish objects), and the mouse as Unity delivers it: enter and exit as the pointer
    /// moves, down, a drag message each frame while held, and up on the pressed object.
    /// </summary>
    public abstract class StationsTest : GameTest
    {
        Component hovered;

        protected StationsTest()
        {
            // Statics a previous level may have left set.
            BMGameplayManager.pause = false;
            BMGameplayManager.endLevel = false;
        }

        protected static void Camera()
        {
            Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
        }

        /// <summary>A station object with its collider at (x, y).</summary>
        protected static T Station<T>(string name, float x, float y = 0, Transform parent = null) where T : Component
        {
            GameObject go = New(name, parent);
            go.transform.position = new Vector3(x, y, 0);
            go.AddComponent<BoxCollider2D>();
            return go.AddComponent<T>();
        }

        protected static Plate Plate(string name, float x, float y = 2)
        {
            Plate plate = Station<Plate>(name, x, y);
            plate.requiredDishes = new List<BMFoodContainer>();
            return plate;
        }

        protected static List<Plate> Plates(int count, float y = 2)
        {
            List<Plate> plates = new List<Plate>();
            for (int i = 0; i < count; i++)
                plates.Add(Plate("Plate" + i, i * 2 - 3, y));
            return plates;
        }

        /// <summary>A food object with one child per ingredient, in the scene (or under parent).</summary>
        protected static T Dish<T>(string name, Transform parent, params (Type, State)[] ingredients) where T : BMFoodContainer
        {
            GameObject go = New(name, parent);
            go.AddComponent<SpriteRenderer>();
            foreach ((Type type, State state) in ingredients)
            {
                BMIngredient ingredient = Add<BMIngredient>(type.ToString(), go.transform);
                ingredient.type = type;
                ingredient.state = state;
                ingredient.gameObject.AddComponent<SpriteRenderer>();
            }
            return go.AddComponent<T>();
        }

        protected static BMFoodContainer Dish(string name, Transform parent, params (Type, State)[] ingredients)
        {
            return Dish<BMFoodContainer>(name, parent, ingredients);
        }

        /// <summary>The same food as a prefab a scene field references.</summary>
        protected static T Food<T>(string name, params (Type, State)[] ingredients) where T : BMFoodContainer
        {
            EngineHost.RegisterPrefab("Stations/" + name, () => Dish<T>(name, null, ingredients).gameObject);
            return Resources.Load<GameObject>("Stations/" + name).GetComponent<T>();
        }

        protected static BMFoodContainer Food(Type type, State state = State.Normal)
        {
            return Food<BMFoodContainer>(type.ToString() + state, (type, state));
        }

        /// <summary>A food source the player drags from (fridge, bread, sauce...).</summary>
        protected static T Source<T>(string name, float x, BMFoodContainer food, float y = -2) where T : Creator
        {
            T source = Station<T>(name, x, y);
            source.food = food;
            source.onClickDestination = new Container[0];
            return source;
        }

        /// <summary>A juice dispenser with two slots (at x - 1 and x) filling in 2 s and overflowing 2 s later.</summary>
        protected static JuiceDispenser Dispenser(float x)
        {
            JuiceDispenser dispenser = Station<JuiceDispenser>("JuiceDispenser", x);
            dispenser.prepareTime = dispenser.overdoneTime = 2;
            dispenser.juiceFill = Food<Juice>("JuiceFill", (Type.Juice, State.Normal));
            dispenser.juiceDone = Food(Type.Juice, State.Done);
            dispenser.juiceOverdone = Food(Type.Juice, State.Overdone);
            dispenser.slots = new[] { Station<JuiceDispenserSlot>("SlotA", x - 1, 0, dispenser.transform), Station<JuiceDispenserSlot>("SlotB", x, 0, dispenser.transform) };
            foreach (JuiceDispenserSlot slot in dispenser.slots)
                slot.anim = slot.gameObject.AddComponent<Animator>();
            return dispenser;
        }

        /// <summary>A fryer with its fries in the basket, frying in 2 s and burning 2 s later.</summary>
        protected static Fryer FryerAt(float x, params Container[] destinations)
        {
            Fryer fryer = Station<Fryer>("Fryer", x, -2);
            fryer.fryingTime = fryer.burningTime = 2;
            fryer.food = Dish("Fries", fryer.transform, (Type.Fries, State.Fried));
            fryer.burntFood = Food(Type.Fries, State.Burnt);
            fryer.anim = fryer.gameObject.AddComponent<Animator>();
            fryer.smokeWhite = Add<ParticleSystem>("SmokeWhite", fryer.transform);
            fryer.smokeDark = Add<ParticleSystem>("SmokeDark", fryer.transform);
            fryer.onClickDestination = destinations;
            return fryer;
        }

        /// <summary>A pan taking raw sausages or corndogs, frying in 2 s and burning 2 s later.</summary>
        protected static FryingPan Pan(string name, float x, Type type, State raw)
        {
            FryingPan pan = Station<FryingPan>(name, x);
            pan.containerName = name;
            pan.fryingTime = pan.burningTime = 2;
            pan.smokeWhite = Add<ParticleSystem>("SmokeWhite", pan.transform);
            pan.smokeDark = Add<ParticleSystem>("SmokeDark", pan.transform);
            pan.requiredDishes = new List<BMFoodContainer> { Dish("Raw", pan.transform, (type, raw)) };
            return pan;
        }

        protected static CornCake Dough(float x)
        {
            CornCake dough = Source<CornCake>("CornCake", x, Food(Type.Corndog, State.Cooked));
            dough.requiredDishes = Dish("RawCorndog", dough.transform, (Type.Corndog, State.Normal));
            dough.corndogRenderer = Add<SpriteRenderer>("Corndogs", dough.transform);
            dough.conrdogSprite = new Sprite[3];
            for (int i = 0; i < 3; i++)
                dough.conrdogSprite[i] = Sprite.Create(null, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            return dough;
        }

        protected static SauceCreator Ketchup(float x, int amount)
        {
            SauceCreator ketchup = Source<SauceCreator>("Ketchup", x, Food(Type.Ketchup));
            ketchup.maxAmount = amount;
            ketchup.anim = Add<Animator>("Fill", ketchup.transform);
            ketchup.indicator = New("Indicator", ketchup.transform);
            return ketchup;
        }

        protected static Salad SaladAt(float x, int amount)
        {
            Salad salad = Source<Salad>("Salad", x, Food(Type.Salad));
            salad.maxAmount = amount;
            salad.knifeIndicator = New("Knife", salad.transform);
            salad.knifeIndicatorAnim = salad.knifeIndicator.AddComponent<Animator>();
            return salad;
        }

        protected static Dessert DessertAt(float x)
        {
            Dessert dessert = Source<Dessert>("Dessert", x, Food(Type.Dessert, State.Done));
            dessert.overdone = Food(Type.Dessert, State.Overdone);
            dessert.anim = dessert.gameObject.AddComponent<Animator>();
            dessert.dessert = New("Cream", dessert.transform);
            dessert.spoon = New("Spoon", dessert.transform);
            dessert.spoonIndicator = New("SpoonIndicator", dessert.transform);
            dessert.spoonIndicatorAnim = dessert.spoonIndicator.AddComponent<Animator>();
            return dessert;
        }

        /// <summary>The pointer moves over target (screen offset in pixels), with the left button held or not.</summary>
        protected void Point(Component target, bool held, Vector2 offset = default)
        {
            Vector3 screen = UnityEngine.Camera.main.WorldToScreenPoint(target.transform.position);
            EngineHost.SetMouse(new Vector3(screen.x + offset.x, screen.y + offset.y, 0), held);
            if (hovered == target) return;
            if (hovered != null) Send(hovered, "OnMouseExit");
            hovered = target;
            Send(target, "OnMouseEnter");
        }

        protected void Press(Component target)
        {
            Point(target, true);
            Send(target, "OnMouseDown");
        }

        /// <summary>Frames with the button held, one drag message each.</summary>
        protected void Hold(Component target, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frames(1);
                Send(target, "OnMouseDrag");
            }
        }

        protected void Release(Component target)
        {
            EngineHost.SetMouse(Input.mousePosition, false);
            Send(target, "OnMouseUp");
            Frames(1);
        }

        protected void Tap(Component target)
        {
            Press(target);
            Hold(target, 1);
            Release(target);
        }

        /// <summary>Press on source, hold 0.3 s, move onto target and let go there.</summary>
        protected void Drag(Component source, Component target)
        {
            Press(source);
            Hold(source, 15);
            Point(target, true);
            Send(source, "OnMouseDrag");
            Release(source);
        }

        /// <summary>Drags up and down (or sideways) over target, 100 px a frame.</summary>
        protected void Wipe(Component target, int frames, bool sideways = false)
        {
            Press(target);
            for (int i = 0; i < frames; i++)
            {
                float d = i % 2 == 0 ? 50 : -50;
                Point(target, true, sideways ? new Vector2(d, 0) : new Vector2(0, d));
                Hold(target, 1);
            }
            Release(target);
        }

        /// <summary>Circles 40 px around the press point, 30 degrees a frame.</summary>
        protected void Stir(Component target, int frames)
        {
            Press(target);
            for (int i = 0; i < frames; i++)
            {
                float angle = i * System.MathF.PI / 6;
                Point(target, true, new Vector2(40 * System.MathF.Cos(angle), 40 * System.MathF.Sin(angle)));
                Hold(target, 1);
            }
            Release(target);
        }
    }
}
