/*
 * Base for a gem shop cell bound to data of type T. SetData stores the data, then pulls every
 * display value through the abstract getters into the serialized sprites and labels. The event
 * sprite is shown only when IsEvent is true. Subclasses read the protected data field, which is
 * set before any getter runs, and may override the empty OnClick.
 */
using UnityEngine;

public abstract class GemShopBaseItem<T> : MonoBehaviour
{
    [SerializeField] private UISprite eventSprite;
    [SerializeField] private UISprite iconSprite;
    [SerializeField] private UISprite backgroundSprite;
    [SerializeField] private UILabel gemCountLabel;
    [SerializeField] private UILabel bonusRatesLabel;
    [SerializeField] private UILabel priceLabel;

    protected T data;

    public virtual void OnClick()
    {

    }

    /// <summary>
    /// Calling it again rebinds the cell, overwriting every widget.
    /// </summary>
    public void SetData(T data)
    {
        this.data = data;

        SetEvent(GetEventSpriteName());
        SetIcon(GetIconSpriteName());
        SetBackground(GetBackgroundSpriteName());
        SetDisplayPrice(GetDisplayPrice());
        SetTotalGemCount(GetTotalGemCount());
        SetBonusRates(GetBonusRates());

        OnEnableEvent(IsEvent());
    }

    protected abstract string GetEventSpriteName();
    protected abstract string GetIconSpriteName();
    protected abstract string GetBackgroundSpriteName();
    protected abstract string GetDisplayPrice();
    protected abstract string GetTotalGemCount();
    protected abstract string GetBonusRates();
    protected abstract bool IsEvent();

    /// <summary>
    /// Only the event sprite is resized with MakePixelPerfect; the icon and background keep their
    /// widget size.
    /// </summary>
    private void SetEvent(string spriteName)
    {
        eventSprite.spriteName = spriteName;
        eventSprite.MakePixelPerfect();
    }

    private void SetIcon(string spriteName)
    {
        iconSprite.spriteName = spriteName;
    }

    private void SetBackground(string spriteName)
    {
        backgroundSprite.spriteName = spriteName;
    }

    private void SetDisplayPrice(string price)
    {
        priceLabel.text = price;
    }

    private void SetTotalGemCount(string totalGemCount)
    {
        gemCountLabel.text = totalGemCount;
    }

    private void SetBonusRates(string gemCount)
    {
        bonusRatesLabel.text = gemCount;
    }

    private void OnEnableEvent(bool enable)
    {
        eventSprite.gameObject.SetActive(enable);
    }
}
