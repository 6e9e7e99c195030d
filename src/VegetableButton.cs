/*
 * Shows the vegetable-stage entry button on the world map and opens the stage window on click.
 * Init places the button, picks the active or inactive icon, loads a language-specific caption and
 * shows the event badge. A loop then checks the event end every second, refreshing position and
 * icon while it runs and asking VegetableStageManager to destroy the button once time is over.
 */
using UnityEngine;
using System.Collections;

public class VegetableButton : MonoBehaviour
{
    private const string MESSAGE_EN = "vegetablestage_icontext_en";
    private const string MESSAGE_JP = "vegetablestage_icontext_ja";
    private const string MESSAGE_TA = "vegetablestage_icontext_ta";
    private const string MESSAGE_TH = "vegetablestage_icontext_th";

    private const string ON_STAGE_TEXTURE_NAME  = "vegetablestage_icon";
    private const string OFF_STAGE_TEXTURE_NAME = "vegetablestage_icon2";

    private const string TEXTURE_PATH = "Event/VegetableStage/";

    [SerializeField]
    private UITexture buttonImage;

    [SerializeField]
    private UITexture messageImage;

    [SerializeField]
    private UITexture eventImage;

    /// <summary>
    /// Base spot; SetPosition raises it when other event icons are showing.
    /// </summary>
    private readonly Vector3 InitPosition = new Vector3(-290f, 400f, 0f);

    public void OnClick()
    {
        VegetableStageManager.Instance.OpenWindowVegetable();
    }

	void Start () 
    {
        Init();

        CheckTime();
    }
	
	private void Init() 
    {
        SetPosition();

        SetImage();

        SetMessage();

        SetEvent();
	}

    public void Refresh()
    {
        SetPosition();

        SetImage();
    }
	
    private void SetEvent()
    {
        // Set only in Init; Refresh does not update the event badge.
        eventImage.gameObject.SetActive(ManagerData.Instance.IsVegetableStageEvent());
    }

    private void SetMessage()
    {
        // Languages other than these four keep whatever caption texture is already assigned.
        if (Global.systemLanguage == CurrLang.eEnglish)
        {
            messageImage.mainTexture = Resources.Load(TEXTURE_PATH + MESSAGE_EN) as Texture;
        }
        else if (Global.systemLanguage == CurrLang.eJapan)
        {
            messageImage.mainTexture = Resources.Load(TEXTURE_PATH + MESSAGE_JP) as Texture;
        }
        else if (Global.systemLanguage == CurrLang.eTaiwan)
        {
            messageImage.mainTexture = Resources.Load(TEXTURE_PATH + MESSAGE_TA) as Texture;
        }
        else if (Global.systemLanguage == CurrLang.eThailand)
        {
            messageImage.mainTexture = Resources.Load(TEXTURE_PATH + MESSAGE_TH) as Texture;
        }

        messageImage.MakePixelPerfect();
    }

    private void SetPosition()
    {
        // Raised by 80 (to y 480) when the wing event icon shows, by 50 (to y 450) when the summon
        // icon shows; the wing check wins if both are active.
        if (ManagerWorld.instanse._imgEventWing.gameObject.activeSelf)
        {
            transform.localPosition = new Vector3(InitPosition.x, InitPosition.y + 80, 0f);
        }
        else if (ManagerWorld.instanse._imgEventSummonAnimal.gameObject.activeSelf)
        {
            transform.localPosition = new Vector3(InitPosition.x, InitPosition.y + 50, 0f);
        }
        else
        {
            transform.localPosition = InitPosition;
        }
    }


    // 플레이 여부에 따라 이미지 세팅하기
    private void SetImage()
    {
        // The active icon shows while the stage is playable, the greyed one otherwise.
        if (ManagerData.Instance.CanPlayVegetableStage())
        {
            buttonImage.mainTexture = Resources.Load(TEXTURE_PATH + ON_STAGE_TEXTURE_NAME) as Texture;
        }
        else
        {
            buttonImage.mainTexture = Resources.Load(TEXTURE_PATH + OFF_STAGE_TEXTURE_NAME) as Texture;
        }

        buttonImage.MakePixelPerfect();
    }

    private void CheckTime()
    {
        StartCoroutine(CheckTimeRoutine());
    }

    private IEnumerator CheckTimeRoutine()
    {
        while(true)
        {
            // VegetableStageManager destroys the button it tracks, which stops this loop with its
            // GameObject.
            if (VegetableStageManager.Instance.IsTimeOverOnVegetableStage())
            {
                VegetableStageManager.Instance.DestroyButton();
            }
            else
            {
                Refresh();
            }

            yield return new WaitForSeconds(1f);
        }
    }
}
