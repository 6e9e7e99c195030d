/*
 * Button whose texture the caller swaps and resizes to pixel size.
 */
using UnityEngine;

public class BtnBingo : MonoBehaviour
{
	[SerializeField]
	private UITexture buttonTexture;

	public void SetButtonTexture( Texture texture )
	{
		buttonTexture.mainTexture = texture;
		buttonTexture.MakePixelPerfect();
	}
}
