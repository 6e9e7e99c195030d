/*
 * Fills in one animal card from CDN animal data and handles taps on it. Start finds the
 * `Protocol_AnimalCdn_` entry whose `ano` equals `_animalIndex`, reads the static mode flags of
 * `WindowAnimalInfo` and the slot data to mark animals already in use, then shows either the
 * battle panel (power, life, crack count, star row, skill) or the normal panel (plant item, seed
 * time, seed count). A missing entry, or one with `ano` at or above 999, gets a placeholder icon
 * with its labels, panels and dragging turned off. BtnSelect relies on the `_info` and `_inUse`
 * that Start leaves behind to open the detail window, swap the animal, or raise a caution box
 * whose Yes button calls BtnChangeAnimal by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimalsInfo : MonoBehaviour
{
    /// <summary>
    /// The icon path is this folder, then the first name, then the index padded to three digits:
    /// `_animalIndex` 7 loads "Animal/animalicon007", and the placeholder loads
    /// "Animal/animalicon000".
    /// </summary>
    private const string ANIMAL_ICON_PATH = "Animal/";
    private const string ANIMAL_ICON_DEFAULT_ANIMAL_NAME = "animalicon000";
    private const string ANIMAL_ICON_FIRST_NAME = "animalicon";
    /// <summary>
    /// The first sign marks an animal that sits in any slot. The second replaces it when that slot
    /// is the one currently selected.
    /// </summary>
    private const string SELECT_OTHER_ANIMAL_SIGN = "Animalinfo_inuse";
    private const string SELECT_THIS_ANIMAL_SIGN = "Animalinfo_inuse2";
    /// <summary>
    /// Start treats an `ano` at or above this as a placeholder, and BtnSelect ignores taps on it.
    /// </summary>
    private const int MAX_ANIMAL_INDEX = 999;
    private const string SHINCHAN_CRACK_INFO_SPRITE_NAME = "animalinfo_limit_jjang";
    private const string MARUKO_CRACK_INFO_SPRITE_NAME = "animalinfo_limit_maruko";
    private const string CAUTION_TEXTURE_NAME = "caution";
    private const string FULL_STAR_SPRITE_NAME = "animalstarbig_2";
    private const string HALF_STAR_SPRITE_NAME = "animalstarbig_1";
    private const string DEFAULT_STAR_SPRITE_NAME = "animalstarbig_dark";
    /// <summary>
    /// Skill sprites are this prefix plus the skill type's integer value in two digits, so a type
    /// whose value is 3 gives "skill03".
    /// </summary>
    private const string SKILL_ICON_FIRST_NAME = "skill";

    private const string INFO_DEFAULT_VALUE = "-";
    private const string INFO_FREEZE_SKILL_VALUE_FIRST_NAME = "+ ";
    private const string INFO_HEAL_SKILL_VALUE_LAST_NAME = "%";
    private const string INFO_BONUS_CRACK_SKILL_VALUE_LAST_NAEM = "X";
    private const string INFO_ANIMAL_RANK_DEFAULT_NAME = "X";
    private const string INFO_LIFE_COUNT_DEFAULT_NAME = "";
    private const string INFO_DATE_TIME_SPLITE_TEXT = ":";

    public const string INFO_LINE_PLANT_SPRITE_NAME = "animallist_line";
    public const string INFO_DOUBLE_BOMB_PLANT_SPRITE_NAME = "animallist_bomb";
    public const string INFO_RAINBOW_PLANT_SPRITE_NAME = "animallist_rainbow";
    public const string INFO_APPLE_PLANT_SPRITE_NAME = "animallist_apple";
    public const string INFO_CLOVER_PLANT_SPRITE_NAME = "animallist_clover";

    /// <summary>
    /// Black at 30% alpha, laid over the icon of an animal the player owns none of.
    /// </summary>
    private readonly Color INFO_DEFAULT_ANIMAL_TEXTURE_COLOR = new Color(0.0f, 0.0f, 0.0f, 0.3f);
    /// <summary>
    /// These positions replace the prefab layout in a few cases: the freeze skill row, and the
    /// un-owned life and skill placeholders.
    /// </summary>
    private readonly Vector3 INFO_FREEZE_SKILL_ICON_POSITION = new Vector3(12f, -69f, 0f);
    private readonly Vector3 INFO_FREEZE_SKILL_VALUE_POSITION = new Vector3(30f, -70.9f, 0f);
    private readonly Vector3 INFO_LIFE_VALUE_POSITION = new Vector3(-25f, -71f, 0f);
    private readonly Vector3 INFO_NOT_HEAL_SKILL_TEXT_POSITION = new Vector3(43.69f, -70.9f, 0f);

    static float timeBtnSelect = 0;

    [HideInInspector]
    public int _index;
    [HideInInspector]
    public int _animalIndex;
    [HideInInspector]
    public List<UISprite> _listImgStar = new List<UISprite>();

    [SerializeField]
    private UISprite _spriteCrack;
    [SerializeField]
    private UITexture _textureAnimal;
    [SerializeField]
    private UILabel _textAnimalName;
    [SerializeField]
    private UILabel _textAnimalRank;
    [SerializeField]
    private UILabel _textPower;
    [SerializeField]
    private UILabel _textCrackCount;
    [SerializeField]
    private UILabel _textLife;
    [SerializeField]
    private UILabel _textLifeCOunt;
    [SerializeField]
    private UILabel _textItem;
    [SerializeField]
    private UISprite _spriteItem;
    [SerializeField]
    private UILabel _textItemCount;
    [SerializeField]
    private UISprite _spriteSkillIcon;
    [SerializeField]
    private UILabel _textSkillValue;
    [SerializeField]
    private GameObject _objStarView;
    [SerializeField]
    private UISprite _imgStar;
    [SerializeField]
    private GameObject _objBattleUI;
    [SerializeField]
    private GameObject _objNormalUI;
    [SerializeField]
    private UISprite _imgSignUse;

    /// <summary>
    /// Set only in battle change mode when this animal sits in the selected slot, so that BtnSelect
    /// ignores the tap.
    /// </summary>
    private bool _inUse;
    private bool battleMode;
    /// <summary>
    /// This stays null when no CDN entry matches `_animalIndex`.
    /// </summary>
    private Protocol_AnimalCdn_ _info;

    // Use this for initialization
    void Start ()
    {
        // The battle mode is copied once here. Later changes to the window's flag do not reach
        // this card.
        if (WindowAnimalInfo.instance != null && WindowAnimalInfo.instance.battleMode)
        {
            battleMode = true;
        }
        // A linear search where the first matching `ano` wins. With no match, `_info` stays null
        // and the placeholder branch runs.
        for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; ++i)
        {
            int animalIndex = ManagerCdn.instanse._animals.data[i].ano;
            if (animalIndex == _animalIndex)
            {
                _info = ManagerCdn.instanse._animals.data[i];
                break;
            }
        }
        if (_info == null || _info.ano >= MAX_ANIMAL_INDEX)
        {
            _textureAnimal.mainTexture = Resources.Load(ANIMAL_ICON_PATH + ANIMAL_ICON_DEFAULT_ANIMAL_NAME) as Texture;
			_textureAnimal.MakePixelPerfect();

            Destroy(_textAnimalRank.gameObject);
            Destroy(_textAnimalName.gameObject);
            _objBattleUI.SetActive(false);
            _objNormalUI.SetActive(false);
            // This assumes the card's GameObject carries a PokoButtonDrag component.
            this.gameObject.GetComponent<PokoButtonDrag>().enabled = false;
        }
        else
        {
            if (battleMode)
            {
                if (WindowAnimalInfo.changeMode)
                {
                    // Five slots are checked. A match in any of them shows the other-slot sign,
                    // and a match in the slot at `SlotItem.selectSlotNum` also switches to
                    // this-slot's sign and sets `_inUse`.
                    for (int i = 0; i < 5; ++i)
                    {
                        int animalSlotIndex = Global.GetSlot(i);
                        if (animalSlotIndex == _info.ano)
                        {
                            _imgSignUse.gameObject.SetActive(true);
                            _imgSignUse.spriteName = SELECT_OTHER_ANIMAL_SIGN;
                            _imgSignUse.MakePixelPerfect();
                            if (SlotItem.selectSlotNum == i)
                            {
                                _imgSignUse.spriteName = SELECT_THIS_ANIMAL_SIGN;
                                _imgSignUse.MakePixelPerfect();
                                _inUse = true;
                            }
                        }
                    }
                }
            }
            else
            {
                // Outside battle only the single profile slot counts, and only the other-slot sign
                // is used.
                if (WindowAnimalInfo.changeMode && _info.ano == ManagerData.Instance._myProfile._slot)
                {
                    _imgSignUse.gameObject.SetActive(true);
                    _imgSignUse.spriteName = SELECT_OTHER_ANIMAL_SIGN;
                    _imgSignUse.MakePixelPerfect();
                }
            }

            _textureAnimal.mainTexture = Resources.Load(ANIMAL_ICON_PATH + ANIMAL_ICON_FIRST_NAME + string.Format("{0:D3}", _animalIndex)) as Texture;
			_textureAnimal.MakePixelPerfect();
            // A count of zero or less dims the icon. It is still loaded so its shape stays
            // visible.
            if (_info.GetAnimalCount() <= 0)
            {
                _textureAnimal.color = INFO_DEFAULT_ANIMAL_TEXTURE_COLOR;
            }
            // Rank shows as "X" plus the upgrade level, so `_dataUpgrade` 3 gives "X3". Level 0
            // removes the label and disables dragging, and BtnSelect also rejects such cards.
            if (_info._dataUpgrade > 0)
            {
                _textAnimalRank.text = INFO_ANIMAL_RANK_DEFAULT_NAME + _info._dataUpgrade;
            }
            else
            {
                Destroy(_textAnimalRank.gameObject);
                this.gameObject.GetComponent<PokoButtonDrag>().enabled = false;
            }

            if (battleMode)
            {
                _objBattleUI.SetActive(true);
                _objNormalUI.SetActive(false);

                // Animals from the two event checks get their own crack sprite, scaled to 80%.
                if (_info.IsShinChanEventAnimal())
                {
                    _spriteCrack.spriteName = SHINCHAN_CRACK_INFO_SPRITE_NAME;
                    _spriteCrack.MakePixelPerfect();
                    _spriteCrack.transform.localScale = Vector3.one * 0.8f;
                }
                else if (_info.IsMarukoEventAnimal())
                {
                    _spriteCrack.spriteName = MARUKO_CRACK_INFO_SPRITE_NAME;
                    _spriteCrack.MakePixelPerfect();
                    _spriteCrack.transform.localScale = Vector3.one * 0.8f;
                }

                // The row has `_info.cl` slots. Clones sit 25 units apart starting at x = -28:
                // with cl 4 the clones land at -28, -3 and 22. A cl of 1 or less keeps only the
                // template.
                _listImgStar.Add(_imgStar);
                for (int i = 1; i < _info.cl; i++)
                {
                    UISprite obj = NGUITools.AddChild(_objStarView, _imgStar.gameObject).GetComponent<UISprite>();
                    obj.transform.localPosition = new Vector3(-53f + 25f * i, -37.6f, 0);
                    _listImgStar.Add(obj);
                }

                // 별숫자만큼 채우기
                int fullStarCount = _info._dataStar / 2;
                // `_dataStar` counts half-stars. For a value of 5, indices 0 and 1 become full
                // and, below, index 2 becomes half.
                for (int i = 0; i < fullStarCount; ++i)
                {
                    _listImgStar[i].spriteName = FULL_STAR_SPRITE_NAME;
                    _listImgStar[i].MakePixelPerfect();
                }
                // 홀수이면 1칸 반 채우기
                int remainStarCount = _info._dataStar % 2;
                if (remainStarCount != 0)
                {
                    _listImgStar[fullStarCount].spriteName = HALF_STAR_SPRITE_NAME;
                    _listImgStar[fullStarCount].MakePixelPerfect();
                }

                // 스킬
                if (_info.GetSkillType() != AnimalSkill.NONE)
                {
                    _spriteSkillIcon.gameObject.SetActive(true);
                    _textSkillValue.gameObject.SetActive(true);
                }
                if (_info.GetAnimalCount() > 0)
                {
                    _textPower.text = _info.GetPower().ToString();
                    // Life is read with argument 0 here.
                    _textLife.text = _info.GetLife(0).ToString();
                    _textCrackCount.text = _info.GetCrackCount().ToString();
                    _textLifeCOunt.text = INFO_LIFE_COUNT_DEFAULT_NAME;

                    // Each skill formats differently: HEAL appends "%", BONUS_CRACK appends "X",
                    // and FREEZE_ENEMY prefixes "+ " (a value of 10 shows "+ 10"). FREEZE_ENEMY
                    // also moves its icon and text instead of scaling the icon. Other types leave
                    // the prefab text as it is.
                    if (_info.GetSkillType() == AnimalSkill.HEAL)
                    {
                        _textSkillValue.text = _info.GetSkillValue(_info.GetSkillType(), _info._dataStar).ToString() + INFO_HEAL_SKILL_VALUE_LAST_NAME;
                        _spriteSkillIcon.spriteName = SKILL_ICON_FIRST_NAME + string.Format("{0:D2}", (int)_info.GetSkillType());
                        _spriteSkillIcon.MakePixelPerfect();
                        _spriteSkillIcon.transform.localScale = Vector3.one * 0.8f;
                    }
                    else if (_info.GetSkillType() == AnimalSkill.BONUS_CRACK)
                    {
                        _textSkillValue.text = _info.GetSkillValue(_info.GetSkillType(), _info._dataStar).ToString() + INFO_BONUS_CRACK_SKILL_VALUE_LAST_NAEM;
                        _spriteSkillIcon.spriteName = SKILL_ICON_FIRST_NAME + string.Format("{0:D2}", (int)_info.GetSkillType());
                        _spriteSkillIcon.MakePixelPerfect();
                        _spriteSkillIcon.transform.localScale = Vector3.one * 0.8f;
                    }
                    else if (_info.GetSkillType() == AnimalSkill.FREEZE_ENEMY)
                    {
                        _textSkillValue.text = INFO_FREEZE_SKILL_VALUE_FIRST_NAME + _info.GetSkillValue(_info.GetSkillType(), _info._dataStar).ToString();
                        _spriteSkillIcon.spriteName = SKILL_ICON_FIRST_NAME + string.Format("{0:D2}", (int)_info.GetSkillType());
                        _spriteSkillIcon.MakePixelPerfect();
                        _spriteSkillIcon.transform.localPosition = INFO_FREEZE_SKILL_ICON_POSITION;
                        _textSkillValue.transform.localPosition = INFO_FREEZE_SKILL_VALUE_POSITION;
                    }
                }
                else
                {
                    // An animal that is not owned gets centred "-" in every stat and all stars
                    // dark, so its values stay hidden.
                    _textPower.pivot = UIWidget.Pivot.Center;
                    _textPower.text = INFO_DEFAULT_VALUE;
                    _textLife.pivot = UIWidget.Pivot.Center;
                    _textLife.text = INFO_DEFAULT_VALUE;
                    _textLife.transform.localPosition = INFO_LIFE_VALUE_POSITION;
                    _textCrackCount.pivot = UIWidget.Pivot.Center;
                    _textCrackCount.text = INFO_DEFAULT_VALUE;
                    _textLifeCOunt.text = INFO_LIFE_COUNT_DEFAULT_NAME;

                    for (int i = 0; i < _listImgStar.Count; ++i)
                    {
                        _listImgStar[i].spriteName = DEFAULT_STAR_SPRITE_NAME;
                        _listImgStar[i].MakePixelPerfect();
                    }

                    // Apart from HEAL, every type shows "-" for its value at a shifted position,
                    // with the icon still set from the skill type.
                    if (_info.GetSkillType() != AnimalSkill.HEAL)
                    {
                        _textSkillValue.text = INFO_DEFAULT_VALUE;
                        _textSkillValue.transform.localPosition = INFO_NOT_HEAL_SKILL_TEXT_POSITION;
                        _spriteSkillIcon.spriteName = SKILL_ICON_FIRST_NAME + string.Format("{0:D2}", (int)_info.GetSkillType());
                        _spriteSkillIcon.MakePixelPerfect();
                        _spriteSkillIcon.transform.localScale = Vector3.one * 0.8f;
                    }
                }
            }
            else
            {
                _objBattleUI.SetActive(false);
                _objNormalUI.SetActive(true);

                // `sType` picks the plant sprite. Values other than 1, 2, 3, 4 and 7 keep the
                // prefab sprite.
                if (_info.sType == 2)
                    _spriteItem.spriteName = INFO_LINE_PLANT_SPRITE_NAME;
                else if (_info.sType == 3)
                    _spriteItem.spriteName = INFO_DOUBLE_BOMB_PLANT_SPRITE_NAME;
                else if (_info.sType == 4)
                    _spriteItem.spriteName = INFO_RAINBOW_PLANT_SPRITE_NAME;
                else if (_info.sType == 1)
                    _spriteItem.spriteName = INFO_APPLE_PLANT_SPRITE_NAME;
                else if (_info.sType == 7)
                {
                    _spriteItem.spriteName = INFO_CLOVER_PLANT_SPRITE_NAME;
                }

                // Seed time in seconds becomes HH:MM with the seconds dropped and the hours not
                // wrapped: 5400 gives "01" and (5400/60)%60 = 30, so "01:30".
                string seedTime = string.Format("{0:D2}", _info.GetSeedTime() / 3600);
                seedTime += INFO_DATE_TIME_SPLITE_TEXT + string.Format("{0:D2}", (_info.GetSeedTime() / 60) % 60);
                _textItem.text = seedTime;
                _textItemCount.text = _info.sCount.ToString();
            }

            // Names store line breaks as a literal backslash-n, which is turned into a real
            // newline here.
            _textAnimalName.text = _info.GetName().Replace("\\n", "\n");
            // For `ano` 992 the letter spacing is removed.
            if (_info.ano == 992)
            {
                _textAnimalName.spacingX = 0;
            }

            // This runs after the name text is set, so its size rule applies to the final label.
            SetAnimalNameFontSize();
        }
    }

	void BtnSelect ()
    {
        // The click gate is checked and reset before any other rejection, so a rejected tap still
        // resets it.
        if (Global.CanClickButton() == false)
        {
            return;
        }
        Global.InitClickTime();

        // This reads the window's live battle flag rather than the copy made in Start.
        if (WindowAnimalInfo.instance != null && WindowAnimalInfo.instance.battleMode && _inUse)
        {
            return;
        }

        // These are the same placeholder and unranked conditions that Start uses to disable the
        // card.
        if (_info == null ||
            _info._dataUpgrade <= 0 ||
            _info.ano >= MAX_ANIMAL_INDEX)
        {
            return;
        }

        // In normal change mode, tapping the animal already in the profile slot does nothing.
        if (WindowAnimalInfo.changeMode && battleMode == false && ManagerData.Instance._myProfile._slot == _info.ano)
        {
            return;
        }

        // Outside change mode the list window closes and the detail window opens. In battle change
        // mode the animal is swapped at once. In normal change mode a confirmation appears first.
        if (WindowAnimalInfo.changeMode == false)
        {
            WindowBase._liveWindowAnimalInfo = true;
            ManagerMenu.instance.DestroyWindow(WindowAnimalInfo.instance);

            // The selection is handed over through a static field, and the detail window opens
            // only if none exists yet.
            WindowAnimalDetailInfo._index = _animalIndex;

            if (WindowAnimalDetailInfo.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowAnimalDetailInfo");
            }
        }
        else if (battleMode)
        {
            BtnChangeAnimal();
        }
        else
        {
            ShowCautionMessageBox();
        }
    }

    /// <summary>
    /// ShowCautionMessageBox invokes this by its name string, so renaming it breaks the Yes button.
    /// After the swap, the callback reopens WindowReady only when its live flag is set and no
    /// instance exists, clearing the flag first.
    /// </summary>
    void BtnChangeAnimal()
    {
        WindowAnimalInfo.instance.SelectAnimal(_animalIndex, () =>
            {
                if (WindowBase._liveWindowReady && WindowReady.instance == null)
                {
                    WindowBase._liveWindowReady = false;
                    ManagerMenu.instance.OpenWindow("WindowReady", true);

                }
            });
    }

    /// <summary>
    /// In the non-placeholder case Start also writes this label, so a call made before Start is
    /// overwritten.
    /// </summary>
    public void SetAnimalName(string in_name) 
    {
        _textAnimalName.text = in_name;
    }

    void ShowCautionMessageBox()
    {
        // Confirming the caution box calls BtnChangeAnimal on this GameObject through `receiveObj`
        // and `functionYes`.
        WindowMessage msg = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
        msg._textureName = CAUTION_TEXTURE_NAME;
        msg._message = Global._instanse.GetString(EString.AnimalInfo_Warning);
        msg.receiveObj = this.gameObject;
        msg.functionYes = "BtnChangeAnimal";
    }

    void SetAnimalNameFontSize()
    {
        // Only the Japanese text for `ano` 973 gets a smaller size of 17. Every other case keeps
        // the prefab size.
        if (Global.systemLanguage == CurrLang.eJapan && _info.ano == 973)
        {
            _textAnimalName.fontSize = 17;
        }
    }
}
