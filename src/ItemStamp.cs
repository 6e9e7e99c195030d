/*
 * A stamp button in the stamp list. On start it shows a card-back placeholder when
 * ManagerData._eventStageData has no entry for _index; otherwise it downloads the stamp image and
 * shows the player's clear progress for that event stage. A click passes a one-second debounce and
 * then a chain of event-type checks that may open a lock message instead. If none applies, it
 * opens WindowStamp and hands over this stamp's index through the static WindowStamp._stampIndex.
 * It then closes the option window and the stamp list.
 */
using UnityEngine;

/// <summary>
/// UI_Scripts/아이템/ItemStamp
/// 스탬프아이템 버튼.
/// </summary>
public class ItemStamp : MonoBehaviour {
    /// <summary>
    /// Check mark, shown only when the recorded clear count equals the stage's _stageCount.
    /// </summary>
    public UISprite _imgClearCheck = null;

    public UITexture _textureStamp = null;

    public UILabel _textCount = null;

    // 해당하는 스탬프의 인덱스 : ManagerData._eventStageData에 해당하는 인덱스가 지정됩니다
    public int _index = 0;

    /// <summary>
    /// Time.time of the last click that got past the debounce in BtnOk.
    /// </summary>
    public float clickTime = 0.0f;

    private void Awake() {
    }

    // Use this for initialization
    private System.Collections.IEnumerator Start() {
        int clear_count = 0;

        // True when _index is past the last entry, e.g. Count 3 and _index 3 gives 2 < 3, so this
        // stamp has no data and shows the placeholder.
        if (MonoSingleton<ManagerData>.Instance._eventStageData.Count - 1 < _index) {
            _textCount.gameObject.SetActive(false);
            _imgClearCheck.gameObject.SetActive(false);

            _textureStamp.mainTexture   = Resources.Load("UI/st_cardback") as Texture;
            _textureStamp.color         = Color.white;
        } else {
            // Stage numbers are one-based and zero-padded, e.g. _index 0 gives Global.cdnAddress +
            // "/eventstage/001_stamp".
            string path = Global.cdnAddress + "/eventstage/" + string.Format("{0:D3}", _index + 1) + "_stamp";

            // The loader is stepped by hand and each step is yielded, so this coroutine waits for
            // the download; afterwards loader.Current holds the last value yielded.
            System.Collections.IEnumerator loader = PhotoHelp.WWW_LoadImage(path, false);
            while (loader.MoveNext()) {
                yield return loader.Current;
            }

            // On a null result the texture keeps whatever it had before and no scaling is applied.
            if (loader.Current != null) {
                _textureStamp.mainTexture = loader.Current as Texture;
                _textureStamp.MakePixelPerfect();
                _textureStamp.transform.localScale = Vector3.one * 0.7f;
            }

            // 유저의 현재 클리어스테이지.
            for (int i = 0; i < MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent.Count; ++i) {
                // Event stage progress is keyed as 5001 + _index, e.g. _index 2 matches entry
                // 5003, and its _indexEx is read as the clear count; if several entries match, the
                // last wins, and with none the count stays 0.
                if (MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._index == 5001 + _index) {
                    clear_count = MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._indexEx;
                }
            }
            // 클리어한 상태
            if (clear_count == MonoSingleton<ManagerData>.Instance._eventStageData[_index]._stageCount) {
                _textureStamp.color = Color.white;
                _textCount.gameObject.SetActive(false);
                _imgClearCheck.gameObject.SetActive(true);
            } else { // Play가능한 상태.
                _textureStamp.color = WindowStamp._playStampColor;
                // Shows progress such as "3/10".
                _textCount.text = clear_count.ToString() + "/" + MonoSingleton<ManagerData>.Instance._eventStageData[_index]._stageCount;
                _imgClearCheck.gameObject.SetActive(false);
            }
        }
        yield return null;
    }

