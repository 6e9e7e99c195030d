// Stand-in for NGUI (outside library, not rebuilt): the widgets, panels and scroll parts the game calls; plain objects that hold their values, no drawing.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	float mAlpha = 1f;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }

	public virtual void SetRect(float x, float y, float width, float height) { }
}

public class UIWidget : UIRect
{
	public enum Pivot { Center, Right, Bottom, BottomRight }

	public Color color { get; set; } = Color.white;
	public int depth { get; set; }
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
	public Pivot pivot { get; set; } = Pivot.Center;

	// A widget's alpha is its colour's alpha.
	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
	public int fontSize { get; set; } = 16;
	public int spacingX { get; set; }
	public int spacingY { get; set; }
	public int maxLineCount { get; set; }
	public Color effectColor { get; set; } = Color.black;

	// A rough measure with no font: the longest line by the number of lines.
	public Vector2 printedSize
	{
		get
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) if (l.Length > longest) longest = l.Length;
			return new Vector2(longest * (fontSize + spacingX), lines.Length * (fontSize + spacingY));
		}
	}
}

public class UISprite : UIWidget
{
	public string spriteName { get; set; }
	public float blockRatio { get; set; }
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
	public Material material { get; set; }
	public Rect uvRect { get; set; }
}

public class UIPanel : UIRect
{
	public enum RenderQueue { StartAt }

	public RenderQueue renderQueue;
	public int startingRenderQueue = 3000;
	public int depth { get; set; }
	public int sortingOrder { get; set; }
	public Vector2 clipOffset { get; set; }
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] protected UIWidget mFG;

	public UIWidget foregroundWidget { get { return mFG; } }
	public float value { get; set; }
}

public class UISlider : UIProgressBar
{
	public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UIGrid : MonoBehaviour
{
	public void Reposition() { }
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	public void ResetPosition() { }
}

// Without touch input nothing is ever centred by dragging, so the centred object stays what was set (none).
public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }
}

public class UIDragScrollView : MonoBehaviour
{
	public void OnPress(bool pressed) { }
	public void OnDrag(Vector2 delta) { }
}

public class UIDraggableCamera : MonoBehaviour
{
	public float scrollMaxY;
}

public class UIAnchor : MonoBehaviour
{
}

// Scales its object so that the screen's height, manualHeight units of the UI, spans 2 world units, as a root of fixed
// size does: a widget's world y is then -1 at the bottom of the screen and 1 at its top.
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	void Start()
	{
		float size = 2f / manualHeight;
		transform.localScale = new Vector3(size, size, size);
	}
}

// Springs a scroll view's object to a target local position over game time, shifting its panel's clip offset the other way, then calls onFinished.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public OnFinished onFinished;
	Vector3 mTarget;
	float mStrength;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.mTarget = pos;
		sp.mStrength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, mTarget, Mathf.Clamp01(mStrength * Time.deltaTime));
		bool done = (mTarget - after).magnitude < 0.5f;
		if (done) after = mTarget;
		t.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - after.x + before.x, panel.clipOffset.y - after.y + before.y);
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}
