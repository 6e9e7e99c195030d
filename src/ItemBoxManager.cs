/*
 * Acts as a persistent singleton that fetches item box event data and its images. Init resets the
 * state, loads the button prefab and sends the getItemBoxInfo command. On success the reply is
 * deserialized to Protocol_ItemBox and the box index, end timestamp and product id are stored.
 * ImageLoader then loads seven named textures, and its completion callback fills the texture
 * dictionary. ShowItemBoxButton and the texture getters depend on that data, so they must come
 * after the load.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 아이템 박스 기능 담당
/// </summary>
public class ItemBoxManager : MonoSingleton<ItemBoxManager>
{
    private const string BUTTON_PREFAB_PATH = "Prefab/ItemBox/ItemBoxButton";

    private const string DESCRIPTION_MAIN_TEXTURE_NAME = "descriptionMain";

    private const string DESCRIPTION_SUB_TEXTURE_NAME = "descriptionSub";

    private const string BACKGROUND_TEXTURE_NAME = "background";

    private const string TITLE_TEXTURE_NAME = "title";

    private const string ICON_TEXTURE_NAME = "icon";

    private const string BONUS_TEXTURE_NAME = "bonus";

    private const string PRICE_TEXTURE_NAME = "price";

    private const string CDN_PATH = "etcImage/ItemBox/";

    private const string COMMAND_INFO = "getItemBoxInfo.php";

    private GameObject itemBoxButtonObj;

    private UILabel limitedTimeLabel;

    private UITexture buttonIconTexture;

    private Dictionary<string, Texture2D> textures;

    private string productId;

    private int index;

    private int limitedTime;

    private ItemBoxButton itemBoxButton;

    protected override void Awake()
    {
        base.Awake();

        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
        index = 0;
        limitedTime = 0;
        productId = string.Empty;

        textures = new Dictionary<string, Texture2D>();

        // The prefab is only loaded here; ShowItemBoxButton instantiates it.
        itemBoxButtonObj = Resources.Load<GameObject>(BUTTON_PREFAB_PATH);

        OnRequestInfo();
    }

    private void OnRequestInfo()
    {
        string postQuery = string.Empty;
        ManagerCommand.instanse.AddCommend(COMMAND_INFO, postQuery, new CommandDelegate(CommandDelegate_ItemBox), -1f);
    }

    private void CommandDelegate_ItemBox(int in_result, string in_data, int in_caching)
    {
        // Only result 1 is handled. Any other result leaves the values set by Init, so the product
        // id stays empty and no textures load.
        if (in_result == 1)
        {
            Protocol_ItemBox protocolData = JsonFx.Json.JsonReader.Deserialize<Protocol_ItemBox>(in_data);

            SetData(protocolData.boxIndex, TimeHelper.GetConvertTimeStamp(protocolData.itemBoxEventEts), protocolData.product_id);

            // Textures come from one folder per box index: index 3 loads etcImage/ItemBox/ plus
            // 3/, with the seven names from GetTextureList.
            ImageLoader.Instance.LoadImage(CDN_PATH, index + "/", GetTextureList(),
                () => {
                    // The dictionary is replaced only when loading completes. Until then every
                    // texture getter throws KeyNotFoundException, because Init left the dictionary
                    // empty.
                    textures = ImageLoader.Instance.GetTextures(() => {
                        ImageLoader.Instance.ResetTextures();
                    });
                }, null);
        }
    }

    private void SetData(int index, int time, string productId)
    {
        this.index = index;
        limitedTime = time;
        this.productId = productId;
    }

    public void ShowItemBoxButton()
    {
        // Must follow Init for the prefab, and also the image load, because the button's Init
        // reads the icon texture.
        GameObject itemBoxButtonObject = NGUITools.AddChild(ManagerWorld.instanse.anchorUpObj.gameObject, itemBoxButtonObj);
        itemBoxButton = itemBoxButtonObject.GetComponent<ItemBoxButton>();

        itemBoxButton.Init();
    }

    public int GetIndex()
    {
        return index;
    }

    public string GetProductId()
    {
        return productId;
    }

    public int GetLimitedTime()
    {
        return limitedTime;
    }

    public string GetDateToLimitedTime()
    {
        return TimeHelper.GetDate(GetTime(), false);
    }

    public int GetTime()
    {
        // Passes the stored end timestamp to Global.LeftTime; the button both displays this value
        // and checks it with TimeHelper.IsLimitedTime.
        return Global.LeftTime(limitedTime);
    }

    public Texture2D GetTitleTexture()
    {
        return textures[TITLE_TEXTURE_NAME];
    }

    public Texture2D GetIconTexture()
    {
        return textures[ICON_TEXTURE_NAME];
    }

    public Texture2D GetBonusTexture()
    {
        return textures[BONUS_TEXTURE_NAME];
    }

    public Texture2D GetPriceTexture()
    {
        return textures[PRICE_TEXTURE_NAME];
    }

    public Texture2D GetDescriptionMainTexture()
    {
        return textures[DESCRIPTION_MAIN_TEXTURE_NAME];
    }

    public Texture2D GetDescriptionSubTexture()
    {
        return textures[DESCRIPTION_SUB_TEXTURE_NAME];
    }

    public Texture2D GetBackgroundTexture()
    {
        return textures[BACKGROUND_TEXTURE_NAME];
    }

    public void DestroyAll()
    {
        // itemBoxButton is set only by ShowItemBoxButton, so that must have run first.
        Destroy(itemBoxButton.gameObject);

        Destroy(this.gameObject);
    }

    public string GetProductID()
    {
        return productId;
    }

    private string[] GetTextureList()
    {
        return new string[]
        {
            DESCRIPTION_MAIN_TEXTURE_NAME,
            DESCRIPTION_SUB_TEXTURE_NAME,
            BACKGROUND_TEXTURE_NAME,
            TITLE_TEXTURE_NAME,
            ICON_TEXTURE_NAME,
            BONUS_TEXTURE_NAME,
            PRICE_TEXTURE_NAME
        };
    }
}
