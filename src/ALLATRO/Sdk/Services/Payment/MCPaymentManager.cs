/*
 * Bridges the game's shop to the SDK payment manager and turns a finished purchase into in-game
 * rewards. Start registers the four store callbacks before calling Init, so results from
 * initialization and later purchases reach this component. PurchaseProduct looks up the store
 * product id in PaymentManager.instance.productList by the enum value and forwards it with payload
 * and userId. When the SDK reports success, OnPurchaseSuccess maps the store id back to a
 * ProductIdType. SetItemBuySuccessed then raises an event, grants the items configured for that
 * package and sets one-time flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using com.ootii.Messages;
using MasterChief;

namespace ALLATRO.Sdk.Services.Payment
{        
    public class MCPaymentManager : MonoBehaviour
    {
        /// <summary>
        /// Dùng để đưa thêm Thông tin gửi lên hệ thống của Google, Apple khi buy item.
        /// </summary>
        public string payload;
        public long userId; // ID người nhận để test

        /// <summary>
        /// Created once in Start and raised again on every successful purchase, so listeners get
        /// the same instance each time.
        /// </summary>
        BuySuccessedEvent buySuccessedEvent;


        void Start()
        {
            buySuccessedEvent = new BuySuccessedEvent();
            // Listeners are registered before Initialize runs so that an early success or failure
            // callback is not missed.
            ALLATRO.Sdk.Services.Manager.SdkManager.Instance.PaymentManager.RegisterListener(OnInitializeSuccess, OnInitializeFail, OnPurchaseSuccess, OnPurchaseFail);
            Init();          
        }

        public void Init()
        {
            ALLATRO.Sdk.Services.Manager.SdkManager.Instance.PaymentManager.Initialize();
   
        }
        public void PurchaseProduct(ProductIdType type)
        {
            switch(type)
            {
                case ProductIdType.package_1:
                    LogEvent(StringParameters.Gold_1_Click);
                    break;
                case ProductIdType.package_2:
                    LogEvent(StringParameters.Gold_2_Click);
                    break;
                case ProductIdType.package_3:
                    LogEvent(StringParameters.Gold_3_Click);
                    break;
                case ProductIdType.package_4:
                    LogEvent(StringParameters.Gold_4_Click);
                    break;
                case ProductIdType.package_5:
                    LogEvent(StringParameters.Gold_5_Click);
                    break;
                case ProductIdType.package_6:
                    break;
            }

            // The enum value is used directly as a list index, so productList must hold an entry
            // at every index a ProductIdType can take, in the same order; for example, package_3
            // reads whatever sits at position (int)package_3.
            var id = PaymentManager.instance.productList[(int) type].productId;
            ALLATRO.Sdk.Services.Manager.SdkManager.Instance.PaymentManager.PurchaseProduct(id, payload, userId);
        }

        void LogEvent(string event3rd)
        {
        }
        public void RestorePurchase()
        {
            ALLATRO.Sdk.Services.Manager.SdkManager.Instance.PaymentManager.RestorePurchases();
        }
        public void PrintAllProduct()
        {
            var products = ALLATRO.Sdk.Services.Manager.SdkManager.Instance.PaymentManager.GetAllProducts();
            if (products != null)
            {
                for (int i = 0; i < products.Length; i++)
                {
                }
            }
        }
        public void CheckInitialized()
        {
        }

        /// <summary>
        /// Called when the Unity Purchasing has been initialized successfully
        /// </summary>
        void OnInitializeSuccess()
        {
        }

        /// <summary>
        /// Called when the Unity Purchasing failed to initialize
        /// </summary>
        void OnInitializeFail(InitializationFailureReason reason)
        {
        }

        /// <summary>
        /// Finds the package by pairing the i-th value from Enum.GetValues (sorted by numeric
        /// value) with productList[i]. This matches the indexing in PurchaseProduct only while the
        /// enum values run 0, 1, 2, and so on. If no product id matches, nothing is granted.
        /// </summary>
        void OnPurchaseSuccess(Product product)
        {
            var enums = Enum.GetValues(typeof(ProductIdType)) as ProductIdType[];
            for(int i = 0; i < enums.Length; i++)
            {
                var productId = PaymentManager.instance.productList[i].productId;
                // Matching uses the store-specific id, and the first hit wins because of the
                // break.
                if(product.definition.storeSpecificId == productId)
                {
                    SetItemBuySuccessed(enums[i]);
                    break;
                }
            }
        }


        void OnPurchaseFail(string productName, PurchaseFailureReason reason, string message)
        {
        }

        /// <summary>
        /// Runs in this order: the purchase event is raised, then each configured item is granted,
        /// then the package-specific flags are set. A type with no entry in dictItemCollect still
        /// raises the event and sets its flags.
        /// </summary>
        void SetItemBuySuccessed(ProductIdType type)
        {
            EventManager.Instance.Raise(buySuccessedEvent);
            Debug.Log("Buy Successed " + type);

            // Dictionary
            if(GameManager.Instance.iapConfig.dictItemCollect.ContainsKey(type))
            {
                var listItem = GameManager.Instance.iapConfig.dictItemCollect[type];
                for(int i = 0; i < listItem.Count; i++)
                {
                    switch(listItem[i].type)
                    {
                        case ItemIap.Gold:
                        {
                            var amount = listItem[i].amount;
                            PlayerDataManager.Instance.addGold(amount);
                            break;
                        }
                        case ItemIap.Booster1:
                            PlayerDataManager.Instance.updateBooster((int) BoosterType.BOOSTER_1, listItem[i].amount);
                            break;
                        case ItemIap.Booster2:
                            PlayerDataManager.Instance.updateBooster((int) BoosterType.BOOSTER_2, listItem[i].amount);
                            break;
                        case ItemIap.Booster3:
                            break;
                        case ItemIap.Booster4:
                            PlayerDataManager.Instance.updateBooster((int) BoosterType.BOOSTER_4, listItem[i].amount);
                            break;
                        case ItemIap.Booster5:
                            PlayerDataManager.Instance.updateBooster((int) BoosterType.BOOSTER_5, listItem[i].amount);
                            break;
                        case ItemIap.Free_Wheel:
                            break;
                        case ItemIap.InfinityLives2hours:
                            break;
                        case ItemIap.Lives:
                        {
                            // Saves the new total before the in-memory counter is updated, so both
                            // end up with the same value; with 3 lives and an amount of 5, 8 is
                            // saved and lives becomes 8.
                            PlayerDataManager.Instance.SaveCurrentLives(listItem[i].amount + TimerManager.Instance.lives);
                            TimerManager.Instance.lives += listItem[i].amount;
                            break;
                        }
                    }
                }
            }
            switch(type)
            {
                case ProductIdType.package_1:
                    LogEvent(StringParameters.Gold_1_Buy);
                    break;
                case ProductIdType.package_2:
                    LogEvent(StringParameters.Gold_2_Buy);
                    break;
                case ProductIdType.package_3:
                    LogEvent(StringParameters.Gold_3_Buy);
                    break;
                case ProductIdType.package_4:
                    LogEvent(StringParameters.Gold_4_Buy);
                    break;
                case ProductIdType.package_5:
                    LogEvent(StringParameters.Gold_5_Buy);
                    break;
                case ProductIdType.package_6:
                    LogEvent(StringParameters.Gold_5_Buy);
                    break;
                case ProductIdType.First_Purchase:
                    // A stored value of 1 marks the one-time offer as bought. The top panel is
                    // refreshed only when the level map UI exists, because outside that scene
                    // Instance is null.
                    PlayerPrefs.SetInt(StringParameters.CheckFirstPurchase, 1);
                    if(UiLevelMapController.Instance != null)
                    {
                        UiLevelMapController.Instance.uiTopPanel.CheckDisableBtnPurchase();
                    }
                    break;
                case ProductIdType.Starter_Pack:
                    PlayerPrefs.SetInt(StringParameters.CheckStarterpack, 1);
                    if(UiLevelMapController.Instance != null)
                    {
                        UiLevelMapController.Instance.uiTopPanel.CheckDisableBtnPurchase();
                    }
                    break;
            }
        }
    }
}
