/*
 * Binds GemShopBaseItem to GemShopData by passing each display getter to the same-named data
 * method, and starts a purchase on click.
 */
using UnityEngine;

public class GemShopItem : GemShopBaseItem<GemShopData>
{
    public override void OnClick()
    {
        // Sends the raw Price, not the formatted DisplayPrice, to the PurchaseManager singleton
        // along with ProductId and Currency.
        MonoSingleton<PurchaseManager>.Instance.OnPurchase(data.ProductId, data.Currency, data.Price);
    }

    protected override string GetEventSpriteName()
    {
        return data.GetEventSpriteName();
    }

    protected override string GetIconSpriteName()
    {
        return data.GetIconSpriteName();
    }

    protected override string GetBackgroundSpriteName()
    {
        return data.GetBackgroundSpriteName();
    }

    protected override string GetDisplayPrice()
    {
        return data.GetDisplayPrice();
    }

    protected override string GetTotalGemCount()
    {
        return data.GetTotalGemCount();
    }

    protected override string GetBonusRates()
    {
        return data.GetBonusRates();
    }

    protected override bool IsEvent()
    {
        return data.IsEvent();
    }
}
