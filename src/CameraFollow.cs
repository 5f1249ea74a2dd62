/*
 * Keeps the camera tracking the player horizontally at y 0 and z -10, and typeCamera picks how the
 * player's x is scaled and clamped for each layout. Following pauses while a DOTween shake runs,
 * and the tween's OnComplete callback resumes it.
 */
using UnityEngine;
using DG.Tweening;

public class CameraFollow : MonoBehaviour {

	public GameObject Player;
	public Vector3 offset;
	bool isShake;
	public int typeCamera;
	void Start () 
	{
		transform.position = new Vector3(Player.transform.position.x,0,-10);
	}
	// Update is called once per frame
	void Update () 
	{
		if(Player != null)
		{
			if(!isShake)
			{
				if(typeCamera == 0)
				{
					// Example for type 0: player x 5 and offset.x 1 give 5 - 1 - 2 = 2, which is
					// inside [-6.5, 13], so the camera x is 2.
					transform.position= new Vector3(Mathf.Clamp(Player.transform.position.x - offset.x - 2, -6.5f,13),0,-10);
				}
				else
				{
					if(typeCamera ==1)
					{
						// Types 1 to 3 divide the player's x instead of subtracting. For type 1, x
						// 10 gives 0.5, and x 20 gives 1, which clamps to 0.6. Values other than 0
						// to 3 leave the camera where it is.
						transform.position= new Vector3(Mathf.Clamp(Player.transform.position.x /20, -0.25f,0.6f),0,-10);

					}
					else
					{
						if(typeCamera ==2)
						{
							transform.position= new Vector3(Mathf.Clamp(Player.transform.position.x /6, -1.1f,1.95f),0,-10);

						}
						else
						{
							if(typeCamera ==3)
							{
								transform.position= new Vector3(Mathf.Clamp(Player.transform.position.x /1.6f, -4.1f,8f),0,-10);

							}
						}
					}
				}

			}
			
		
		}
	}
	public void ShakeCamera()
	{
		// The flag is set before the shake starts so that Update does not overwrite the shaken
		// position each frame. Finish clears it once the tween ends.
		isShake = true;
		transform.DOShakePosition(0.6f,0.4f,20,50,false,true).SetEase(Ease.Linear).OnComplete(Finish);
	}
	public void ShakeCamera1()
	{
		isShake = true;
		transform.DOShakePosition(0.2f,0.25f,20,40,false,true).SetEase(Ease.Linear).OnComplete(Finish);
	}
	void Finish()
	{
		isShake = false;
	}
}
