/*
 * Shows the gem shop window: it sets the texts and layout, asks PurchaseManager for the gem
 * products and builds one grid item per product. Start runs as a coroutine. It requests product
 * ids, then waits frame by frame until GemShopDataResponse sets isDataRequestComplete. Only then
 * does it match store product info into gemShopDataList and spawn the items. Closing the window
 * destroys it and then reopens at most one earlier window. Which one depends on the WindowBase
 * live flags, and the flag that was used is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowGemShop : WindowBase
{
    private const string FINANCING_PAYMENT_TITLE        = "資金決済法に基づく表示";
    private const string REPRESENTATION_TITLE           = "特定商取引法の表記";
    private const float GRID_DEFAULT_POSITION_Y         = 188.0f;
    private const float GRID_EXTENSION_POSITION_Y       = 272.0f;
    private const float CLIPPING_RECT_X                 = -2.5f;
    private const float CLIPPING_RECT_WIDTH             = 597.0f;
    private const float CLIPPING_DEFAULT_RECT_Y         = -91.0f;
    private const float CLIPPING_EXTENSION_RECT_Y       = -56.0f;
    private const float CLIPPING_DEFAULT_RECT_HEIGHT    = 717.0f;
    private const float CLIPPING_EXTENSION_RECT_HEIGHT  = 794.0f;
    private const int SHADOW_SPRITE_DEFAULT_HEIGHT      = 728;
    private const int SHADOW_SPRITE_EXTENSION_HEIGHT    = 805;
    private const int PRODUCT_DEFAULT_COUNT             = 5;

    /// <summary>
    /// Set in Awake, so it holds the most recently awakened gem shop.
    /// </summary>
    public static WindowGemShop instance;

    [SerializeField]
    private GameObject topGroupObj;
    [SerializeField]
    private GameObject bottomGroupObj;
    [SerializeField]
    private GameObject gemShopItemObj;
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel descriptionLabel;
    [SerializeField]
    private UISprite shadowSprite;
    [SerializeField]
    private UIPanel clippingPanel;
    [SerializeField]
    private UIGrid grid;

    /// <summary>
    /// Rebuilt only by UpdateGemShopDataList, in product-id order, and read once by MakeItem.
    /// </summary>
    private List<GemShopData> gemShopDataList;
    /// <summary>
    /// Written by the purchase response callback and polled by the Start coroutine, so item
    /// creation waits for the response.
    /// </summary>
    private bool isDataRequestComplete;

    void Awake()
    {
        base.Awake();

        instance = this;
    }

    IEnumerator Start()
    {
        base.Start();
        
        gemShopDataList = new List<GemShopData>();

        SetTitle();
        SetDesc();
        // The taller special layout is used only when isSpecialGem is positive and the app runs on
        // Android or in the editor. On iPhone it always stays default.
        UpdateExtensionUI((ManagerCdn.instanse._cdnData.isSpecialGem > 0 && Application.platform == RuntimePlatform.Android)
            || (ManagerCdn.instanse._cdnData.isSpecialGem > 0 && Application.isEditor));

        GemShopDataRequest();

        // If the response callback never fires, this loop keeps yielding and no items are ever
        // created.
        while (true) {
            if (isDataRequestComplete) {
                break;
            }
            yield return null;
        }

        MakeItem();
        // The bottom group, which holds the legal-notice buttons, is shown only for the Japanese
        // language setting.
        OnEnableBottomGroup(Global.systemLanguage == CurrLang.eJapan);
    }

    //ジェム販売商品情報リクエスト
    private void GemShopDataRequest()
    {
        // Paired with RemoveNetworkBony in the response, so it stays active until the products
        // arrive.
        NetworkBony.AddNetworkBony(0f);

        MonoSingleton<PurchaseManager>.Instance.ProductIdsRequest(PurchaseManager.PurchasePlaceType.GEM_SHOP, GemShopDataResponse);
    }

    //ジェム販売商品情報レスポンス
    private void GemShopDataResponse()
    {
        UpdateGemShopDataList();
        NetworkBony.RemoveNetworkBony();
        isDataRequestComplete = true;
    }

    /// <summary>
    /// For each product id, it scans the store product info for an entry with the same productId
    /// and builds one GemShopData from it. Ids with no matching info are skipped, so the list can
    /// be shorter than the id list.
    /// </summary>
    private void UpdateGemShopDataList()
    {
        gemShopDataList.Clear();
        for (int id = 0; id < MonoSingleton<PurchaseManager>.Instance.GetProductIds().Count; id++) {
            for (int i = 0; i < MonoSingleton<PurchaseManager>.Instance.GetProductsInfo().Count; i++) {
                if (MonoSingleton<PurchaseManager>.Instance.GetProductIds()[id].Equals(MonoSingleton<PurchaseManager>.Instance.GetProductsInfo()[i].productId)) {
                    // Gem counts, free gem counts and item type are read by the id index, so these
                    // lists must run parallel to GetProductIds. Currency and prices come from the
                    // matched info entry.
                    GemShopData gemShopData = new GemShopData(
                        MonoSingleton<PurchaseManager>.Instance.GetGemCountList()[id],
                        MonoSingleton<PurchaseManager>.Instance.GetFreeGemCountList()[id],
                        MonoSingleton<PurchaseManager>.Instance.GetProductIds()[id].ToString(),
                        MonoSingleton<PurchaseManager>.Instance.GetProductsInfo()[i].currency,
                        MonoSingleton<PurchaseManager>.Instance.GetProductsInfo()[i].displayPrice,
                        MonoSingleton<PurchaseManager>.Instance.GetProductsInfo()[i].price,
                        GetItemType(id));
                    gemShopDataList.Add(gemShopData);
                    // Only the first matching info entry is used, so duplicate productIds in the
                    // info list are ignored.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Only index 0 can be POPULAR, and only off iPhone when more than PRODUCT_DEFAULT_COUNT ids
    /// exist. For example, 6 ids on Android give POPULAR for id 0, while 5 ids, or any count on
    /// iPhone, give NONE. Since the index is the id index, an unmatched id 0 means no item is
    /// POPULAR.
    /// </summary>
    private GemShopData.ItemType GetItemType(int index)
    {
        return (index == 0) ? ((Application.platform == RuntimePlatform.IPhonePlayer) ? GemShopData.ItemType.NONE : (MonoSingleton<PurchaseManager>.Instance.GetProductIds().Count > PRODUCT_DEFAULT_COUNT) ? GemShopData.ItemType.POPULAR : GemShopData.ItemType.NONE) : GemShopData.ItemType.NONE;
    }

    private void MakeItem()
    {
        for (int index = 0; index < gemShopDataList.Count; index++) {
            // Each entry gets its own child under the grid, in list order.
            GameObject instance = NGUITools.AddChild(grid.gameObject, gemShopItemObj);
            GemShopItem gemShopItem = instance.GetComponent<GemShopItem>();
            gemShopItem.SetData(gemShopDataList[index]);
        }

        // Called once after all children are added, so the grid lays them out in one pass.
        grid.Reposition();
    }

    private void SetTitle()
    {
        titleLabel.text = Global._instanse.GetString(EString.eDiamonShop_Title);
    }

    private void SetDesc()
    {
        descriptionLabel.text = Global._instanse.GetString(EString.eDiamonShop_Message);
    }

    private void OnEnableTopGroup(bool enable)
    {
        // The flag is inverted, so the special layout hides the top group and its space goes to
        // the longer list.
        topGroupObj.gameObject.SetActive(!enable);
    }

    private void OnEnableBottomGroup(bool enable)
    {
        bottomGroupObj.gameObject.SetActive(enable);
    }

    private void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true, null);
    }

    /// <summary>
    /// The top group, shadow, clipping rect and grid offset switch together. Changing one alone
    /// would leave the list misaligned with its clip area.
    /// </summary>
    private void UpdateExtensionUI(bool isSpecialEvent)
    {
        OnEnableTopGroup(isSpecialEvent);
        UpdateShadowSpriteHeight(isSpecialEvent);
        UpdateClippingSize(isSpecialEvent);
        UpdateGridPosition(isSpecialEvent);
    }

    private void UpdateShadowSpriteHeight(bool enable)
    {
        shadowSprite.height = (enable) ? SHADOW_SPRITE_EXTENSION_HEIGHT : SHADOW_SPRITE_DEFAULT_HEIGHT;
    }

    private void UpdateClippingSize(bool enable)
    {
        // Both rects share the same x and width and differ only in y and height. The extended rect
        // starts higher and is 77 units taller.
        if (enable == false) {
            clippingPanel.SetRect(CLIPPING_RECT_X, CLIPPING_DEFAULT_RECT_Y, CLIPPING_RECT_WIDTH, CLIPPING_DEFAULT_RECT_HEIGHT);
        } else {
            clippingPanel.SetRect(CLIPPING_RECT_X, CLIPPING_EXTENSION_RECT_Y, CLIPPING_RECT_WIDTH, CLIPPING_EXTENSION_RECT_HEIGHT);
        }
    }

    private void UpdateGridPosition(bool enable)
    {
        // Keeps the grid's x, and the two-argument Vector3 sets z to zero.
        grid.transform.localPosition = (!enable) ? new Vector3(grid.transform.localPosition.x, GRID_DEFAULT_POSITION_Y) : new Vector3(grid.transform.localPosition.x, GRID_EXTENSION_POSITION_Y);
    }

    public void OnFinancingPaymentButtonClick()
    {
        // Both legal-notice buttons open the "terms" board, each with its own key and its own
        // fixed title constant.
        MonoSingleton<ManagerData>.Instance.ShowBoard("terms", "LGPKPK_sikin", FINANCING_PAYMENT_TITLE);
    }

    public void OnRepresentationButtonClick()
    {
        MonoSingleton<ManagerData>.Instance.ShowBoard("terms", "LGAPP_ebiz_rules", REPRESENTATION_TITLE);
    }

    public void OnCloseButtonClick()
    {
        // Destroys first, then restores the earlier window, so the reopened one is not covered by
        // this shop.
        ManagerMenu.instance.DestroyWindow(this, false, null);

        UpdateLiveWindowState();
    }

    private void UpdateLiveWindowState()
    {
        // WindowBase-LateUpdateだと破棄より先にLiveState更新が行われてしまうのでここで処理しておく
        if (WindowBase._liveWindowDragonUpgrade) {
            if (WindowDragonUpgradeMessage._instance == null) {
                ManagerMenu.instance.OpenWindow("WindowDragonUpgradeMessage", false, false, null);
            }
            // The dragon-upgrade branch also clears the wing-shop flag, so the wing shop is not
            // reopened on a later close.
            WindowBase._liveWindowDragonUpgrade = false;
            WindowBase._liveWindowWingShop = false;
        } else if (_liveWindowWingShop) {
            if (WindowWingShop._instance == null) {
                ManagerMenu.instance.OpenWindow("WindowWingShop", true, false, null);
            }
            WindowBase._liveWindowWingShop = false;
        } else if (_liveWindowAnimalDetailinfo) {
            if (WindowAnimalDetailInfo.instance == null) {
                ManagerMenu.instance.OpenWindow("WindowAnimalDetailInfo", false, false, null);
            }
            WindowBase._liveWindowAnimalDetailinfo = false;
        } else if (_liveWindowAnimalInfo) {
            if (WindowAnimalInfo.instance == null) {
                ManagerMenu.instance.OpenWindow("WindowAnimalInfo", true, false, null);
            }
            WindowBase._liveWindowAnimalInfo = false;
        } else if (_liveWindowReady) {
            if (WindowReady.instance == null) {
                ManagerMenu.instance.OpenWindow("WindowReady", true, false, null);
            }
            WindowBase._liveWindowReady = false;
        } else if (_liveWindowReadyRace) {
            if (WindowReadyRace.instance == null) {
                ManagerMenu.instance.OpenWindow("WindowReadyRace", true, false, null);
            }
            WindowBase._liveWindowReadyRace = false;
        } else if (_liveWindowBattleStage) {
            if (WindowBattleStage._instance == null) {
                ManagerMenu.instance.OpenWindow("WindowBattleStage", true, false, null);
            }
            WindowBase._liveWindowBattleStage = false;
        }
    }
}
