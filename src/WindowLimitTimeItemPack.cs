/*
 * Shows the limited-time item pack offer. Awake fills the buy and deadline labels. Start moves six
 * textures handed over by ManagerWorld into the UI, sets the buy button's state from whether
 * ManagerData still reports time left, and requests product ids for the WEEKLY_PACK place. The buy
 * button stores a language-dependent price string on ManagerData and calls
 * PurchaseManager.OnPurchase. RefleshEnableUI and EnableUI are public, so other code can re-check
 * or force the button state. Closing or a scene load destroys the window via ManagerMenu, and
 * OnDestroy clears the static instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowLimitTimeItemPack : WindowBase
{
    [System.NonSerialized]
    public Transform _transform;

    public UITexture _imgTitle;            //タイトル
    public UITexture _imgBG;               //背景
    public UITexture _imgPrice;            //値段
    public UITexture _imgMsg01;            //緑の帯
    public UITexture _imgMsg02;            //蒸気砲、蒸気船
    public UITexture _imgCloverItemMsg;    //ぞうきん砲(塗料)
    public UILabel _textLimitTime;        //但し文
    public UILabel _textBtnBuy;           //購入ボタンラベル
    public UISprite _imgBtnBG;            //購入ボタンBG
    public GameObject _objBtnBuy;         //購入ボタンオブジェクト

    public float _eventTime;              //残り時間[sec]
    int eventType = 0;
    string path;

    public static WindowLimitTimeItemPack instance = null;

    void Awake()
    {
        base.Awake();
        instance = this;
        _transform = transform;

        _textBtnBuy.text = Global._instanse.GetString(EString.Btn_Buy);
        _textLimitTime.text = Global._instanse.GetString(EString.EventItemPack_LimitTime).Replace("[0]", GetEventTime());
    }

    private IEnumerator Start()
    {
        base.Start();
        SetImage();
        RefleshEnableUI();
        MonoSingleton<PurchaseManager>.Instance.ProductIdsRequest(PurchaseManager.PurchasePlaceType.WEEKLY_PACK, null);
        yield return null;
    }

    /// <summary>
    /// Can be called again after the window is open; CheckLimitTimeItemPackTime picks between the
    /// active and the grey button.
    /// </summary>
    public void RefleshEnableUI()
    {
        //残り時間があったら
        if (MonoSingleton<ManagerData>.Instance.CheckLimitTimeItemPackTime())
        {
            EnableUI(true);
        }
        //無かったら
        else
        {
            EnableUI(false);
        }
    }

    public void EnableUI(bool enable)
    {
        if (enable)
        {
            // Enabling restores both the collider and the normal sprite, so EnableUI(false)
            // followed by EnableUI(true) fully reverses the grey state.
            _objBtnBuy.GetComponent<BoxCollider>().enabled = true;
            _imgBtnBG.spriteName = "butTile1";
        }
        else
        {
            _objBtnBuy.GetComponent<BoxCollider>().enabled = false;
            _imgBtnBG.spriteName = "BT_middle4_gray";
        }
    }

    void OnDestroy()
    {
        instance = null;
    }


    string GetEventTime()
    {
        // ManagerData holds the pack deadline; Global.GetDateTime converts it, and only its
        // year.month.day part goes into the label.
        var time = MonoSingleton<ManagerData>.Instance.GetLimitTimeItemPackLimitTime();
        var limitTime = Global.GetDateTime(time);
        string limitStr = limitTime.ToString("yyyy.MM.dd");

        return limitStr;
    }

    // ========================================================================
    /* ボタン系 */
    // ========================================================================
    void BtnBuy()
    {
        // Taps that Global.CanClickButton refuses are dropped; an accepted tap restarts the shared
        // click timer.
        if (!Global.CanClickButton()) return;

        Global.InitClickTime();

        // The price string differs between the Japanese language setting and all others, and it is
        // set before OnPurchase runs.
        if (Global.systemLanguage == CurrLang.eJapan)
        {
            MonoSingleton<ManagerData>.Instance.buyJewelPrice = "1200";
        }
        else
        {
            MonoSingleton<ManagerData>.Instance.buyJewelPrice = "9.27";
        }
        MonoSingleton<PurchaseManager>.Instance.OnPurchase(null);
    }

    void BtnClose()
    {
        ManagerMenu.instance.DestroyWindow(this, false, null);
    }

    void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true, null);
    }

    //テクスチャ設定
    void SetImage()
    {
        // Each texture is taken from ManagerWorld, sized to its native size, and then its
        // ManagerWorld field is set to null. A later window therefore gets null textures unless
        // ManagerWorld is given them again first.
        _imgBG.mainTexture = ManagerWorld.instanse.limitTimeItemPackBG as Texture;
        _imgBG.MakePixelPerfect();
        ManagerWorld.instanse.limitTimeItemPackBG = null;

        _imgTitle.mainTexture = ManagerWorld.instanse.limitTimeItemPackTitle as Texture;
        _imgTitle.MakePixelPerfect();
        ManagerWorld.instanse.limitTimeItemPackTitle = null;

        _imgPrice.mainTexture = ManagerWorld.instanse.limitTimeItemPackPrice as Texture;
        _imgPrice.MakePixelPerfect();
        ManagerWorld.instanse.limitTimeItemPackPrice = null;

        _imgCloverItemMsg.mainTexture = ManagerWorld.instanse.limitTimeItemPackCloverItemMsg as Texture;
        _imgCloverItemMsg.MakePixelPerfect();
        ManagerWorld.instanse.limitTimeItemPackCloverItemMsg = null;

        _imgMsg01.mainTexture = ManagerWorld.instanse.limitTimeItemPackMsg01 as Texture;
        _imgMsg01.MakePixelPerfect();
        ManagerWorld.instanse.limitTimeItemPackMsg01 = null;

        _imgMsg02.mainTexture = ManagerWorld.instanse.limitTimeItemPackMsg02 as Texture;
        _imgMsg02.MakePixelPerfect();
        ManagerWorld.instanse.limitTimeItemPackMsg02 = null;
    }
}
