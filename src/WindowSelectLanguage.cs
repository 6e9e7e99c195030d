/*
 * Lets the player pick a display language by check mark and then applies it. The pick buttons only
 * change the pending _selectLang and redraw the checks. BtnSelectLang closes the window when
 * nothing changed, and otherwise calls the matching Set method. In the logo scene (_logoSceen
 * true) that method applies the language at once through SetLangImage. Elsewhere it asks for
 * confirmation in a WindowMessage whose yes button names a BtnReboot method; that method stores
 * the choice in PlayerPrefs, reloads the text and reboots.
 */
using System;
using UnityEngine;

public class WindowSelectLanguage : WindowBase
{
    public static WindowSelectLanguage instance = null;
    public Transform _transform;

    public UISprite[] _listCheck;
    public UILabel _textTitle;
    public UILabel _textMessage;
    public UILabel _textSelectLanguage;

    /// <summary>
    /// The pending choice shown by the check marks. It becomes Global.systemLanguage only when a
    /// Set or BtnReboot method applies it.
    /// </summary>
    public CurrLang _selectLang;

    [NonSerialized]
    public bool _logoSceen;

    //이벤트 쓰로틀
    float clickTime = 0;
    float clickTimeSelLang = 0;



    void Awake()
    {
        base.Awake();
        instance = this;
        _transform = transform;
    }

    void Start()
    {
        base.Start();

        // The pending choice starts at the current language, so confirming without picking just
        // closes the window.
        _selectLang = Global.systemLanguage;
        Reflesh();
        _textSelectLanguage.text = Global._instanse.GetString(EString.Btn_OK);
    }

    void Reflesh()
    {
        for (int i = 0; i < _listCheck.Length; ++i )
        {
            // Relies on _listCheck being ordered by CurrLang value. Only the check at index
            // (int)_selectLang is enabled, and a value at or past the array length enables none.
            if (i == (int)_selectLang)
            {
                _listCheck[i].enabled = true;
            }
            else
            {
                _listCheck[i].enabled = false;
            }
        }

        _textTitle.text = Global._instanse.GetString(EString.eLanguage_Title);
        _textMessage.text = Global._instanse.GetString(EString.eLanguage_Message);

    }

    void SetLangImage()
    {
        // Stores the already set Global.systemLanguage under "_language_" and reloads the strings,
        // without the reboot used outside the logo scene.
        PlayerPrefs.SetInt("_language_", (int)Global.systemLanguage);
        Global._instanse.ReLoadText();
        BtnClose();
    }

    void BtnRebootJ()
    {
        // Each BtnReboot method is named as the yes callback in its matching Set method. It saves
        // PlayerPrefs explicitly before ManagerCommand.ReBoot so the choice is written before the
        // restart.
        Global.systemLanguage = CurrLang.eJapan;
        PlayerPrefs.SetInt("_language_", (int)Global.systemLanguage);
        PlayerPrefs.Save();
        Global._instanse.ReLoadText();
        ManagerCommand.ReBoot();
    }

    void BtnRebootE()
    {
        Global.systemLanguage = CurrLang.eEng;
        PlayerPrefs.SetInt("_language_", (int)Global.systemLanguage);
        PlayerPrefs.Save();
        Global._instanse.ReLoadText();
        ManagerCommand.ReBoot();
    }

    void BtnRebootTa()
    {
        Global.systemLanguage = CurrLang.eTaiwan;
        PlayerPrefs.SetInt("_language_", (int)Global.systemLanguage);
        PlayerPrefs.Save();
        Global._instanse.ReLoadText();
        ManagerCommand.ReBoot();
    }

    void BtnRebootTh()
    {
        Global.systemLanguage = CurrLang.eThailand;
        PlayerPrefs.SetInt("_language_", (int)Global.systemLanguage);
        PlayerPrefs.Save();
        Global._instanse.ReLoadText();
        ManagerCommand.ReBoot();
    }

    void BtnRebootKr()
    {
        Global.systemLanguage = CurrLang.eKorean;
        PlayerPrefs.SetInt("_language_", (int)Global.systemLanguage);
        PlayerPrefs.Save();
        Global._instanse.ReLoadText();
        ManagerCommand.ReBoot();
    }

    void BtnSetJp()
    {
        // Half-second throttle on clickTime, shared by all five pick buttons.
        if (Time.time - clickTime < 0.5f)
        {
            return;
        }
        clickTime = Time.time;

        _selectLang = CurrLang.eJapan;
        Reflesh();
    }

