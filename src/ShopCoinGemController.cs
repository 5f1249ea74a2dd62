/*
 * Shows a coin and gem shop board that pops in by scaling from 0.1 to full size. Its buy buttons
 * forward a product ID to InappController.Buy. Closing shrinks the board and then destroys the
 * whole GameObject.
 */
using UnityEngine;
using DG.Tweening;

public class ShopCoinGemController : MonoBehaviour
{

	public GameObject board;

	public BoxCollider btnclose;

	void Start()
	{
		board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		board.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
	}

	public void OnclickClose()
	{
		AudioController.Instance.SoundButtonAll();

		// Disabling the close collider stops another tap from starting a second shrink tween and
		// Destroy call during the 0.5 s close animation.
		btnclose.enabled = false;

		board.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f).SetEase(Ease.InBack).OnComplete(Delete);
	}

	void Delete()
	{
		Destroy(gameObject);
	}


	void OnclickBuyCoin(tk2dUIItem uiitem)
	{
		AudioController.Instance.SoundButtonAll();
		// The button's IndexController index, 0 to 3, picks one of four product IDs; any other
		// index plays the sound but buys nothing. OnclickBuyGem maps its buttons the same way.
		int index = uiitem.gameObject.GetComponent<IndexController>().index;

		switch (index)
		{
			case 0:
				InappController.Buy("com.mirorex.stickman.ghost2.10000gold");
				break;

			case 1:
				InappController.Buy("com.mirorex.stickman.ghost2.60000gold");
				break;

			case 2:
				InappController.Buy("com.mirorex.stickman.ghost2.135000gold");
				break;

			case 3:
				InappController.Buy("com.mirorex.stickman.ghost2.300000gold");
				break;
		}

	}

	void OnclickBuyGem(tk2dUIItem uiitem)
	{
		AudioController.Instance.SoundButtonAll();
		int index = uiitem.gameObject.GetComponent<IndexController>().index;

		switch (index)
		{
			case 0:
				InappController.Buy("com.mirorex.stickman.ghost2.100diamond");
				break;

			case 1:
				InappController.Buy("com.mirorex.stickman.ghost2.600diamond");
				break;

			case 2:
				InappController.Buy("com.mirorex.stickman.ghost2.1350diamond");
				break;

			case 3:
				InappController.Buy("com.mirorex.stickman.ghost2.3000diamond");
				break;
		}

	}
}