    private void BtnOk() {
        if (WindowStamp._instance != null) {
            return;
        }

        // Clicks within one second of the last accepted one are ignored; clickTime is only updated
        // after this check passes.
        if (Time.time - clickTime < 1.0f) {
            return;
        }
        clickTime = Time.time;

        // 데이터가 없는 스탬프 이기에 Play 버튼을 띄우지 않는다.
        if (MonoSingleton<ManagerData>.Instance._eventStageData.Count > _index &&
            MonoSingleton<ManagerData>.Instance._eventStageData[_index]._type == EventStageType.eBrown) {
            // This type always shows the lock message and never opens the play window.
            WindowMessage window_message = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
            window_message._message      = Global._instanse.GetString(EString.eMessage_TimeOverBrownEvent);
            window_message._textureName  = "message_lock";
            return;
        }

        if (MonoSingleton<ManagerData>.Instance._eventStageData.Count > _index &&
            MonoSingleton<ManagerData>.Instance._eventStageData[_index]._type == EventStageType.eHimura) {
            WindowMessage window_message = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
            window_message._message      = Global._instanse.GetString(EString.eMessage_TimeOverBrownEvent);
            window_message._textureName  = "message_lock";
            return;
        }

        if (MonoSingleton<ManagerData>.Instance._eventStageData.Count > _index &&
            MonoSingleton<ManagerData>.Instance._eventStageData[_index]._type == EventStageType.eShinChan) {
            WindowMessage window_message = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
            window_message._message      = Global._instanse.GetString(EString.eMessage_TimeOverBrownEvent);
            window_message._textureName  = "message_lock";
            return;
        }

        // For this and the following types the lock message appears only when the type's event
        // check or OnEventStamp returns false; otherwise control falls through to the play check
        // below.
        if (MonoSingleton<ManagerData>.Instance._eventStageData.Count > _index &&
            MonoSingleton<ManagerData>.Instance._eventStageData[_index]._type == EventStageType.eMaruko) {
            
            if (!MonoSingleton<ManagerData>.Instance.IsMarukoEvent() || !MonoSingleton<ManagerData>.Instance.OnEventStamp()) {
                WindowMessage window_message = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
                window_message._message      = Global._instanse.GetString(EString.eMessage_TimeOverBrownEvent);
                window_message._textureName  = "message_lock";
                return;
            }
            
        }

        if (MonoSingleton<ManagerData>.Instance._eventStageData.Count > _index &&
            MonoSingleton<ManagerData>.Instance._eventStageData[_index]._type == EventStageType.eBonoBono) {
            
            if (!MonoSingleton<ManagerData>.Instance.IsBonoBonoEvent() || !MonoSingleton<ManagerData>.Instance.OnEventStamp()) {
                WindowMessage window_message = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
                window_message._message      = Global._instanse.GetString(EString.eMessage_TimeOverBrownEvent);
                window_message._textureName  = "message_lock";
                return;
            }
            
        }

        if (MonoSingleton<ManagerData>.Instance._eventStageData.Count > _index &&
            MonoSingleton<ManagerData>.Instance._eventStageData[_index]._type == EventStageType.eRascal) {

            if (!MonoSingleton<ManagerData>.Instance.IsRascalEvent() || !MonoSingleton<ManagerData>.Instance.OnEventStamp()) {
                WindowMessage window_message = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
                window_message._message      = Global._instanse.GetString(EString.eMessage_TimeOverBrownEvent);
                window_message._textureName  = "message_lock";
                return;
            }

        }

        if (MonoSingleton<ManagerData>.Instance._eventStageData.Count > _index &&
            MonoSingleton<ManagerData>.Instance._eventStageData[_index]._type == EventStageType.eSnoopy) {

            if (!MonoSingleton<ManagerData>.Instance.IsSnoopyEvent() || !MonoSingleton<ManagerData>.Instance.OnEventStamp()) {
                WindowMessage window_message = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
                window_message._message      = Global._instanse.GetString(EString.eMessage_TimeOverBrownEvent);
                window_message._textureName  = "message_lock";
                return;
            }

        }

        if (MonoSingleton<ManagerData>.Instance._eventStageData.Count > _index &&
            MonoSingleton<ManagerData>.Instance._eventStageData[_index]._type == EventStageType.eFunasyyi) {

            if (!MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() || !MonoSingleton<ManagerData>.Instance.OnEventStamp()) {
                WindowMessage window_message = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
                window_message._message      = Global._instanse.GetString(EString.eMessage_TimeOverBrownEvent);
                window_message._textureName  = "message_lock";
                return;
            }

        }

        // The play window opens only when _stagePos is at least 20 and the stamp has data;
        // otherwise a click that got past the checks above does nothing.
        if (MonoSingleton<ManagerData>.Instance._myProfile._stagePos >= 20 &&
            _index < MonoSingleton<ManagerData>.Instance._eventStageData.Count) {
            if (WindowStamp._instance == null) {
                ManagerMenu.instance.OpenWindow("WindowStamp", false, false, null);
            }

            // Set after the window is opened, so WindowStamp receives the stamp index through this
            // static field.
            WindowStamp._stampIndex = _index;

            // Removes an open option window so it does not stay over the stamp window.
            if (WindowOption.instance != null) {
                ManagerMenu.instance.DestroyWindow(WindowOption.instance, false, null);
            }

            WindowStampList._instance.Close();
        }
    }
}
