using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace GalleNo.FoodTruck {
    /// <summary>
    /// The menu: every dish the game knows, read from "sm_menu" in Resources. Each dish is an
    /// inactive prototype kept across scenes, with one child per ingredient.
    /// </summary>
    public class BMMenuCard: MonoBehaviour {
        private static BMMenuCard instance;

        public BMFoodContainer[] dishes;

        private BMFoodContainer tempContainer;
        private bool[] available;
        private int availableSize;

        public static BMMenuCard GetInstance() {
            if (instance == null) {
                GameObject menuObject = new GameObject("BMMenuCard");
                DontDestroyOnLoad(menuObject);
                instance = menuObject.AddComponent<BMMenuCard>();
                instance.Load("sm_menu");
            }
            return instance;
        }

        /// <summary>
        /// One scratch container shared by every caller; it stays inactive, so it gets no messages.
        /// </summary>
        public static BMFoodContainer GetTempContainter() {
            return GetInstance().tempContainer;
        }

        private void Load(string filename) {
            GameObject tempObject = new GameObject("TempContainer");
            tempObject.transform.SetParent(transform, false);
            tempObject.SetActive(false);
            tempContainer = tempObject.AddComponent<BMFoodContainer>();

            List<BMFoodContainer> list = new List<BMFoodContainer>();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml((Resources.Load(filename) as TextAsset).text);
            foreach (XmlNode node in doc.SelectSingleNode("params").ChildNodes) {
                if (node.Name != "Dish") continue;
                list.Add(CreatePrototype(node));
            }
            dishes = list.ToArray();
            available = new bool[dishes.Length];
        }

        /// <summary>
        /// The object is made inactive before any component is added, so neither it nor its
        /// ingredients run Awake; Init fills the ingredient list instead.
        /// </summary>
        private BMFoodContainer CreatePrototype(XmlNode node) {
            int id = int.Parse(node.Attributes["id"].Value);
            GameObject dishObject = new GameObject("Dish_" + id);
            dishObject.transform.SetParent(transform, false);
            dishObject.SetActive(false);
            dishObject.AddComponent<SpriteRenderer>();

            int order = 0;
            foreach (XmlNode ingredientNode in node.ChildNodes) {
                if (ingredientNode.Name != "Ingredient") continue;
                BMIngredient.Type type = (BMIngredient.Type)System.Enum.Parse(typeof(BMIngredient.Type), ingredientNode.Attributes["type"].Value);
                BMIngredient.State state = (BMIngredient.State)System.Enum.Parse(typeof(BMIngredient.State), ingredientNode.Attributes["state"].Value);

                GameObject ingredientObject = new GameObject(type.ToString());
                ingredientObject.transform.SetParent(dishObject.transform, false);
                BMIngredient ingredient = ingredientObject.AddComponent<BMIngredient>();
                ingredient.type = type;
                ingredient.state = state;
                // Later ingredients are drawn over earlier ones.
                ingredientObject.AddComponent<SpriteRenderer>().sortingOrder = ++order;
            }

            BMFoodContainer container = dishObject.AddComponent<BMFoodContainer>();
            container.id = id;
            container.Init();
            return container;
        }

        public GameObject GetDish(int id) {
            BMFoodContainer dish = FindById(id);
            return dish != null ? dish.gameObject : null;
        }

        /// <summary>
        /// The sum of the dish's ingredient prices at the given equipment level. Id 0, an empty
        /// order slot, costs 0.
        /// </summary>
        public float GetPrice(int id, int level) {
            BMFoodContainer dish = FindById(id);
            return dish != null ? dish.GetPrice(level) : 0.0F;
        }

        public int GetIngredientsNum(int id) {
            BMFoodContainer dish = FindById(id);
            return dish != null ? dish.GetIngredients().Count : 0;
        }

        /// <summary>
        /// True when a dish has exactly the container's ingredients, types and states alike, in any
        /// order.
        /// </summary>
        public bool FindDish(BMFoodContainer container) {
            return FindMatch(container) != null;
        }

        /// <summary>
        /// An active copy of the matching dish, or null when the menu has none.
        /// </summary>
        public GameObject CreateDish(BMFoodContainer container) {
            BMFoodContainer dish = FindMatch(container);
            if (dish == null) return null;

            GameObject dishObject = Instantiate(dish.gameObject);
            dishObject.SetActive(true);
            return dishObject;
        }

        /// <summary>
        /// A dish is available when it is unlocked and the equipment behind each of its ingredients
        /// is owned and reached at the current level.
        /// </summary>
        public void UpdateAvailableDishes() {
            availableSize = 0;
            for (int i = 0; i < dishes.Length; i++) {
                available[i] = dishes[i].isUnlocked && dishes[i].IsAvailable();
                if (available[i]) availableSize++;
            }
        }

        public int GetAvailableSize() {
            return availableSize;
        }

        public bool IsAvailable(int index) {
            return available[index];
        }

        private BMFoodContainer FindById(int id) {
            if (id == 0) return null;
            foreach (BMFoodContainer dish in dishes) {
                if (dish.id == id) return dish;
            }
            return null;
        }

        private BMFoodContainer FindMatch(BMFoodContainer container) {
            foreach (BMFoodContainer dish in dishes) {
                if (dish.CompareIngredients(container, true)) return dish;
            }
            return null;
        }
    }
}
