using System;
using System.Reflection;
using GalleNo.FoodTruck;
using GalleNo.TimeManagers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static FoodTruckHost.Scenes;

namespace FoodTruck.Tests
{
    /// <summary>
    /// The Gameplay scene and the overlays it opens (Goal, Pause, YesNo, Score, Congratulations),
    /// built in plain code as their scene files hold them; the last built parts are kept. Art is blank.
    /// </summary>
    public static class GameplayScenes
    {
        public const string CustomersPath = "Customers";
        public static BMGameplayManager Manager;
        public static BMCustomerManager Customers;
        public static CleaningCloth Cloth;
        public static BMHudScreen Hud;
        public static BackgroundEffect Background;
        public static BMGoalScreen Goal;
        public static BMPauseScreen PauseScreen;
        public static BMYesNoScreen YesNo;
        public static BMScoreScreen Score;
        public static BMCongratulationsScreen Congratulations;

        /// <summary>Sets the current level (1-based) and loads Gameplay (core plus extra), unpaused as the closed goal screen leaves it; Start has run.</summary>
        public static void Load(int level, Action extra = null)
        {
            BMUserCareer.currentLevel = level;
            BMGameplayManager.pause = false;
            EventSystem.Init();
            RegisterPrefabs();
            EngineHost.RegisterScene(BMScenesList.Gameplay, () => { BuildCore(); if (extra != null) extra(); });
            EngineHost.RegisterScene(BMScenesList.Goal, () => Goal = Screen<BMGoalScreen>("Goal"));
            EngineHost.RegisterScene(BMScenesList.Pause, () => PauseScreen = Screen<BMPauseScreen>("Pause"));
            EngineHost.RegisterScene(BMScenesList.YesNo, () => YesNo = Screen<BMYesNoScreen>("YesNo"));
            EngineHost.RegisterScene(BMScenesList.Score, () => Score = Screen<BMScoreScreen>("Score"));
            EngineHost.RegisterScene(BMScenesList.Congratulations, () => Congratulations = Screen<BMCongratulationsScreen>("Congratulations"));
            SceneManager.LoadScene(BMScenesList.Gameplay);
            EngineHost.Step(0.02f);
        }

        /// <summary>Registers the prefabs gameplay loads by path or holds in fields: four customers under "Customers/", order bubble, cash, towel, MoneyChangeEffect.</summary>
        public static void RegisterPrefabs()
        {
            for (int i = 0; i < 4; i++)
            {
                int n = i;
                EngineHost.RegisterPrefab(CustomersPath + "/Customer" + n, () => CustomerPrefab(n));
            }
            EngineHost.RegisterPrefab("MoneyChangeEffect", () =>
            {
                MoneyChangeEffect effect = Add<MoneyChangeEffect>("MoneyChangeEffect");
                effect.changeTxt = Add<Text>("Text", effect.transform);
                effect.gainColor = Color.green;
                effect.loseColor = Color.red;
                return effect.gameObject;
            });
            EngineHost.RegisterPrefab("Gameplay/OrderBackground", () =>
            {
                BMOrderList list = Add<BMOrderList>("OrderBackground");
                list.orderBakground = list.gameObject.AddComponent<SpriteRenderer>();
                return list.gameObject;
            });
            EngineHost.RegisterPrefab("Gameplay/Cash", () => New("Cash"));
            EngineHost.RegisterPrefab("Gameplay/CashTip", () => New("CashTip"));
            EngineHost.RegisterPrefab("Gameplay/Towel", () =>
            {
                GameObject towel = New("Towel");
                New("Cloth", towel.transform);
                New("Shadow", towel.transform);
                return towel;
            });
        }

        /// <summary>A prefab registered under that path.</summary>
        public static GameObject Prefab(string path) => Resources.Load<GameObject>(path);

        static GameObject CustomerPrefab(int n)
        {
            GameObject go = New("Customer" + n);
            go.AddComponent<BoxCollider2D>();
            BMCustomer customer = go.AddComponent<BMCustomer>();
            go.AddComponent<CustomerPlate>();
            customer.moveSpeed = 10f;
            customer.bodyHeight = 1f;
            customer.customerType = 1 + n % 2;
            customer.bodySprite = SpriteChild("Body" + n, go.transform);
            customer.headSprite = SpriteChild("Head" + n, go.transform);
            customer.faceSprite = SpriteChild("Face", go.transform);
            customer.eyes = SpriteChild("Eyes", go.transform).gameObject;
            customer.eyes.AddComponent<Animator>();
            customer.eyesClsed = SpriteChild("EyesClosed", go.transform).gameObject;
            customer.eyesClsed.AddComponent<Animator>();
            customer.faces = new[] { Blank("Happy"), Blank("Calm"), Blank("Impatient"), Blank("Angry") };
            customer.animationsName = new[] { "Idle", "LookAround" };
            return go;
        }

