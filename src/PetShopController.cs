/*
 * Moves a shop pet horizontally back and forth across a reference point while it bobs up and down.
 * Start begins two tween loops, and each loop restarts itself from its OnComplete callback. Every
 * horizontal leg picks a random sorting order for the child renderers, so the pet passes either in
 * front of or behind other sprites. It also mirrors the scale to face the direction of travel.
 */
using UnityEngine;
using DG.Tweening;

public class PetShopController : MonoBehaviour
{

	public GameObject point;

	/// <summary>
	/// When 0, turnRight sets x scale to -1; any other value reverses both turns, and FlipMove then
	/// sets child 0's order through its MeshRenderer.
	/// </summary>
	public int type;

	public GameObject[] child;

	void Start()
	{
		UpDown ();
		FlipMove ();
	}

	void FlipMove()
	{

		// The int overload of Random.Range excludes the max, so mode is 0 or 1 with equal odds: 0
		// gives order 16, 1 gives 14.
		int mode = Random.Range(0, 2);

		if (mode == 0)
		{
			for (int i = 0; i < child.Length; i++)
			{
				if (type == 0)
				{
					child[i].GetComponent<Renderer>().sortingOrder = 16;
				}
				else
				{
					if (i == 0)
					{
						child[i].GetComponent<MeshRenderer>().sortingOrder = 16;
					}
					else
					{
						child[i].GetComponent<Renderer>().sortingOrder = 16;
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < child.Length; i++)
			{
				if (type == 0)
				{
					child[i].GetComponent<Renderer>().sortingOrder = 14;
				}
				else
				{
					if (i == 0)
					{
						child[i].GetComponent<MeshRenderer>().sortingOrder = 14;
					}
					else
					{
						child[i].GetComponent<Renderer>().sortingOrder = 14;
					}
				}
			}
		}


		// Each target lies one unit past the point on the far side, so every 3-second leg crosses
		// it and the next FlipMove call reverses. With the point at x 0, the pet moves to 1, then
		// -1, then 1.
		if (transform.position.x < point.transform.position.x) 
		{
			transform.DOMoveX(point.transform.position.x+1, 3).SetEase(Ease.Linear).OnComplete(FlipMove);
			turnRight();
		}
		else
		{
			transform.DOMoveX(point.transform.position.x-1, 3).SetEase(Ease.Linear).OnComplete(FlipMove);
			turnLeft();
		}
	}

	void UpDown()
	{
		int mode = Random.Range(0, 2);

		if (mode == 0)
		{
			// Each 1-second leg heads to a fresh random height above the point, 1.5 to 1.8 or 1.1
			// to 1.4, which makes the bob irregular.
			transform.DOMoveY(point.transform.position.y + Random.Range(1.5f,1.8f), 1).SetEase(Ease.Linear).OnComplete(UpDown);
		}
		else
		{
			transform.DOMoveY(point.transform.position.y + Random.Range(1.1f,1.4f), 1).SetEase(Ease.Linear).OnComplete(UpDown);
		}

	}

	void turnRight()
	{
		if(type == 0)
		{
			transform.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			transform.localScale = new Vector3(1, 1, 1);
		}
	}

	void turnLeft()
	{
		if(type == 0)
		{
			transform.localScale = new Vector3(1, 1, 1);
		}
		else
		{
			transform.localScale = new Vector3(-1, 1, 1);
		}
	}


}
