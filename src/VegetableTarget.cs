/*
 * Shows one collection target in the game UI: a type-specific frame and icon with a counter that
 * starts at "0". Each AddVegetableCount raises the counter and restarts a quick scale-in pop,
 * while Update wobbles the frame and icon. SetGetVegetableCount copies the final count into
 * VegetableStageManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VegetableTarget : MonoBehaviour
{
    private const string TARGET_CHERRY_SPRITE_NAME       = "Vegetable103";
    private const string TARGET_VEGETABLE_SPRITE_FIRST_NAME = "Vegetable";
    private const string TARGET_BG_SPRITE_FIRST_NAME    = "vegetablestage_frame";

    private const string INIT_COUNT_TEXT           = "0";
    
    public enum VegetableTargetType
    {
        NONE    = 0,
        ACORN   = 1,
        CARROT  = 2,
        RADISH  = 3,
        MUSHROOM= 4,
        CHERRY  = 5,
    }
    
    /// <summary>
    /// Local position and scale for ordinary vegetable icons; the cherry icon sits lower.
    /// </summary>
    private readonly Vector3 INIT_VEGETABLE_SPRITE_POSITION = new Vector3(-0.88f, 4.48f, 0);
    private readonly Vector3 INIT_CHERRY_SPRITE_POSITION    = new Vector3(-0.88f, 1.63f, 0);
    private readonly Vector3 INIT_VEGETABLE_SPRITE_SCALE    = new Vector3(0.75f, 0.75f, 1);

    /// <summary>
    /// Must be set, for example by SetTargetType, before Start, because Init builds the sprites
    /// from it.
    /// </summary>
    public VegetableTargetType targetType;

    [SerializeField] 
    private UISprite          targetBG;
    [SerializeField] 
    private UISprite          vegetableSprite;

    [SerializeField]
    private UILabel vegetableCountText;

    private int               vegetableCount;
    private Quaternion targetRotation;
    
    private float effectTimer;

    void Start()
    {
        Init();
        StartCoroutine(EffectRoutine());
    }

    private void SetBG()
    {
        // The frame name ends with the type number, so CARROT gives "vegetablestage_frame2".
        targetBG.spriteName = TARGET_BG_SPRITE_FIRST_NAME + ((int)targetType).ToString();
        targetBG.MakePixelPerfect();
    }

    private void SetTargetSprite()
    {
        if (targetType == VegetableTargetType.CHERRY)
        {
            vegetableSprite.spriteName = TARGET_CHERRY_SPRITE_NAME;
            vegetableSprite.MakePixelPerfect();
            
            vegetableSprite.transform.localScale    = INIT_VEGETABLE_SPRITE_SCALE;
            vegetableSprite.transform.localPosition = INIT_CHERRY_SPRITE_POSITION;
        }
        else
        {
            // Non-cherry icons are named by type number, so RADISH gives "Vegetable3".
            vegetableSprite.spriteName = TARGET_VEGETABLE_SPRITE_FIRST_NAME + ((int)targetType).ToString();
            vegetableSprite.MakePixelPerfect();
            
            vegetableSprite.transform.localScale    = INIT_VEGETABLE_SPRITE_SCALE;
            vegetableSprite.transform.localPosition = INIT_VEGETABLE_SPRITE_POSITION;
        }
    }

    public void SetTargetType(VegetableTargetType inType)
    {
        targetType = inType;
    }

    private void Init()
    {
        vegetableCountText.text = INIT_COUNT_TEXT;

        SetTargetSprite();
        SetBG();
    }

    public void AddVegetableCount()
    {
        // Resetting the timer makes EffectRoutine play the scale-in curve again.
        effectTimer = 0;

        vegetableCount++;
        SetVegetableCount(vegetableCount);
    }

    private void SetVegetableCount(int inCount)
    {
        vegetableCountText.text = inCount.ToString();
    }

    void Update()
    {
        // Swings up to 5 degrees each way on the z axis with a period of about 0.79 s (2π / 8); it
        // sets world rotation.
        targetRotation     = Quaternion.Euler(0, 0, Mathf.Sin(Time.time * 8) * 5);
        targetBG.transform.rotation = targetRotation;
        
        vegetableSprite.transform.rotation = targetRotation;
    }
    
    private IEnumerator EffectRoutine()
    {
        while (true)
        {
            // The curve runs from 0 to 1 in about 0.2 s at 5 per second, then the loop idles until
            // the timer is reset; it also plays once at start because the timer begins at 0.
            while(effectTimer < 1)
            {
                transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleIn.Evaluate(effectTimer);
                effectTimer += Global._deltaTime * 5;
                yield return null;
            }
            yield return null;
        }
    }

    public void SetGetVegetableCount()
    {
        VegetableStageManager.Instance.SetGetvegetableData(targetType, vegetableCount);
    }
}
