using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// 課金管理. Product ids and gem counts come from the game server, the store prices from the
/// platform SDK, and the purchase itself from the SDK's billing. Nothing is granted unless the
/// billing answers paid; the grant is then the game server's reply.
/// </summary>
public class PurchaseManager : MonoSingleton<PurchaseManager>
{
    private const string COMMAND_PRODUCT_IDS = "getProductIds.php";
    private const string SERVICE_PRODUCTS_INFO = "getProductsInfo";
    private const string SERVICE_PURCHASE = "purchase";

    /// <summary>
    /// The window asking for products. It is sent to the server as its number.
    /// </summary>
    public enum PurchasePlaceType
    {
        NONE = 0,
        SPOT_DIAMOND = 1,
        WEEKLY_PACK = 2,
        PACKAGE_ITEM = 3,
        GEM_SHOP = 4,
        VALUE_PACK = 5,
        ITEM_BOX = 6
    }

    /// <summary>
    /// 商品情報 (ストア): the store's price of one product.
    /// </summary>
    public class ProductInfo
    {
        public string productId;
        public string currency;
        public string price;
        public string displayPrice;
    }

    private PurchasePlaceType placeType = PurchasePlaceType.NONE;

    // The gem lists run parallel to productIds; they are filled only for the gem shop.
    private List<string> productIds = new List<string>();
    private List<int> gemCountList = new List<int>();
    private List<int> freeGemCountList = new List<int>();
    private List<ProductInfo> productsInfo = new List<ProductInfo>();

    private Action onPurchaseComplete;

    public void Init(Action callback)
    {
        placeType = PurchasePlaceType.NONE;
        ClearProductIds();
        productsInfo.Clear();

        callback();
    }

    //商品IDリクエスト
    public void ProductIdsRequest(PurchasePlaceType type, Action callback)
    {
        // The ids of the previous window are dropped at once, so a purchase can only ever be of
        // this window's product.
        placeType = type;
        ClearProductIds();

        ManagerCommand.instanse.AddCommend(COMMAND_PRODUCT_IDS, "," + (int)type,
            (int in_result, string in_data, int in_caching) => ProductIdsResponse(type, in_data, callback));
    }

    //商品IDレスポンス
    private void ProductIdsResponse(PurchasePlaceType type, string data, Action callback)
    {
        // Replies come in request order, so the last one read is the last window's.
        ClearProductIds();
        if (type == PurchasePlaceType.GEM_SHOP)
        {
            ProtocolGemShopProductsInfo protocol = JsonReader.Deserialize<ProtocolGemShopProductsInfo>(data);
            foreach (ProtocolGemShopProductInfo info in protocol.data)
            {
                productIds.Add(info.productId);
                gemCountList.Add(info.gemCount);
                freeGemCountList.Add(info.freeGemCount);
            }
        }
        else
        {
            ProtocolProductIds protocol = JsonReader.Deserialize<ProtocolProductIds>(data);
            foreach (ProtocolProductId info in protocol.data)
            {
                productIds.Add(info.productId);
            }
        }

        if (callback != null)
            callback();
    }

    private void ClearProductIds()
    {
        productIds.Clear();
        gemCountList.Clear();
        freeGemCountList.Clear();
    }

    //商品情報リクエスト (ストア)
    public void ProductsInfoRequest(Action callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("productIds", productIds);

        ZaldaTra.ZaldaTraRequestDataModel request = new ZaldaTra.ZaldaTraRequestDataModel();
        request.serviceId = SERVICE_PRODUCTS_INFO;
        request.transactionId = ManagerData.random.Next(0, 100000000).ToString();
        request.request = ManagerData.makeJsonString(param);
        ManagerData.mBehavior.callNative((string result) => ProductsInfoResponse(result, callback), request);
    }

