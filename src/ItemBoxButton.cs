/*
 * Shows the limited-time item box button. Init sets the icon from ItemBoxManager's loaded
 * textures, puts the button at a fixed position and starts a countdown. A click opens the item box
 * window unless it is already open, subject to Global's click throttle. When the time is up, it
 * tells ManagerData the event is off and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class ItemBoxButton : MonoBehaviour
{
    [SerializeField]
    private UITexture iconTexture;

    [SerializeField]
    private UILabel timeLabel;

    private int hours;

    private int secs;

    private readonly Vector2 BUTTON_POSITION = new Vector2(-260f, -150f);

    public void Init()
    {
        this.SetIconTexture();
        this.UpdatePosition();
        this.UpdateLimitedTime();
    }

    private void OnClick()
    {
        if (!Global.CanClickButton())
        {
            return;
        }
        Global.InitClickTime();
        if (WindowLimitTimeItemBox.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowLimitTimeItemBox", false, false, null);
        }
    }

    private void UpdatePosition()
    {
        this.gameObject.transform.localPosition = this.BUTTON_POSITION;
    }

    private void SetIconTexture()
    {
        this.iconTexture.mainTexture = (Texture)ItemBoxManager.Instance.GetIconTexture();
        this.iconTexture.MakePixelPerfect();
    }

    private void UpdateLimitedTime()
    {
        StartCoroutine(this.DoUpdateLimitedTime());
    }

    public IEnumerator DoUpdateLimitedTime()
    {
        // Each pass refreshes the label, waits one second, then either ends on expiry or starts a
        // nested copy of itself and waits on it. The chain therefore gains one coroutine per
        // second until expiry.
        this.timeLabel.text = ItemBoxManager.Instance.GetDateToLimitedTime();

        yield return new WaitForSeconds(1f);

        if (TimeHelper.IsLimitedTime(ItemBoxManager.Instance.GetTime()))
        {
            DestroySelf();
            yield break;
        }
        yield return StartCoroutine(this.DoUpdateLimitedTime());
    }

    private void DestroySelf()
    {
        ManagerData.Instance.UpdateItemBoxEvent(false);
        Destroy(this.gameObject);
    }
}
