using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
    /// <summary>
    /// Breeding window: the player names the new cub and picks its gender; buying it costs
    /// RpgData.PriceForCub (short of coins the out-of-money window opens), then the love effect
    /// plays and the cub is added halfway through it.
    /// </summary>
    public class BuyCubParentController : AbstractUIConroller
    {
        public static BuyCubParentController I;

        public Text CubName;
        public Text Price;
        public Sex sex = Sex.Boy;

        private void Awake()
        {
            if (I != null && I != this)
            {
                Destroy(this);
                return;
            }
            I = this;
        }

        public override void OnOpened()
        {
            Price.text = RpgData.PriceForCub.ToString();
        }

        public void OnBoyPressed()
        {
            sex = Sex.Boy;
        }

        public void OnGirlPressed()
        {
            sex = Sex.Girl;
        }

        /// <summary>
        /// An empty name keeps the window open.
        /// </summary>
        public void BuyBtnAction()
        {
            string cubName = CubName.text;
            if (string.IsNullOrEmpty(cubName))
            {
                return;
            }

            int price = RpgData.PriceForCub;
            if (RpgData.CoinsAmount < price)
            {
                AnalyticsController.NotEnoughMoneyBuyCub();
                if (OutOfMoneyUIController.I != null)
                {
                    OutOfMoneyUIController.I.Open();
                }
                return;
            }

            RpgData.ReduceCoins(price);
            AnalyticsController.BuyCub();
            AnalyticsController.SaveCubName(cubName);
            Close();

            bool isBoy = sex == Sex.Boy;
            if (MakeLoveController.Instance != null)
            {
                MakeLoveController.Instance.ShowLove(true);
            }
            MakeLoveUIController.Instance.OnLoveEffectMiddle = () => CubSystem.AddCub(cubName, isBoy);
            MakeLoveUIController.Instance.OnLoveEffectFinished = () =>
            {
                if (MakeLoveController.Instance != null)
                {
                    MakeLoveController.Instance.ShowLove(false);
                }
            };
            MakeLoveUIController.Instance.Open();
        }
    }
}
