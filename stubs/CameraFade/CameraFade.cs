// Stand-in for CameraFade (outside Unity script, not rebuilt): a screen overlay fade; nothing is drawn, so the fade is over at once.
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, object onFadeFinish) { }
}