    void BtnSetEn()
    {
        if (Time.time - clickTime < 0.5f)
        {
            return;
        }
        clickTime = Time.time;

        _selectLang = CurrLang.eEng;
        Reflesh();
    }

    void BtnSetTa()
    {
        if (Time.time - clickTime < 0.5f)
        {
            return;
        }
        clickTime = Time.time;

        _selectLang = CurrLang.eTaiwan;
        Reflesh();
    }

    void BtnSetTh()
    {
        if (Time.time - clickTime < 0.5f)
        {
            return;
        }
        clickTime = Time.time;

        _selectLang = CurrLang.eThailand;
        Reflesh();
    }

    void BtnSetKr()
    {
        if (Time.time - clickTime < 0.5f)
        {
            return;
        }
        clickTime = Time.time;

        _selectLang = CurrLang.eKorean;
        Reflesh();
    }

    void SetKr()
    {
        // Outside the logo scene the change waits for confirmation, and the yes callback reboots
        // with the new language. In the logo scene the language is set and applied right away.
        if (_logoSceen == false)
        {
            WindowMessage msg = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
            msg._message = Global._instanse.GetString(EString.eMessageBox_ChangeLanguage);
            msg.receiveObj = this.gameObject;
            msg.functionYes = "BtnRebootKr";
        }
        else
        {
            Global.systemLanguage = CurrLang.eKorean;
            SetLangImage();
        }
    }

    void SetTh()
    {
        if (_logoSceen == false)
        {
            WindowMessage msg = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
            msg._message = Global._instanse.GetString(EString.eMessageBox_ChangeLanguage);
            msg.receiveObj = this.gameObject;
            msg.functionYes = "BtnRebootTh";
        }
        else
        {
            Global.systemLanguage = CurrLang.eThailand;
            SetLangImage();
        }
    }

    void SetTa()
    {
        if (_logoSceen == false)
        {
            WindowMessage msg = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
            msg._message = Global._instanse.GetString(EString.eMessageBox_ChangeLanguage);
            msg.receiveObj = this.gameObject;
            msg.functionYes = "BtnRebootTa";
        }
        else
        {
            Global.systemLanguage = CurrLang.eTaiwan;
            SetLangImage();
        }
    }

    void SetJp()
    {
        if (_logoSceen == false)
        {
            WindowMessage msg = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
            msg._message = Global._instanse.GetString(EString.eMessageBox_ChangeLanguage);
            msg.receiveObj = this.gameObject;
            msg.functionYes = "BtnRebootJ";
        }
        else
        {
            Global.systemLanguage = CurrLang.eJapan;
            SetLangImage();
        }
    }

    void SetEn()
    {
        if (_logoSceen == false)
        {
            WindowMessage msg = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
            msg._message = Global._instanse.GetString(EString.eMessageBox_ChangeLanguage);
            msg.receiveObj = this.gameObject;
            msg.functionYes = "BtnRebootE";
        }
        else
        {
            Global.systemLanguage = CurrLang.eEng;
            SetLangImage();
        }
    }

    void OnDestroy()
    {
        instance = null;
    }

    void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true);
    }

    void BtnClose()
    {
        // In the logo scene the current language is written to PlayerPrefs even when it did not
        // change.
        if (_logoSceen)
        {
            PlayerPrefs.SetInt("_language_", (int)Global.systemLanguage);
        }
        ManagerMenu.instance.DestroyWindow(this);
    }

    void BtnSelectLang()
    {
        if (Time.time - clickTimeSelLang < 0.5f)
        {
            return;
        }
        clickTimeSelLang = Time.time;

        if (Global.systemLanguage == _selectLang)
        {
            BtnClose();
            return;
        }

        // Calls the Set method for the pending language; a CurrLang value without a branch here
        // leaves the window open.
        if (_selectLang == CurrLang.eEng)
        {
            SetEn();
        }
        else if (_selectLang == CurrLang.eJapan)
        {
            SetJp();
        }
        else if (_selectLang == CurrLang.eTaiwan)
        {
            SetTa();
        }
        else if (_selectLang == CurrLang.eThailand)
        {
            SetTh();
        }
        else if (_selectLang == CurrLang.eKorean)
        {
            SetKr();
        }

    }
}
