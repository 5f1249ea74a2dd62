/*
 * Blinks the sprite while the object is enabled: opaque for 0.5 s, then transparent for 0.25 s,
 * repeating. OnDisable cancels the pending restart and the running coroutine, so enabling the
 * object again starts a single new cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PointRedController : MonoBehaviour
{
	System.Collections.IEnumerator coroutine;

	void OnEnable ()
	{
		coroutine = NhapNhay();
		StartCoroutine(coroutine);
	}

	IEnumerator NhapNhay()
	{
		gameObject.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
		yield return new WaitForSeconds(0.5f);
		gameObject.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
		Invoke("Alo", 0.25f);
	}

	void Alo()
	{
		coroutine = NhapNhay();
		StartCoroutine(coroutine);
	}
	void OnDisable()
	{
		CancelInvoke("Alo");
		StopCoroutine(coroutine);
	}
}
