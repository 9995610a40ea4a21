/*
 * Connects the game to Unity IAP. On Start it registers each configured IAP item's SKU string and
 * product type with a ConfigurationBuilder and calls UnityPurchasing.Initialize. The OnInitialized
 * callback then stores the controller and extension provider in static fields that every instance
 * shares. Button handlers map fixed SKUs into BuyProductID, which starts a purchase only after
 * both handles are set. ProcessPurchase matches the delivered product id against the same config
 * list and grants coins for consumables or a multiplier for subscriptions.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityLogger;

namespace Velnotia
{
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// These fields are static, so once any instance is initialized, later instances see the
        /// handles, and their Start skips initialization.
        /// </summary>
        private static IStoreController m_StoreController;
        private static IExtensionProvider m_StoreExtensionProvider;

        private static ILog Log;

        void Start()
        {
            // Если магазин ещё не инициализирован, запускаем инициализацию покупок
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }

        public Purchaser()
        {
            
        }

        static Purchaser()
        {
            // The static constructor creates the shared logger once, before the class is first
            // used.
            Log = LogManager.GetLogger("Purchaser");
        }

        public void InitializePurchasing()
        {
            // Уже ранее инициализировали
            if (IsInitialized())
            {
                return;
            }

            var productBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Each Sku enum becomes its store id through StringEnum. ProcessPurchase uses the same
            // conversion, so the ids registered here are the ones it compares against.
            foreach (var item in Config.GameConfig.IAPItems)
            {
                productBuilder.AddProduct(StringEnum.GetStringValue(item.Sku), item.ProductType);
            }

            // Initialization is asynchronous. The result arrives later through OnInitialized or
            // OnInitializeFailed.
            UnityPurchasing.Initialize(this, productBuilder);
        }

        private bool IsInitialized()
        {
            // Both handles are required. If either is null, the store counts as not ready.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        /// <summary>
        /// Free coins
        /// </summary>
        public void FreeCoins()
        {
            GlobalAudioManager.PlaySound("click");
            // Free coins bypass the store: the method plays a click and asks GeneralActions to
            // offer a video for money.
            GeneralActions.Instance.ShowWatchVideoForMoney();
        }

        public void ThreeThousand()
        {
            var item = StringEnum.GetStringValue(Config.IAP.IAPKeys.THREE_THOUSAND_SKU);
            BuyProductID(item);
        }

        public void ThirtyThousand()
        {
            var item = StringEnum.GetStringValue(Config.IAP.IAPKeys.THIRTY_THOUSAND_SKU);
            BuyProductID(item);
        }

        public void ThirtyFiveThousand()
        {
            var item = StringEnum.GetStringValue(Config.IAP.IAPKeys.THIRTY_FIVE_THOUSAND_SKU);
            BuyProductID(item);
        }

        public void EightyFiveThousand()
        {
            var item = StringEnum.GetStringValue(Config.IAP.IAPKeys.EIGHTY_FIVE_THOUSAND_SKU);
            BuyProductID(item);
        }

        public void TwoHandredThousands()
        {
            var item = StringEnum.GetStringValue(Config.IAP.IAPKeys.TWO_HANDREDS_THOUSANDS_SKU);
            BuyProductID(item);
        }

        public void BuyDoubler()
        {
            var item = StringEnum.GetStringValue(Config.IAP.IAPKeys.DOUBLER_SKU);
            BuyProductID(item);
        }

        /// <summary>
        /// Purchase
        /// </summary>
        private void BuyProductID(string item)
        {
            // A call made before initialization, or for an unknown or unavailable product, is
            // dropped with no callback or log.
            if (IsInitialized())
            {
                // Сама покупка
                Product product = m_StoreController.products.WithID(item);
                if (product != null && product.availableToPurchase)
                {
                    m_StoreController.InitiatePurchase(product);
                }
            }
        }


        public void RestorePurchases()
        {
            // Analytics records the restore attempt even when the store is not ready.
            AnalyticsController.RestorePurchase();

            if (!IsInitialized())
            {
                return;
            }

            // On other platforms nothing happens beyond the analytics call.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // The restore callback ignores its result. Any restored transactions are delivered
                // through ProcessPurchase.
                apple.RestoreTransactions((result) =>
                {
                });
            }
        }

        ///  
        /// IStoreListener
        ///
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // From here on IsInitialized returns true, and buying and restoring become possible.
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }

        /// <summary>
        /// On failure the handles stay null, so later buys and restores keep returning early.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Config items are scanned in order, and ids are compared ordinally, so case must
            // match exactly. The first matching consumable or subscription that has a multiplier
            // returns.
            foreach (var item in Config.GameConfig.IAPItems)
            {
                if (String.Equals(args.purchasedProduct.definition.id, StringEnum.GetStringValue(item.Sku), StringComparison.Ordinal))
                {
                    UnityLogger.Log.InfoF("[{0}] : Purchase {3} {1} : reward {2} ", this.name, StringEnum.GetStringValue(item.Sku), item.Reward, item.ProductType);
                    switch (item.ProductType)
                    {
                        case ProductType.Consumable:
                            {
                                RpgData.AddCoins(item.Reward);
                                RpgData.IsBuyForRealMoney = true;

                                if (InfoAboutReceiveMoney.Instance != null)
                                    InfoAboutReceiveMoney.Instance.ShowNotificationRealMoney(item.Reward);
                                else
                                    Log.Err("Instance not found: InfoAboutReceiveMoney");

                                GlobalAudioManager.PlaySound("coins_drop");
                                return PurchaseProcessingResult.Complete;
                            }
                        case ProductType.Subscription:
                            {
                                // Find yields null when no arg carries the multiplier key.
                                var kval = item.args.Find(s => s.Key == Config.IAP.IAPArgsKeys.multiplier);

                                if (kval == null)
                                {
                                    Log.ErrF("[{0}] : havent found key  multiplier", this.name);
                                    // continue moves on to the next config item, so a later entry
                                    // with the same SKU could still match. Otherwise the scan ends
                                    // at the unrecognized-product log.
                                    continue;
                                }

                                // The arg's Value is stored directly as the coin and experience
                                // multiplier.
                                RpgData.MultyplierCoinsAndExperience = kval.Value;
                                RpgData.IsBuyForRealMoney = true;
                                return PurchaseProcessingResult.Complete;
                            }

                        case ProductType.NonConsumable:
                            {
                                // Non-consumables grant nothing here, and the scan continues.
                                continue;
                            }

                        default:
                            // Any other product type throws out of ProcessPurchase.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            // Здесь ставим ошибку... ничего не найден
            Log.ErrF("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id);
            // Complete is returned even for unrecognized products, so the store treats the
            // transaction as finished.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            AnalyticsController.FailedToPurchase();

            Log.ErrF("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason);
        }
    }
}
