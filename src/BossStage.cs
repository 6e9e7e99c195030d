/*
 * Boss-stage intro. It plays a battle sound, loads the same enemy texture into two bodies at
 * double scale, and destroys itself once over a second has passed and its panel is nearly
 * transparent. A static instance points to the live object.
 */
using UnityEngine;

public class BossStage : MonoBehaviour
{
	/// <summary>
	/// Not serialized, so it stays 10 unless set before Start. It is formatted as three digits: 10
	/// loads "Enemy/enemy010".
	/// </summary>
	[System.NonSerialized]
	public int _index = 10;
	public UITexture	_textureBody1;
	public UITexture	_textureBody2;
	private UIPanel		_panel;
	private float		timer;

	//--------------------------------------------------------------------------------
	public static BossStage instance = null;
	//------------------------------------------------------------------------------
	void Awake()
	{
		instance = this;
	}
	//--------------------------------------------------------------------------------
	void OnDestroy()
	{
		instance = null;
	}
	//--------------------------------------------------------------------------------
	void Start () 
	{
		Global.AudioPlay( Global.GetAudioBattle( 17 ), AudioPriority.eOther );

		_textureBody1.mainTexture = Resources.Load( "Enemy/enemy" + string.Format( "{0:D3}", _index ) ) as Texture;
		_textureBody1.MakePixelPerfect();
		_textureBody1.cachedTransform.localScale = Vector3.one * 2.0f;
		_textureBody2.mainTexture = Resources.Load( "Enemy/enemy" + string.Format( "{0:D3}", _index ) ) as Texture;
		_textureBody2.MakePixelPerfect();
		_textureBody2.cachedTransform.localScale = Vector3.one * 2.0f;
		_panel	= GetComponent<UIPanel>();
	}
	//--------------------------------------------------------------------------------
	void Update()
	{
		timer+=Global._deltaTime;
		// Alpha is not changed here; the object goes only after timer passes 1 and alpha is below
		// 0.01.
		if( timer > 1.0f && _panel.alpha < 0.01f ) GameObject.Destroy( gameObject );
	}
}
