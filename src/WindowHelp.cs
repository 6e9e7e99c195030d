/*
 * Shows a help window holding an info texture and closes it from the OK button, the close button,
 * or when a scene loads.
 */
using UnityEngine;

/// <summary>
/// ヘルプウィンドウの処理.
/// </summary>
public class WindowHelp : WindowBase
{
    public static WindowHelp instance = null;

    [System.NonSerialized]
    public Transform _transform;                             // トランスフォーム.

    public UITexture _textureInfo;                              // 説明テキスト.    

    /// <summary>
    ///  起動.
    /// </summary>
    void Awake()
    {
        base.Awake();
        // Static reference kept for outside use and reset to null in OnDestroy.
        instance = this;

        _transform = transform;
    }

    /// <summary>
    ///  初期化.
    /// </summary>
    void Start()
    {
        base.Start();
    }

    /// <summary>
    /// ロード完了.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true);
    }

    void Update()
    {

    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// OKボタン.
    /// </summary>
    void BtnOk()
    {
        ManagerMenu.instance.DestroyWindow(this);
    }

    /// <summary>
    /// 閉じるボタン.
    /// </summary>
    void BtnClose()
    {
        ManagerMenu.instance.DestroyWindow(this);
    }
}
