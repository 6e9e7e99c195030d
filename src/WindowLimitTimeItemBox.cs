/*
 * Shows a limited-time item box purchase window. Awake registers the static instance and fills the
 * buy and deadline labels. Start assigns the box textures from ItemBoxManager and requests product
 * ids for the ITEM_BOX place. Buying stores a language-dependent price string on ManagerData and
 * then calls PurchaseManager.OnPurchase, and DisableButton lets other code grey out the buy
 * button. Closing or a scene load destroys the window through ManagerMenu, and OnDestroy clears
 * instance and unloads unused assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowLimitTimeItemBox : WindowBase
{
    [SerializeField] UITexture titleTexture;
    [SerializeField] UITexture backgroundTexture;
    [SerializeField] UITexture priceTexture;
    [SerializeField] UITexture descriptionMainTexture;
    [SerializeField] UITexture descriptionSubTexture;
    [SerializeField] UITexture bonusTexture;
    [SerializeField] UILabel limitedTimeLabel;
    [SerializeField] UILabel BuyButtonLabel;
    [SerializeField] UISprite buttonBG;
    [SerializeField] GameObject buyButtonObj;

    public static WindowLimitTimeItemBox instance = null;

    void Awake()
    {
        base.Awake();
        instance = this;
        _transform = transform;

        BuyButtonLabel.text = Global._instanse.GetString(EString.Btn_Buy);
        // The "[0]" placeholder in the localized text is replaced with the deadline date from
        // GetEventTime.
        limitedTimeLabel.text = Global._instanse.GetString(EString.EventItemPack_LimitTime).Replace("[0]", GetEventTime());
    }

    private IEnumerator Start()
    {
        base.Start();

        SetImage();
        MonoSingleton<PurchaseManager>.Instance.ProductIdsRequest(PurchaseManager.PurchasePlaceType.ITEM_BOX, null);


        yield return null;
    }


    void OnDestroy()
    {
        instance = null;

        // Runs once the window is gone, so Unity can unload assets that nothing references any
        // more.
        Resources.UnloadUnusedAssets();
    }

    string GetEventTime()
    {
        // ItemBoxManager supplies the raw limit, which Global.GetDateTime turns into a DateTime;
        // only its year.month.day part is shown.
        var time = ItemBoxManager.Instance.GetLimitedTime();
        var limitTime = Global.GetDateTime(time);
        string limitStr = limitTime.ToString("yyyy.MM.dd");
        return limitStr;
    }

    void BtnBuy()
    {
        // The tap is ignored when Global.CanClickButton refuses it. InitClickTime then resets the
        // shared click timer, so rapid repeat taps are filtered out.
        if (!Global.CanClickButton()) return;

        Global.InitClickTime();

        // The price string on ManagerData differs between the Japanese language setting and every
        // other language, and it is stored before OnPurchase is called.
        if (Global.systemLanguage == CurrLang.eJapan)
        {
            MonoSingleton<ManagerData>.Instance.buyJewelPrice = "6100";
        }
        else
        {
            MonoSingleton<ManagerData>.Instance.buyJewelPrice = "44.86";
        }
        MonoSingleton<PurchaseManager>.Instance.OnPurchase(null);
    }

    public void DisableButton()
    {
        buyButtonObj.GetComponent<BoxCollider>().enabled = false;
        // Disabling the collider stops taps from reaching the button, and the grey sprite shows
        // that state.
        buttonBG.spriteName = "BT_middle4_gray";
    }


    // ========================================================================
    /* ボタン系 */
    // ========================================================================
    void BtnClose()
    {
        ManagerMenu.instance.DestroyWindow(this, false, null);
    }

    /// <summary>
    /// Any scene load removes the window; it passes true where the close button passes false.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true, null);
    }

    void SetImage()
    {
        backgroundTexture.mainTexture = (Texture)ItemBoxManager.Instance.GetBackgroundTexture();
        titleTexture.mainTexture = (Texture)ItemBoxManager.Instance.GetTitleTexture();
        descriptionMainTexture.mainTexture = (Texture)ItemBoxManager.Instance.GetDescriptionMainTexture();
        priceTexture.mainTexture = (Texture)ItemBoxManager.Instance.GetPriceTexture();
        bonusTexture.mainTexture = (Texture)ItemBoxManager.Instance.GetBonusTexture();
        descriptionSubTexture.mainTexture = (Texture)ItemBoxManager.Instance.GetDescriptionSubTexture();

        // MakePixelPerfect runs after every texture is assigned, so each widget resizes to its
        // texture's native size.
        backgroundTexture.MakePixelPerfect();
        titleTexture.MakePixelPerfect();
        descriptionMainTexture.MakePixelPerfect();
        priceTexture.MakePixelPerfect();
        bonusTexture.MakePixelPerfect();
        descriptionSubTexture.MakePixelPerfect();
    }
}
