/*
 * A modal message box that scales and fades in, then reports its OK or close press to a receiver
 * object through SendMessage. It then scales and fades out and destroys itself. Callers set
 * _textureName, _message, receiveObj and the function names before the box's first frame, because
 * Start reads them. The static instance points at the open box until it is destroyed.
 */
using UnityEngine;
using System.Collections;

public class SystemBox : MonoBehaviour {
    public static SystemBox instance = null;
    [System.NonSerialized]
    public Transform _transform = null;
    public Transform _rootTransform = null;
    public UILabel _textTitle = null;
    public UITexture _textureInfo = null;
    public UILabel _textInfo = null;
    public UILabel _textBtnOk = null;

    [System.NonSerialized]
    public string _textureName;
    private Texture _texture;
    /// <summary>
    /// Set by the first button press, so any later press of either button does nothing while the
    /// box closes.
    /// </summary>
    private bool _closing = false;
    [System.NonSerialized]
    public string _message = string.Empty;
    [System.NonSerialized]
    public GameObject receiveObj;
    [System.NonSerialized]
    public string functionYes;
    [System.NonSerialized]
    public string functionClose;
    [System.NonSerialized]
    public UIPanel _panel = null;
    [System.NonSerialized]
    public float alphaSpeed = 3.0f;

    void Awake()
    {
        instance = this;
        _transform = transform;

        _panel = GetComponent<UIPanel>();
        // The panel starts invisible, so nothing shows before CoStartAlpha fades it in.
        _panel.alpha = 0;
    }
    void Start() 
    {
        _texture = Resources.Load("Message/"+_textureName) as Texture;
        _textureInfo.mainTexture = _texture;
        _textureInfo.MakePixelPerfect();

        _textInfo.text = _message;
        _textBtnOk.text = Global._instanse.GetString(EString.Btn_OK);
        _textTitle.text = Global._instanse.GetString(EString.eMessageBox_Title);
        // Starts at 0.7 scale and eases out to full size over 0.4 seconds while the alpha fades
        // in.
        _rootTransform.localScale = new Vector3(0.7f,0.7f,0.7f);


        Hashtable ht = new Hashtable();
        ht.Add("time", 0.4f);
        ht.Add("scale", new Vector3(1.0f, 1.0f, 1.0f));
        ht.Add("delay", 0.01f);
        ht.Add("islocal", true);
        ht.Add("easetype", iTween.EaseType.easeOutBack);
        iTween.ScaleTo(_rootTransform.gameObject, ht);

        StartCoroutine(CoStartAlpha());
    }

    IEnumerator CoStartAlpha()
    {
        yield return null;

        Global.AudioPlay(Global._instanse._audioShowWindow, AudioPriority.eSystem);
        float tiemr = 0;
        while (tiemr < 1)
        {
            tiemr += Global._deltaTimeNoScale*alphaSpeed;
            _panel.alpha = tiemr;
            yield return null;
        }

        _panel.alpha = 1;

        yield return null;
        // OnWindowOpen goes to this object's own components only after the fade ends; no receiver
        // is required.
        SendMessage("OnWindowOpen", SendMessageOptions.DontRequireReceiver);
    }

    IEnumerator CoEndAlpha()
    {
        float tiemr = 0;
        while (tiemr < 1)
        {
            // Fades out at 5 per second, about 0.2 seconds, matching the 0.2-second shrink tween
            // started by SetDestroy.
            tiemr += Global._deltaTimeNoScale* 5;
            _panel.alpha = 1-tiemr;
            yield return null;
        }

        Destroy(gameObject);
    }


	// Update is called once per frame
	void Update () {
	}

    void OnDestroy()
    {
        // Clears the static reference, so SystemBox.instance is null once the box is gone.
        instance = null;
    }

    void BtnOk()
    {
        if (_closing) return;
        _closing = true;
        // receiveObj must be set whenever functionYes is set; the callback receives this box's
        // GameObject as its argument.
        if (functionYes != null)
        {
            receiveObj.SendMessage(functionYes, gameObject, SendMessageOptions.DontRequireReceiver);
        }
        SetDestroy();
    }
    public void BtnClose()
    {
        if (_closing) return;
        _closing = true;
        if (functionClose != null)
        {
            receiveObj.SendMessage(functionClose, gameObject, SendMessageOptions.DontRequireReceiver);
        }
        SetDestroy();
    }

    private void SetDestroy()
    {
        Hashtable ht = new Hashtable();
        ht.Add("time", 0.2f);
        ht.Add("scale", new Vector3(0.7f, 0.7f, 0.7f));
        ht.Add("islocal", true);
        ht.Add("easetype", iTween.EaseType.easeInBack);
        iTween.ScaleTo(_rootTransform.gameObject, ht);

        StartCoroutine(CoEndAlpha());
    }

}
