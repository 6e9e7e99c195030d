/*
 * Immutable record of one gem product, with helpers that format it for a shop cell. They give
 * total gems, a currency-prefixed price, a bonus percentage, an event flag from CDN data, and
 * sprite names chosen by ItemType.
 */
using System;
using UnityEngine;

public class GemShopData
{
    private const string PLUS = "+ ";
    private const string PERCENTAGE = "%";
    private const int DEFAULT_EVENT_STATE = 0;

    /// <summary>
    /// Note that displayPrice comes before price in the parameter list.
    /// </summary>
    public GemShopData(int gemCount, int freeGemCount, string productId, string currency, string displayPrice, string price, ItemType type)
    {
        GemCount = gemCount;
        FreeGemCount = freeGemCount;
        ProductId = productId;
        Currency = currency;
        Price = price;
        DisplayPrice = displayPrice;
        Type = type;
    }

    public int GemCount { get; private set; }

    public int FreeGemCount { get; private set; }

    public string ProductId { get; private set; }

    public string Price { get; private set; }

    public string Currency { get; private set; }

    public string DisplayPrice { get; private set; }

    public ItemType Type { get; private set; }

    public string GetTotalGemCount()
    {
        return (GemCount + FreeGemCount).ToString();
    }

    public string GetDisplayPrice()
    {
        // Only the symbol depends on language: Japanese gets ¥ and every other language gets $, so
        // "1.99" becomes "$1.99".
        return Global.systemLanguage == CurrLang.eJapan ? "¥" + DisplayPrice : "$" + DisplayPrice;
    }

    public string GetBonusRates()
    {
        // Floors the free share of the base gems: 120 gems with 25 free gives 20.83, shown as "+
        // 20%".
        return PLUS + Mathf.FloorToInt(100f * ((float)FreeGemCount / (float)GemCount)) + PERCENTAGE;
    }

    public bool IsEvent()
    {
        // DEFAULT items follow dE and every other type follows isSpecialGem; either flag counts as
        // an event when nonzero.
        return Type == ItemType.DEFAULT ? DEFAULT_EVENT_STATE != ManagerCdn.instanse._cdnData.dE : 0 != ManagerCdn.instanse._cdnData.isSpecialGem;
    }

    public String GetEventSpriteName()
    {
        string spriteName = string.Empty;
        switch (Type)
        {
            case ItemType.DEFAULT:
                spriteName = "sale_A";
                break;
            case ItemType.SPECIAL:
                spriteName = "sale_special";
                break;
        }
        return spriteName;
    }

    public String GetIconSpriteName()
    {
        string spriteName = string.Empty;
        switch (Type)
        {
            case ItemType.DEFAULT:
                spriteName = "shop_diamond";
                break;
            case ItemType.SPECIAL:
                spriteName = "gem_special";
                break;
        }
        return spriteName;
    }

    public String GetBackgroundSpriteName()
    {
        string spriteName = string.Empty;
        switch (Type)
        {
            case ItemType.DEFAULT:
                spriteName = "framein_color1";
                break;
            case ItemType.SPECIAL:
                spriteName = "framein_color4";
                break;
        }
        return spriteName;
    }

    /// <summary>
    /// NONE and POPULAR share values with DEFAULT and SPECIAL, so the sprite switches treat them
    /// alike. Any other value yields an empty sprite name.
    /// </summary>
    public enum ItemType
    {
        DEFAULT = 0,
        SPECIAL = 1,
        NONE = DEFAULT,
        POPULAR = SPECIAL
    }
}
