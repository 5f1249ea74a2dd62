/*
 * Shows a floating number. Start writes blood, with a "+ " prefix for type 1, and pulses the text
 * to 0.75 scale and back. CompleteTween then lifts it 0.7–1 units after a 0.2 s delay and destroys
 * it when the rise ends.
 */
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class TextmeshBlood : MonoBehaviour
{
    public int type;
	public int blood;
	public bool isCrit;
	public tk2dTextMesh textmeshblood;
	
	// Use this for initialization
	void Start ()
	{
	    if (type == 0)
	    {
	        if (!isCrit)
	        {
	            textmeshblood.text = blood.ToString();
	        }
	        else
	        {
	            textmeshblood.text = blood.ToString();
	        }
	    }
	    else if (type == 1)
	    {
	        textmeshblood.text = "+ "+blood.ToString();
	    }
		
		// Commit applies the new text to the tk2d mesh.
		textmeshblood.Commit();
		textmeshblood.DOScale(new Vector3(0.75f, 0.75f, 0.75f), Random.Range(0.2f, 0.4f)).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).OnComplete(CompleteTween);
	}

	void CompleteTween()
	{
	    transform.DOMoveY(transform.position.y + Random.Range(0.7f, 1f), Random.Range(0.5f, 0.8f), false).SetEase(Ease.InOutBack).OnComplete(DestroyObject).SetDelay(0.2f);
	}
	
	void DestroyObject()
	{
		Destroy(gameObject);
	}
}
