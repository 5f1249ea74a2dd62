/*
 * A reward popup. It scales the board in, picks one of three reward kinds at random, records the
 * kind in GameManager.BonusGift and shows the amount as text. Close scales the board out and then
 * destroys it. Watch shows a video ad and destroys the popup at once.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class SystemGiftController : MonoBehaviour {
    public GameObject board;
    public BoxCollider btnclose;
    public tk2dTextMesh textMesh;
    public GameObject bonusCoin;
    public GameObject bonusGem;
    public GameObject bonusHP;
	// Use this for initialization
	void Start () {
        board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        board.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        randomGift();
    }
    void randomGift()
    {
        // The int overload of Range excludes 10. Values 0 to 2 give coins (30%), 3 to 5 give HP
        // (30%), and 6 to 9 give gems (40%).
        int ran = UnityEngine.Random.Range(0, 10);
        if(ran < 3)
        {
            bonusCoin.SetActive(true);
            // BonusGift holds 0 for coins, 1 for HP and 2 for gems. In this class the amount
            // exists only in the label.
            GameManager.BonusGift = 0;
            // The coin amount rises with key_stage. For example, key_stage 12 falls in the second
            // band and shows 5000.
            if (GameManager.key_stage < 10)
                textMesh.text = "x 3000";
            else if (GameManager.key_stage < 25)
                textMesh.text = "x 5000";
            else if (GameManager.key_stage < 40)
                textMesh.text = "x 8000";
            else textMesh.text = "x 10000";
            
        }else if(ran < 6)
        {
            GameManager.BonusGift = 1;
            bonusHP.SetActive(true);
            if (GameManager.key_stage < 20)
                textMesh.text = "x 1";
            else textMesh.text = "x 2";
        }
        else {
            GameManager.BonusGift = 2;
            bonusGem.SetActive(true);
            textMesh.text = "x 10";
        }
        textMesh.Commit();
    }
	public void OnclickClose()
    {
        AudioController.Instance.SoundButtonAll();
        // The close collider is turned off so a second click cannot start the animation again
        // during the half second it runs.
        btnclose.enabled = false;
        board.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f).SetEase(Ease.InBack).OnComplete(Delete);
    }
    void Delete()
    {
        Destroy(gameObject);
    }

    public void OnclickWatch()
    {
        AudioController.Instance.SoundButtonAll();
        // Unlike close, this destroys the popup at once, without the scale-out.
        AdsVideoController.ShowAds();
        Destroy(gameObject);
    }
}
