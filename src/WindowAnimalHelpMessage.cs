/*
 * Shows a help popup. Awake stores this window in the static _instance and caches its transform,
 * and Start fills the title and four labels with localized strings from Global. The window removes
 * itself through ManagerMenu, either from the close button or when a new scene loads, and
 * OnDestroy clears _instance again.
 */
using UnityEngine;

public class WindowAnimalHelpMessage : WindowBase
{
    #region Variables

    [System.NonSerialized]
    public static WindowAnimalHelpMessage _instance = null;
    [System.NonSerialized]
    public Transform  _transform;
    public UILabel _title;
    public UILabel _textUpMsg01;
    public UILabel _textDownMsg01;
    public UILabel _textDownMsg02;
    public UILabel _textDownMsg03;
    #endregion

    #region Start&Destroy

    void Awake()
    {
        base.Awake();
        _instance = this;
        _transform = transform;
    }

    void Start()
    {
        base.Start();
        _title.text = Global._instanse.GetString(EString.AnimalSkillHelpMessage_Title);
        _textUpMsg01.text = Global._instanse.GetString(EString.eAniaml_Skill);
        _textDownMsg01.text = Global._instanse.GetString(EString.eAnimal_Hp);
        _textDownMsg02.text = Global._instanse.GetString(EString.eAnimal_Power);
        _textDownMsg03.text = Global._instanse.GetString(EString.eAnimal_Crack);
    }
    #endregion

    #region UI_Events

    void BtnClose()
    {
        ManagerMenu.instance.DestroyWindow(this, false, null);
    }
    #endregion

    #region Destroy

    void OnDestroy()
    {
        _instance = null;
    }

    void OnLevelWasLoaded(int level)
    {
        // A scene change destroys the window with true as the second argument, while the close
        // button passes false.
        ManagerMenu.instance.DestroyWindow(this, true, null);
    }

    #endregion
}
