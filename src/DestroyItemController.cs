/*
 * Removes a dropped item after 10 s. From 7 s on, it dims to 60% alpha for 0.2 s every 0.5 s, and
 * its x stays clamped to [-12, 18].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DestroyItemController : MonoBehaviour
{

	private void Start ()
	{
		Destroy(gameObject, 10f);
		Invoke("ItemSapMat", 7f);
	}

	private void ItemSapMat()
	{
		StartCoroutine(ItemNhapNhay());
		Invoke("ItemSapMat", 0.5f);
	}

	IEnumerator ItemNhapNhay()
	{
		GetComponent<tk2dSprite>().color = new Color(1,1,1,0.6f);
		yield return new WaitForSeconds(0.2f);
		GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
	}

	private void Update()
	{
		transform.position = new Vector3(Mathf.Clamp(transform.position.x, -12f, 18f),transform.position.y , transform.position.z );
	}
}
