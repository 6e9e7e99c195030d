/*
 * Idle stamp effect. It spins three textures at 120, 60 and -40 degrees per second and pulses two
 * alphas.
 */
using UnityEngine;

public class BtnStamp : MonoBehaviour
{
	public UITexture	_imgEffect01;
	public UITexture	_imgEffect02;
	public UITexture	_imgEffect03;
	public float		_scaleSpeed	= 5.0f;
	public float		_scale		= 0.02f;

	//------------------------------------------------------------------------------
	void Awake()
	{

	}

	//------------------------------------------------------------------------------
	void Update()
	{
		_imgEffect01.transform.Rotate( Vector3.forward * Time.deltaTime * 120.0f );
		// |sin| pulses ten times faster than sin's own rate, one pulse every π/10 s; effect 03
		// pulses every π/15 s.
		_imgEffect02.color = new Color( 1.0f, 1.0f, 1.0f, Mathf.Abs( Mathf.Sin( Time.time * 10 ) ) );
		_imgEffect02.transform.Rotate( Vector3.forward * Time.deltaTime * 60.0f );
		_imgEffect03.color = new Color( 1.0f, 1.0f, 1.0f, Mathf.Abs( Mathf.Sin( Time.time * 15 ) ) );
		_imgEffect03.transform.Rotate( Vector3.forward * Time.deltaTime * -40.0f );
	}
}
