/*
 * A paged popup for four paid packs. idPay selects the page. checkPack shows that page's
 * character, bonus and page dot, fills the title and price, and hides the pay button for packs
 * already unlocked. Next and back wrap around the four pages. OnclickPay starts a store purchase
 * for the current page through InappController.Buy.
 */
using UnityEngine;
using DG.Tweening;

public class SystemPackController : MonoBehaviour
{
    public GameObject board;
    public BoxCollider btnclose;
    public GameObject[] playerPack;
    public GameObject[] bonusPack;
    public tk2dSprite[] spritePage;
    public tk2dTextMesh textMeshPrice;
    public tk2dTextMesh textMeshtitle;
    public GameObject btnPay;
    /// <summary>
    /// Page index from 0 to 3, used for namePack, pricePack and GameManager.packUnlock. Start does
    /// not call checkPack, so the page is drawn only after ShowPackIndex, next or back.
    /// </summary>
    private int idPay;
    private string[] namePack = { "Starter Pack" ,"Sniper Pack" , "Ninja Pack" , "Warrior Pack" };
    private string[] pricePack = { "0.99$", "4.99$", "9.99$", "14.99$" };
    // Use this for initialization
    void Start()
    {
        board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        board.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
    }
    public void OnclickClose()
    {
        AudioController.Instance.SoundButtonAll();
        btnclose.enabled = false;
        board.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f).SetEase(Ease.InBack).OnComplete(Delete);
    }
    /// <summary>
    /// Opens the popup on a given pack. There is no range check here, so index must be between 0
    /// and 3.
    /// </summary>
    public void ShowPackIndex(int index)
    {
        idPay = index;
        checkPack();
    }

    void OnclickNext()
    {
        AudioController.Instance.SoundButtonAll();
        idPay += 1;
        // Wraps around: moving past page 3 goes to 0, and moving back from 0 goes to 3.
        if (idPay > 3)
            idPay = 0;
        checkPack();
    }

    void OnclickBack()
    {
        AudioController.Instance.SoundButtonAll();
        idPay -= 1;
        if (idPay < 0)
            idPay = 3;
        checkPack();
    }
    void checkPack()
    {
        // Loops over playerPack.Length, so bonusPack and spritePage need at least as many entries.
        for (int i = 0; i < playerPack.Length; i++)
        {
            if (i == idPay)
            {
                playerPack[i].SetActive(true);
                bonusPack[i].SetActive(true);
                spritePage[i].SetSprite("btn-2");
            }
            else
            {
                playerPack[i].SetActive(false);
                bonusPack[i].SetActive(false);
                spritePage[i].SetSprite("btn-1");
            }
                
        }
        textMeshtitle.text = namePack[idPay];
        textMeshtitle.Commit();
        textMeshPrice.text = pricePack[idPay];
        textMeshPrice.Commit();
        // A packUnlock value of 0 means the pack is not owned yet, so the pay button is shown.
        if (GameManager.packUnlock[idPay] == 0)
            btnPay.SetActive(true);
        else btnPay.SetActive(false);
    }

    void Delete()
    {
        Destroy(gameObject);
    }

    public void OnclickPay()
    {
        AudioController.Instance.SoundButtonAll();
        switch (idPay)
        {
            case 0:
                InappController.Buy("com.mirorex.stickman.ghost2.starterpack");
                break;
            case 1:
                InappController.Buy("com.mirorex.stickman.ghost2.sniperpack");
                break;
            case 2:
                InappController.Buy("com.mirorex.stickman.ghost2.ninjapack");
                break;
            case 3:
                InappController.Buy("com.mirorex.stickman.ghost2.warriorpack");
                break;
        }
        // The pay button is hidden right after Buy returns, whatever the purchase result.
        // checkPack shows it again on a later visit to this page if packUnlock is still 0.
        btnPay.SetActive(false);
    }
}
