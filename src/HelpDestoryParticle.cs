/*
 * Polls the attached particle system every 0.1 seconds and destroys this game object once neither
 * it nor its child systems are still alive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class HelpDestoryParticle : MonoBehaviour
{
	private IEnumerator Start()
	{
		for (;;)
		{
			yield return new WaitForSeconds(0.1f);
			if (!base.GetComponent<ParticleSystem>().IsAlive(true))
			{
				UnityEngine.Object.Destroy(base.gameObject);
				break;
			}
		}
		yield return null;
	}
}
