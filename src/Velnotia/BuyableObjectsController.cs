using System;
using UnityEngine;

namespace Velnotia
{
    /// <summary>
    /// The home island decor shop. ElementToBuyTrigger selects the model the player stands at;
    /// the shop shows that item's info, previews its model and buys it. Models of items not bought
    /// stay hidden.
    /// </summary>
    public class BuyableObjectsController : MonoBehaviour
    {
        [Serializable]
        public class ElementToBuy
        {
            public HomeItemType type;
            public GameObject model;
            public Sprite photo;
            public string nameKey;
            public string descriptionKey;
            public int price;
        }

        public static BuyableObjectsController Instance;

        public ElementToBuy[] elements;

        /// <summary>
        /// The model of the item the player stands at, or null.
        /// </summary>
        public GameObject CurrentModelObject { get; set; }

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            foreach (ElementToBuy element in elements)
            {
                element.model.SetActive(RpgData.IsHomeElementUnlocked(element.type));
            }
        }

        ElementToBuy CurrentElement
        {
            get { return Array.Find(elements, element => element.model == CurrentModelObject); }
        }

        public void ShowInfoCurrentObject()
        {
            InfoAboutBuyaleController.Instance.SetBuyableObjectDescription(CurrentElement);
        }

        public void PreviewCurrentObject()
        {
            CurrentModelObject.SetActive(true);
        }

        /// <summary>
        /// The model stays only when the item is bought.
        /// </summary>
        public void ClosePreview()
        {
            ElementToBuy element = CurrentElement;
            element.model.SetActive(RpgData.IsHomeElementUnlocked(element.type));
        }

        /// <summary>
        /// With enough coins: takes the price, unlocks the item, shows its model and hides its
        /// purchase zone. Short of coins: offers more coins.
        /// </summary>
        public void BuyCurrentObject()
        {
            ElementToBuy element = CurrentElement;

            if (RpgData.CoinsAmount < element.price)
            {
                InfoAboutBuyaleController.Instance.ShowNotEnoughMoneyHint();
                return;
            }

            RpgData.ReduceCoins(element.price);
            RpgData.OpenHomeElement(element.type);
            AnalyticsController.OpenHomeElement(element.type);

            element.model.SetActive(true);
            CurrentModelObject = null;

            InfoAboutBuyaleController.Instance.Close();
            InfoAboutBuyaleController.Instance.SetInfoButton(false);

            foreach (ElementToBuyTrigger trigger in FindObjectsOfType<ElementToBuyTrigger>())
            {
                if (trigger.elementToBuy == element.model)
                {
                    trigger.gameObject.SetActive(false);
                }
            }
        }
    }
}