        /// <summary>A blank sprite of that name.</summary>
        public static Sprite Blank(string name)
        {
            Sprite sprite = UnityEngine.Sprite.Create(null, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        static SpriteRenderer SpriteChild(string name, Transform parent)
        {
            SpriteRenderer renderer = Add<SpriteRenderer>(name, parent);
            renderer.sprite = Blank(name);
            return renderer;
        }

        static AudioSource[] Voices(string name) => new[] { Add<AudioSource>(name) };

        /// <summary>Builds the scene's core (call inside a scene builder): camera, customer manager with four places and money containers, gameplay manager with fireworks, cleaning cloth.</summary>
        public static void BuildCore()
        {
            Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
            BMCustomerManager customers = Customers = Add<BMCustomerManager>("CustomerManager");
            customers.customersPath = CustomersPath;
            customers.moneyContainers = new MoneyContainer[4];
            customers.waitPosition = new Vector2[4];
            for (int i = 0; i < 4; i++)
            {
                customers.waitPosition[i] = new Vector2(-4.5f + 3 * i, -1);
                customers.moneyContainers[i] = Add<MoneyContainer>("Money" + i);
                customers.moneyContainers[i].gameObject.AddComponent<BoxCollider2D>();
                customers.moneyContainers[i].transform.position = new Vector3(-4.5f + 3 * i, -3, 0);
            }
            customers.startPosition = new[] { new Vector2(-14, -1) };
            customers.endPosition = new[] { new Vector2(14, -1) };
            customers.moneyPrefab = new[] { Prefab("Gameplay/Cash"), Prefab("Gameplay/CashTip") };
            customers.orderBackground = Prefab("Gameplay/OrderBackground");
            customers.gameplayCanvas = New("GameplayCanvas");
            customers.maleVoiceAngry = Voices("MaleAngry");
            customers.maleVoiceHappy = Voices("MaleHappy");
            customers.femaleVoiceAngry = Voices("FemaleAngry");
            customers.femaleVoiceHappy = Voices("FemaleHappy");

            Manager = Add<BMGameplayManager>("GameplayManager");
            Manager.customerManager = customers;
            Manager.fireworks = New("Fireworks");
            for (int i = 0; i < 3; i++)
                New("Firework" + i, Manager.fireworks.transform);

            CleaningCloth cloth = Cloth = Add<CleaningCloth>("CleaningCloth");
            cloth.gameObject.AddComponent<BoxCollider2D>();
            cloth.transform.position = new Vector3(6, -3, 0);
            cloth.towelRenderer = Add<SpriteRenderer>("Towel", cloth.transform);
            cloth.towelPrefab = Prefab("Gameplay/Towel");
            cloth.anim = new[] { Add<Animator>("Dirt") };
        }

        /// <summary>Adds the HUD (call inside a scene builder after BuildCore), with its BackgroundEffect.</summary>
        public static void BuildHud()
        {
            Hud = Screen<BMHudScreen>("Hud");
            Hud.CustomerManager = Customers;
            Hud.backgroundEffect = Background = Add<BackgroundEffect>("BackgroundEffect");
            Background.gameObject.SetActive(false);
        }

        /// <summary>Adds a screen whose public Text, Image, AudioSource, Animator, RectTransform and GameObject fields (arrays: three) are wired to children of their type.</summary>
        public static T Screen<T>(string name) where T : Component
        {
            T screen = Add<T>(name);
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                System.Type type = field.FieldType;
                if (type == typeof(GameObject[]))
                    field.SetValue(screen, new[] { Child(field.Name + 0, screen), Child(field.Name + 1, screen), Child(field.Name + 2, screen) });
                else if (type == typeof(GameObject))
                    field.SetValue(screen, Child(field.Name, screen));
                else if (type == typeof(Text) || type == typeof(Image) || type == typeof(AudioSource) || type == typeof(Animator) || type == typeof(RectTransform))
                    field.SetValue(screen, New(field.Name, screen.transform).AddComponent(type));
            }
            return screen;
        }

        static GameObject Child(string name, Component parent) => Add<RectTransform>(name, parent.transform).gameObject;

        /// <summary>A food prefab (registered as "Food/TypeState"): a BMFoodContainer with one ingredient child.</summary>
        public static BMFoodContainer Food(BMIngredient.Type type, BMIngredient.State state = BMIngredient.State.Normal)
        {
            string path = "Food/" + type + state;
            EngineHost.RegisterPrefab(path, () =>
            {
                BMFoodContainer food = Add<BMFoodContainer>(type.ToString());
                BMIngredient ingredient = Add<BMIngredient>("Ingredient", food.transform);
                ingredient.type = type;
                ingredient.state = state;
                ingredient.gameObject.AddComponent<SpriteRenderer>();
                return food.gameObject;
            });
            return Prefab(path).GetComponent<BMFoodContainer>();
        }

        /// <summary>A dragged food source (Creator, Bread...) of that ingredient at x, y.</summary>
        public static T Creator<T>(BMIngredient.Type type, float x, float y) where T : Creator
        {
            T creator = Touchable<T>(type + "Creator", x, y);
            creator.food = Food(type);
            creator.onClickDestination = new Container[0];
            return creator;
        }

        /// <summary>A table plate (BasicPlate) at x, y.</summary>
        public static BasicPlate Plate(float x, float y) => Touchable<BasicPlate>("Plate", x, y);

        /// <summary>A sausage frying pan that fries in one second and burns five seconds later, at x, y.</summary>
        public static FryingPan Pan(float x, float y)
        {
            FryingPan pan = Touchable<FryingPan>("SausagePan", x, y);
            pan.containerName = "SausagePan";
            pan.requiredDishes = new System.Collections.Generic.List<BMFoodContainer>();
            pan.fryingTime = 1f;
            return pan;
        }

        /// <summary>An object with a BoxCollider2D and the component T at x, y.</summary>
        public static T Touchable<T>(string name, float x, float y) where T : Component
        {
            GameObject go = New(name);
            go.transform.position = new Vector3(x, y, 0);
            go.AddComponent<BoxCollider2D>();
            return go.AddComponent<T>();
        }

        /// <summary>Points the mouse at a world position.</summary>
        public static void Point(Vector3 world, bool held)
        {
            EngineHost.SetMouse(Camera.main.WorldToScreenPoint(world), held);
        }

        /// <summary>Drags source onto target in Unity's message order (down, drag, enter, up, exit); whileOver runs while over the target.</summary>
        public static void Drop(Component source, Component target, Action whileOver = null)
        {
            Point(source.transform.position, true);
            EngineHost.SendMessage(source.gameObject, "OnMouseDown");
            EngineHost.Step(0.02f);
            Point(target.transform.position, true);
            EngineHost.SendMessage(source.gameObject, "OnMouseDrag");
            EngineHost.SendMessage(target.gameObject, "OnMouseEnter");
            EngineHost.Step(0.02f);
            if (whileOver != null) whileOver();
            Point(target.transform.position, false);
            EngineHost.SendMessage(source.gameObject, "OnMouseUp");
            EngineHost.SendMessage(target.gameObject, "OnMouseExit");
            EngineHost.Step(0.02f);
        }

        /// <summary>Taps an object: OnMouseDown, a frame, OnMouseUp.</summary>
        public static void Tap(Component target)
        {
            Point(target.transform.position, true);
            EngineHost.SendMessage(target.gameObject, "OnMouseDown");
            EngineHost.Step(0.02f);
            Point(target.transform.position, false);
            EngineHost.SendMessage(target.gameObject, "OnMouseUp");
            EngineHost.Step(0.02f);
        }

        /// <summary>Steps frames until a customer stands waiting (at most 20 s) and returns its place.</summary>
        public static int WaitForCustomer()
        {
            for (int frame = 0; frame < 1000; frame++)
            {
                BMCustomer[] list = Customers.GetCustomerList();
                for (int i = 0; i < list.Length; i++)
                    if (list[i] != null && list[i].IsWaiting())
                        return i;
                EngineHost.Step(0.02f);
            }
            throw new InvalidOperationException("no customer came");
        }

        /// <summary>Reads a private field, as the inspector would show it.</summary>
        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }
}
