/*
 * Crops this camera's viewport to the screen rectangle between two markers, as seen through the
 * source camera, on every frame.
 */
using UnityEngine;

/// <summary>
/// NGUIのカメラは解像度によって変わってしまう見えている範囲が
/// このコンポーネントがついていると上左下右にゲームオブジェクトを配置したら
/// それに合わせて見えている範囲を切り取る
/// </summary>
[ExecuteInEditMode, RequireComponent(typeof(Camera)), AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft, bottomRight;
	public float fullSize = 1f;
	
	private Camera mCam;
	
	void Start ()
	{
		mCam = GetComponent<Camera>();
		if ( sourceCamera == null ) sourceCamera = Camera.main;
	}


	void LateUpdate ()
	{
		if ( topLeft != null && bottomRight != null )
		{
			Vector3 p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Dividing by the screen size gives viewport units; markers at x 0 and 480 on a
			// 960-wide screen give x 0 and width 0.5.
			Rect r = new Rect( p0.x / Screen.width, p1.y / Screen.height, (p1.x - p0.x) / Screen.width, (p0.y - p1.y) / Screen.height );
			// Scaling by the rect height keeps world units the same size as at full screen.
			float h = fullSize * r.height;
			
			if ( r != mCam.rect ) mCam.rect = r;
			if ( mCam.orthographicSize != h ) mCam.orthographicSize = h;
		}
	}
}
