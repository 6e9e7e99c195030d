/*
 * Loads images by name from a CDN path built from a language folder, and caches each one locally.
 * The cache file name is a hash of the CDN path plus ".png". Each load checks that local file
 * first and falls back to a WWW download, which is then saved as PNG. A single load fills one
 * shared texture, read back with GetTexture. A name-array load fills a dictionary keyed by file
 * name and calls OnDone once every name is present. The OnDone and OnFail callbacks are shared
 * fields, and each is cleared after it fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ImageLoader : MonoBehaviour
{
    const string IMAGE_FILE_EXTENTION = ".png";

    Texture2D texture;
    Dictionary<string, Texture2D> textures;

    System.Action OnDone;
    System.Action OnFail;
    private static ImageLoader instance;

    /// <summary>
    /// Uses the existing component if there is one. Otherwise it creates a GameObject that persists
    /// across scene loads.
    /// </summary>
    public static ImageLoader Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Object.FindObjectOfType<ImageLoader>();
                if (instance == null)
                {
                    var obj = new GameObject(typeof(ImageLoader).Name);
                    GameObject.DontDestroyOnLoad(obj);
                    instance = obj.AddComponent<ImageLoader>();
                }
            }
            return instance;
        }
    }

    private void Awake() 
    {
        // A later ImageLoader's Awake replaces the stored instance.
        instance = this.GetComponent<ImageLoader>();
        TextureInit();
        textures = new Dictionary<string, Texture2D>();
    }

    void TextureInit()
    {
        texture = null;
        texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
        texture.filterMode = FilterMode.Trilinear; //임티라인필터
    }

    //파일이름이랑 확장자 붙여서 받아오기
    public void LoadImage(string path, string extPath, string fileName, System.Action onDone, System.Action onFail = null)
    {
        // A null callback leaves the previously stored one in place, so an older callback can fire
        // for this call.
        if (onDone != null)
            OnDone = onDone;

        if (onFail != null)
            OnFail = onFail;

        StartCoroutine(DoLoadImage(path, extPath, fileName));
    }

    #region string fileName []
    public void LoadImage(string path, string extPath, string[] fileNames, System.Action onDone, System.Action onFail = null)
    {
        if (onDone != null)
            OnDone = onDone;

        if (onFail != null)
            OnFail = onFail;

        StartCoroutine(DoLoadImage(path, extPath, fileNames));
    }
    //텍스춰 로드하기
    IEnumerator DoLoadImage(string path, string extPath, string fileName)
    {
        if (path.Length > 0)
        { 
            string imageFileName = Global.GetHashfromText(GetCdnPath(path, extPath, fileName)) + IMAGE_FILE_EXTENTION;

            // Creates a new texture, so an earlier result read through GetTexture is not
            // overwritten by this load.
            ResetTexture();

            //로컬에 있는지 보고
            if (System.IO.File.Exists(GetLocalPath(imageFileName)))
            {
                texture.LoadImage(NGUITools.Load(imageFileName));

                // The coroutine only stops here when OnDone is set. Otherwise it falls through to
                // the end.
                if (OnDone != null)
                {
                    OnDone();
                    OnDone = null;

                    yield break;
                }
            }
            else
            {
                string url = GetCdnPath(path, extPath, fileName) + IMAGE_FILE_EXTENTION;

                WWW file = new WWW(url);

                yield return file;

                if (file.error == null && file.texture != null)
                {
                    texture = file.texture;
                    // The file is saved under the same hashed name the local check looks for, so
                    // the next request for this path reads the cached copy.
                    NGUITools.Save(Global.GetHashfromText(GetCdnPath(path, extPath, fileName)) + IMAGE_FILE_EXTENTION, texture.EncodeToPNG());

                    if (OnDone != null)
                    {
                        OnDone();
                        OnDone = null;


                    }
                }
                else
                {
                    if (OnFail != null)
                    {
                        OnFail();
                        OnFail = null;
                    }
                }

                file.Dispose();
            }
        }
    }

    IEnumerator DoLoadImage(string path, string extPath, string[] fileNames)
    {
        if (path.Length > 0)
        {
            // Names are handled one at a time, each waiting for its download before the next
            // begins.
            for (int i=0;i<fileNames.Length;i++)
            { 
                string imageFileName = Global.GetHashfromText(GetCdnPath(path, extPath, fileNames[i])) + IMAGE_FILE_EXTENTION;

                // A new texture per name gives each dictionary entry its own Texture2D instead of
                // one shared object.
                ResetTexture();

                //로컬에 있는지 보고
                if (System.IO.File.Exists(GetLocalPath(imageFileName)))
                {
                    texture.LoadImage(NGUITools.Load(imageFileName));
                    // Dictionary.Add throws if the name is already a key, for example a name
                    // repeated in the array or one left from an earlier batch that ResetTextures
                    // did not clear.
                    textures.Add(fileNames[i], texture);
                    
                    if (IsSetDataComplete(textures.Count, fileNames.Length))
                    {
                        if (OnDone != null)
                        {
                            OnDone();
                            OnDone = null;
                        }
                    }
                }
                else
                {
                    string url = GetCdnPath(path, extPath, fileNames[i]) + IMAGE_FILE_EXTENTION;
                     
                    WWW file = new WWW(url);

                    yield return file;

                    if (file.error == null && file.texture != null)
                    {
                        textures.Add(fileNames[i], file.texture);
                        NGUITools.Save(Global.GetHashfromText(GetCdnPath(path, extPath, fileNames[i])) + IMAGE_FILE_EXTENTION, textures[fileNames[i]].EncodeToPNG());
                        
                        // OnDone fires only when the dictionary count equals the array length. The
                        // count includes entries from earlier batches that were not cleared.
                        if (IsSetDataComplete(textures.Count, fileNames.Length))
                        {
                            if (OnDone != null)
                            {
                                OnDone();
                                OnDone = null;
                            }
                        }
                    }
                    else
                    {
                        // A failed download calls OnFail once, but the loop keeps going with the
                        // remaining names.
                        if (OnFail != null)
                        {
                            OnFail();
                            OnFail = null;
                        }
                    }

                    file.Dispose();
                }
            }
        }
    }

    private bool IsSetDataComplete(int textureCount, int fileCount)
    {
        return textureCount == fileCount;
    }
    #endregion

    string GetCdnPath(string path, string extPath, string fileName)
    {
        // Example: path "a/", extPath "b/" and file "c" with Japanese selected give cdnAddress +
        // "a/Jp/b/c".
        return Global.cdnAddress + path + GetLanguagePath() + extPath + fileName;
    }

    string GetLocalPath(string fileName)
    {
        return Application.persistentDataPath + "/" + fileName;

    }

    public Texture2D GetTexture()
    {
        return texture;
    }

    public Dictionary<string, Texture2D> GetTextures(System.Action onImageLoadComplete)
    {
        return textures;
    }

    void ResetTexture()
    {
        TextureInit();
    }

    /// <summary>
    /// Clears both the single texture and the dictionary, so the next array load starts counting
    /// from zero.
    /// </summary>
    public void ResetTextures()
    {
        TextureInit();
        textures.Clear();
    }

    string GetLanguagePath()
    {
        string result = string.Empty;
        switch (Global.systemLanguage)
        {
            case CurrLang.eJapan:
                {
                    result = "Jp/";
                    break;
                }
            case CurrLang.eTaiwan:
                {
                    result = "Ta/";
                    break;
                }
            case CurrLang.eThailand:
                {
                    result = "Th/";
                    break;
                }
            default:
                {
                    result = "En/";
                    break;
                }
        }
        return result;
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
