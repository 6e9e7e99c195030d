/*
 * Shows an in-game web event page. Init sets up a shared cipher and key bytes and loads a button
 * prefab, CreateButton places that button under the world's top anchor, and ClickWebEventButton
 * opens a UniWebView whose URL carries the member id and CDN version encrypted by GetEncript. Init
 * must run before any URL is built, because GetEncript reads webPassBytes. Callbacks from the web
 * view clear the loading indicator and the stored view, and an "episode" message sends a server
 * command whose OK result opens the episode page in the external browser.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

public class ManagerWebEvent : MonoSingleton<ManagerWebEvent>
{
    /// <summary>
    /// Static, so the block size, key size, ECB mode and zero padding set in Init apply to every
    /// later encryption.
    /// </summary>
    static RijndaelManaged RijndaelCipher = new RijndaelManaged();
    const string BUTTON_OBJECT_PATH = "Prefab/WebEvent/btnWebEvent";
    const string EPISODE_VIEW_COMMAND = "episodeView.php";

    /// <summary>
    /// Holds the key bytes XORed with 38; GetEncript XORs them again to get the plain ASCII bytes
    /// back before use.
    /// </summary>
    byte[] webPassBytes;
    GameObject objWebEventButton;
    WebEventButton eventButton;
    private UniWebView uniWebView;

    protected override void Awake()
    {
        base.Awake();
        // Keeps this manager, and the view it holds, alive across scene loads.
        GameObject.DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
        string rk;
        rk = "_XXX";
        rk = rk.Insert(0, "_KEY");
        rk = rk.Insert(0, "_PASS");
        rk = rk.Insert(0, "WEB");

        // GetEncript passes the key bytes as both key and IV, so the key must be 16 bytes to match
        // the 128-bit block size.
        RijndaelCipher.BlockSize = 128;
        RijndaelCipher.KeySize = 128;
        RijndaelCipher.Mode = CipherMode.ECB;
        RijndaelCipher.Padding = PaddingMode.Zeros;
        webPassBytes = Encoding.ASCII.GetBytes(rk);

        for (int i = 0; i < webPassBytes.Length; i++)
        {
            webPassBytes[i] = (byte)(webPassBytes[i] ^ 38);
        }

        objWebEventButton = Resources.Load(BUTTON_OBJECT_PATH) as GameObject;
    }

    public void CreateButton()
    {
        eventButton = NGUITools.AddChild(ManagerWorld.instanse.anchorUpObj.gameObject, objWebEventButton).GetComponent<WebEventButton>();
        eventButton.Init();
    }

    public void ClickWebEventButton()
    {
        // Only one view is open at a time; both Close overloads reset the field to null, so a
        // later click can open it again.
        if (uniWebView == null)
        {
            // Loading indicator, removed in OnLoadComplete whether or not the load succeeded.
            NetworkBony.AddNetworkBony(0.0f);

            uniWebView = CreateWebView();

            uniWebView.url = GetURL();

            uniWebView.OnLoadComplete += OnLoadComplete;
            uniWebView.OnReceivedMessage += OnReceivedMessage;
            uniWebView.zoomEnable = false;
            uniWebView.Load();
        }
    }

    public string GetURL()
    {
        string _langStr = string.Empty;
        if (Global.systemLanguage == CurrLang.eJapan)
        {
            _langStr = "Jp/";
        }
        else if (Global.systemLanguage == CurrLang.eTaiwan)
        {
            _langStr = "Ta/";
        }
        else if (Global.systemLanguage == CurrLang.eThailand)
        {
            _langStr = "Th/";
        }
        else
        {
            _langStr = "En/";
        }

        // Only mid and cv are encrypted; lang comes from GetUrlLang, which falls back to En for
        // any language other than the three listed.
        string _url = ManagerCdn.instanse._cdnData.web_url + "/" + ManagerCdn.instanse._cdnData.web_file + ".php?mid=" + GetEncriptMid() +
                                                                                                        "&cv=" + GetEncriptCdnVersion() +
                                                                                                        "&lang=" + GetUrlLang();
        return _url;
    }

    string GetUrlLang()
    {
        if (Global.systemLanguage == CurrLang.eJapan)
        {
            return "Jp";
        }
        else if (Global.systemLanguage == CurrLang.eTaiwan)
        {
            return "Ta";
        }
        else if (Global.systemLanguage == CurrLang.eThailand)
        {
            return "Th";
        }
        return "En";
    }

    public string GetEncriptMid()
    {
        return GetEncript(MonoSingleton<ManagerData>.Instance._myProfile._mid);
    }

    public string GetEncriptCdnVersion()
    {
        return GetEncript(ManagerCdn.instanse._cdnData.cdnversion.ToString());
    }

    public string GetEncript(string inData)
    {
        byte[] data = Encoding.UTF8.GetBytes(inData);

        byte[] key2 = new byte[webPassBytes.Length];
        // XOR with 38 undoes the XOR done in Init, so each stored byte b^38 becomes b again.
        for (int i = 0; i < webPassBytes.Length; i++)
        {
            key2[i] = (byte)(webPassBytes[i] ^ 38);
        }

        ICryptoTransform encryptor = RijndaelCipher.CreateEncryptor(key2, key2);

        MemoryStream encryptedTextStream = new MemoryStream();
        CryptoStream encryptStream = new CryptoStream(encryptedTextStream, encryptor, CryptoStreamMode.Write);
        encryptStream.Write(data, 0, data.Length);
        // With zero padding, a 5-byte id fills one 16-byte block, and Base64 turns those 16 bytes
        // into 24 characters ending in "==".
        encryptStream.FlushFinalBlock();

        byte[] encryptedBytes = encryptedTextStream.ToArray();
        encryptedTextStream.Close();
        encryptStream.Close();

        String encryptedText = Convert.ToBase64String(encryptedBytes);
        // Only '+' is swapped, so it is not read as a space in the query string; '/' and '=' are
        // left as they are.
        encryptedText = encryptedText.Replace('+', '_');
        return encryptedText;
    }

    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success)
        {
            webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
        }
        else
        {
            Debug.Log("Something wrong in webview loading: " + errorMessage);
            // Destroys the failed view and clears the field, so the button can try again.
            Close(webView);
        }

        NetworkBony.RemoveNetworkBony();
    }

    public void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        if (message.path == "close")
        {
            Close(webView);
        }

        if (message.path == "episode")
        {
            NetworkBony.AddNetworkBony(0.0f);
            string _param = string.Empty;
            // The parameter starts with a comma; a web_v of 3 gives ",3".
            _param = _param + "," + ManagerCdn.instanse._cdnData.web_v;
            ManagerCommand.instanse.AddCommend(EPISODE_VIEW_COMMAND, _param, CommandDelegateEpisodeView, 0.5f);
        }
    }

    public void CommandDelegateEpisodeView(int inResult, string inData, int inCaching)
    {
        // The indicator added for the episode message is removed only on the OK result.
        if (inResult == (int)CommandResult.RESULT_1_OK)
        {
            NetworkBony.RemoveNetworkBony();
            Application.OpenURL(ManagerCdn.instanse._cdnData.web_episode);
        }
    }

    /// <summary>
    /// Unlike the overload below, this also removes the loading indicator, if NetworkBony.instance
    /// still exists.
    /// </summary>
    private void Close()
    {
        if (uniWebView != null)
        {
            uniWebView.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
            Destroy(uniWebView);
            uniWebView = null;

            if (NetworkBony.instance != null)
            {
                NetworkBony.RemoveNetworkBony();
            }
        }
    }

    private void Close(UniWebView inWebView)
    {
        // Takes the view from the callback and leaves the loading indicator alone.
        inWebView.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
        Destroy(inWebView);
        uniWebView = null;
    }

    private UniWebView CreateWebView()
    {
        GameObject webViewGameObject = new GameObject("WebView");

        UniWebView webView = webViewGameObject.AddComponent<UniWebView>();
        webView.toolBarShow = false;

        return webView;
    }

    private void OnApplicationPause(bool pause)
    {
        // Unity calls this on both pause and resume; the flag is ignored, so any open view closes
        // either way.
        Close();
    }
}
