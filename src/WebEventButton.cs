/*
 * Shows the web-event button with an icon downloaded from the CDN and opens the web event on click
 * after a network check. Init starts the image download and sets a fixed position. OnClick shows a
 * network indicator, waits for the network check to finish, removes the indicator, then opens the
 * web event or a network-error popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WebEventButton : MonoBehaviour 
{
    private const string BUTTON_RESOURCE_PATH = "etcImage/WebEvent/";
    private const string BUTTON_TEXTURE_NAME = "webeventicon";

    [SerializeField]
    private UITexture imgButton;

    private readonly Vector3 BUTTON_POSITION = new Vector3(279f, -169.2f, 0f);       // 버튼 위치

    public void Init()
    {
        SetImage();
        SetPosition();
    }
    // 이미지 세팅
    private void SetImage()
    {
        StartCoroutine(SetImageRoutine());
    }

    private IEnumerator CheckNetworkRoutine()
    {
        Global._instanse.CheckNetwork();

        // Waits each frame until the global network check signals it is done.
        while(!Global._enableNetworkWorkEnd)
        {
            yield return null;
        }

        NetworkBony.RemoveNetworkBony();

        if(Global._enableNetwork)
        {
            ManagerWebEvent.Instance.ClickWebEventButton();
        }
        else
        {
            ManagerCommand.instanse.OpenPopupNetworkError(EString.eMessageBox_ErrorNetwork, string.Empty);
        }
        yield return null;
    }

    private string GetLangPath()
    {
        // Defaults to "En/"; only Japanese, Taiwanese and Thai get their own folders.
        string temp = "En/";
        if (Global.systemLanguage == CurrLang.eJapan)
        {
            temp = "Jp/";
        }
        else if (Global.systemLanguage == CurrLang.eTaiwan)
        {
            temp = "Ta/";
        }
        else if (Global.systemLanguage == CurrLang.eThailand)
        {
            temp = "Th/";
        }

        return temp;
    }

    private IEnumerator SetImageRoutine()
    {
        string langPath = GetLangPath();

        // The path is the CDN address, "/etcImage/WebEvent/", the web version number, "/", the
        // language folder and "webeventicon".
        string path = Global.cdnAddress + "/" + BUTTON_RESOURCE_PATH + ManagerCdn.instanse._cdnData.web_v + "/" +
            langPath + BUTTON_TEXTURE_NAME;
            
        IEnumerator loader = PhotoHelp.WWW_LoadImage(path, false);
        while (loader.MoveNext())
        {
            yield return loader.Current;
        }

        // On a failed download the button keeps its existing texture.
        if (null != loader.Current)
        {
            Texture temp = loader.Current as Texture;

            imgButton.material = null;
            imgButton.mainTexture = temp as Texture2D;
            imgButton.MakePixelPerfect();

            yield return null;
        }
        yield return null;
    }

    private void SetPosition()
    {
        gameObject.transform.localPosition = BUTTON_POSITION;
    }

    public void OnClick()
    {
        NetworkBony.AddNetworkBony(0);
        StartCoroutine(CheckNetworkRoutine());
    }
}
