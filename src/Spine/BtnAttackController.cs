/*
 * Turns EasyTouch touch-downs on this button into player attack or gun calls, with typeOFBtn
 * choosing the action and the raycast layer name. While GameManager.idGun is 5, Update raycasts
 * from the mouse every frame and keeps whatever it hits as _target, and a gun touch fires only if
 * _target is set. The handler is subscribed in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

namespace Spine
{
	public class BtnAttackController : MonoBehaviour {

		public PlayerController Player;
		public int typeOFBtn;
		RaycastHit hit;
		GameObject _target;
		string[] nameLayer ={ "BtnAtk", "BtnGun"};
		void OnEnable()
		{
			HedgehogTeam.EasyTouch.EasyTouch.On_TouchDown += BtnAttack;
		}
		void OnDisable()
		{
			HedgehogTeam.EasyTouch.EasyTouch.On_TouchDown -= BtnAttack;

		}
		void Update ()
		{
			if(GameManager.idGun == 5)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				// Shifting 1 by the layer index builds a mask for that single layer. typeOFBtn
				// indexes nameLayer, so only 0 and 1 are in range.
				if(Physics.Raycast(ray, out hit, Mathf.Infinity,1<<LayerMask.NameToLayer(nameLayer[typeOFBtn])))
				{
					_target = hit.collider.gameObject;
				}
				else
				{
					_target = null;
				}
			}
		}
		void BtnAttack(Gesture gesture)
		{

			switch(typeOFBtn)
			{
				case 0: // Attack
					if(gesture.pickedObject!= null)
					{
						
						if(gesture.pickedObject == this.gameObject)
						{
							Player.OnclickAttack();
						}
							
						
					}
				break;
				case 1: // Gun
				if(GameManager.idGun == 5)
				{
					if(gesture.pickedObject!= null)
					{
						
						// With idGun 5, the touch also needs the most recent raycast to have found
						// an object on this button's layer.
						if(gesture.pickedObject == this.gameObject && _target !=null)
						{
							Player.OnclickGun();
						}
							
						
					}
				}
				else
				{
					if(gesture.pickedObject != null)
					{
						if(gesture.pickedObject == this.gameObject)
						{
							Player.OnclickGun();
						}
					}
				}
				break;

			}
			

		}
	}
}
