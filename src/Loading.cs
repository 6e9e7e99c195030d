/*
 * A persistent loading overlay that fades in with a spine animation. If _loadScreenName is set, it
 * loads the "Empty" scene, then the target scene, resets ManagerMenu, fades out and destroys
 * itself. Update animates the dots of the loading text.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
    /// <summary>
    /// Single live instance; Awake destroys any later copy at once.
    /// </summary>
    public static Loading       instance        = null;
    /// <summary>
    /// With an empty name, Start only fades the overlay in and leaves it up.
    /// </summary>
    public static string        _loadScreenName = string.Empty;

    public UIPanel              _panel          = null;
    public UILabel              _textLoad       = null;

    private SkeletonAnimation   spineBony       = null;

    public UITexture            _textureClipping    = null;

    // 로딩하는 이미지입니다.
    public UITexture            _textureLoading = null;

    /// <summary>
    /// When true, Update cycles the loading texture through numbered frames.
    /// </summary>
    private bool eventLoad = false;

    [SerializeField]
    private GameObject          anchorObj       = null;

    private void Awake()
    {
        if (instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

	private IEnumerator Start () {        
        transform.localPosition = new Vector3( 0, -100, -500);
        float timer = 0;
        // The animation object is created under anchorObj and put on the LOADING layer.
        GameObject go = NGUITools.AddChild(anchorObj, Global._instanse._spineBony);

        // 로딩 이팩트, 동시에 GC된다.
        go.layer        = LayerMask.NameToLayer("LOADING");
        spineBony       = go.GetComponent<SkeletonAnimation>();
        spineBony.transform.localPosition   = new Vector3(0, -80, 0);
        spineBony.transform.localScale      = new Vector3(0.35f, 0.35f, 0.35f);
        spineBony.state.SetAnimation(0, "Lodnig", true);
		_panel.alpha = 0;

        while (timer < 1)
        {
            _panel.alpha = timer;
            // Fades in at four units per second, so roughly a quarter second.
            timer += Global._deltaTime * 4;
            yield return null;
        }

        _panel.alpha = 1;

        if (_loadScreenName.Length > 0)
        {
            yield return new WaitForSeconds(0.5f);
            // The "Empty" scene is loaded first, so the previous scene is gone before the target
            // loads.
            AsyncOperation async = Application.LoadLevelAsync("Empty");
            while (!async.isDone)
            {
                timer += Global._deltaTime;
                yield return null;
            }

            _textureClipping.color = Color.black;
            yield return new WaitForSeconds(1f);

            // 화면 로드.
            yield return null;
            async = Application.LoadLevelAsync(_loadScreenName);
            while (!async.isDone)
            {
                yield return null;
            }

            timer = 0;
            yield return new WaitForSeconds(0.1f);
            
            // ResetScreen receives true only when the target is the "Menu" scene.
            if (_loadScreenName == "Menu")
            {
                ManagerMenu.instance.ResetScreen(true);
            }
            else
            {
                ManagerMenu.instance.ResetScreen(false);
            }
            // Waits two frames after the reset before fading out.
            yield return null;
            yield return null;

            while (timer < 1)
            {
                _panel.alpha = 1 - timer;
                timer += Global._deltaTime * 6;
                yield return null;
            }
            spineBony.gameObject.SetActive(false);
            Destroy(gameObject);
        }
        yield return null;
	}

    private void Update() {
		string str = "LOADING";
		// PingPong gives 0 to 3, rounded to a dot count, e.g. Time.time 0.5 gives 2.5, which
		// RoundToInt turns into 2 dots.
		for (int i= Mathf.RoundToInt( Mathf.PingPong (Time.time * 5, 3)  ); i > 0; --i) {
			str += '.';
		}

        // 5개짜리만.
        if (eventLoad) {
            // (Time.time * 6) % 5 steps through frames 00 to 04 at six frames per second.
            _textureLoading.mainTexture   = Resources.Load("Event/ShiChan/LoadingShinChan/jjangloading" + string.Format("{0:D2}", (int)((Time.time * 6) % 5))) as Texture;
            _textureLoading.MakePixelPerfect();
        }

		_textLoad.text = str;
    }
}