    //商品情報レスポンス
    private void ProductsInfoResponse(string result, Action callback)
    {
        ZaldaTra.ZaldaTraResponseModel response = ManagerData.getResponseModel(result);

        productsInfo.Clear();
        if (response.status == (int)ZaldaTra.ZaldaTraStatus.ZALDATRA_LISTENER_STAT_SUCCESS)
        {
            UnityJson.JSONArray products = response.RstMsg["products"] as UnityJson.JSONArray;
            if (products != null)
            {
                foreach (UnityJson.JSONNode node in products)
                {
                    ProductInfo info = new ProductInfo();
                    info.productId = (string)node["productId"];
                    info.currency = (string)node["currency"];
                    info.price = (string)node["price"];
                    info.displayPrice = (string)node["displayPrice"];
                    productsInfo.Add(info);
                }
            }
        }

        // The callback runs even when the store gives nothing: the load waits for it, and the
        // shops then show no product.
        if (callback != null)
            callback();
    }

    /// <summary>
    /// Buys the product of the window that asked last (its first id). The window set
    /// ManagerData.buyJewelPrice before. With a callback, the window grants the product itself
    /// once paid; without one, the grant request of the place is sent.
    /// </summary>
    public void OnPurchase(Action callback)
    {
        if (productIds.Count == 0)
            return;

        onPurchaseComplete = callback;
        RequestPurchase(productIds[0]);
    }

    /// <summary>
    /// ジェムショップ購入.
    /// </summary>
    public void OnPurchase(string productId, string currency, string price)
    {
        MonoSingleton<ManagerData>.Instance.buyJewelPrice = price;

        onPurchaseComplete = null;
        RequestPurchase(productId);
    }

    private void RequestPurchase(string productId)
    {
        NetworkBony.AddNetworkBony(0f);

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("productId", productId);

        ZaldaTra.ZaldaTraRequestDataModel request = new ZaldaTra.ZaldaTraRequestDataModel();
        request.serviceId = SERVICE_PURCHASE;
        request.transactionId = ManagerData.random.Next(0, 100000000).ToString();
        request.request = ManagerData.makeJsonString(param);
        // The result comes through ZaldaTraBehavior.onInAppBillingResult (PurchaseResponse).
        ManagerData.mBehavior.callNative(null, request);
    }

    //購入結果 (ZaldaTraBehavior.onInAppBillingResult)
    public void PurchaseResponse(string result)
    {
        NetworkBony.RemoveNetworkBony();

        ZaldaTra.ZaldaTraResponseModel response = ManagerData.getResponseModel(result);
        Action complete = onPurchaseComplete;
        onPurchaseComplete = null;

        // Cancelled, failed or unverified purchases grant nothing.
        if (response.status != (int)ZaldaTra.ZaldaTraStatus.ZALDATRA_LISTENER_STAT_SUCCESS)
            return;

        if (complete != null)
        {
            complete();
            return;
        }

        string data = "," + (string)response.RstMsg["productId"] + "," + (string)response.RstMsg["orderId"];
        ManagerData managerData = MonoSingleton<ManagerData>.Instance;
        switch (placeType)
        {
            case PurchasePlaceType.GEM_SHOP:
            case PurchasePlaceType.SPOT_DIAMOND:
                ManagerCommand.instanse.AddCommend("getJewel.php", data, managerData.CommandDelegate_BuyDiamondResult);
                break;
            case PurchasePlaceType.ITEM_BOX:
                ManagerCommand.instanse.AddCommend("buyItemBox.php", data, managerData.CommandDelegate_BuyItemBoxResult);
                break;
            case PurchasePlaceType.WEEKLY_PACK:
                ManagerCommand.instanse.AddCommend("buyLimitTimeItemPack.php", data, managerData.CommandDelegate_BuyLimitTimeItemPackResult);
                break;
            case PurchasePlaceType.PACKAGE_ITEM:
                ManagerCommand.instanse.AddCommend("buyItemPack.php", data, managerData.CommandDelegate_BuyItemPackResult);
                break;
        }
    }

    public List<string> GetProductIds()
    {
        return productIds;
    }

    public List<ProductInfo> GetProductsInfo()
    {
        return productsInfo;
    }

    public List<int> GetGemCountList()
    {
        return gemCountList;
    }

    public List<int> GetFreeGemCountList()
    {
        return freeGemCountList;
    }
}
