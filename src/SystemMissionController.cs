/*
 * A mission board with two tabs: normal tasks with six reward tiers each, and daily tasks.
 * Progress and claim state live in GameManager; this class holds only the targets and gem rewards.
 * The claim handlers check progress against the target, add gems and redraw the labels. Update
 * relights the red dots on each tab every frame.
 */
using UnityEngine;
using DG.Tweening;

public class SystemMissionController : MonoBehaviour {
    public GameObject board;
    public GameObject[] btnAll;
    public GameObject[] systemShopAll;
    public GameObject pointRed;
    public GameObject pointRed1;
    public BoxCollider btnclose;
    public tk2dTextMesh[] textMeshMission;
    public tk2dTextMesh[] textMeshDaily;

    //daily task
    private int[] MaxDaily = { 100, 100, 10, 5,3, 5 };
    //normal task
    private int[][] Max = { new int[] { 100, 500, 2000, 5000, 15000, 40000 }, new int[] { 100, 500, 2000, 5000, 15000, 40000 }, new int[] { 5, 15, 25, 40, 50, 60 }, new int[] { 5, 20, 50, 100, 200, 500 }, new int[] { 5, 10, 20, 30, 40, 50 }, new int[] { 10, 50, 100, 200, 500, 1000 }, new int[] { 5, 25, 50, 100, 200, 500 }, new int[] { 10, 50, 150, 300, 500, 1000 } ,new int[] { 10000,50000,200000,500000,1000000,5000000},new int[] { 10,20,50,100,200,300} };
    //gems for each tier of a normal task, and for a daily task
    private int[] Reward = { 5, 10, 20, 30, 50, 100 };
    private int RewardDaily = 5;

    // Use this for initialization
    void Start () {
        board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        board.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        SetTextMission();
    }
    /// <summary>
    /// receive[i] is the next unclaimed tier of task i, from 0 to 5. A value of 6 means every tier
    /// is claimed and shows DONE. For example, receive 2 on task 2 shows progress/25.
    /// textMeshMission needs ten entries and textMeshDaily needs six.
    /// </summary>
    void SetTextMission()
    {
        for (int i = 0; i < Max.Length; i++)
            textMeshMission[i].text = GameManager.receive[i] < 6 ? GameManager.progressMission[i] + "/" + Max[i][GameManager.receive[i]] : "DONE";
        for (int i = 0; i < MaxDaily.Length; i++)
            textMeshDaily[i].text = GameManager.receiveDaily[i] == 0 ? GameManager.progressMissionDaily[i] + "/" + MaxDaily[i] : "DONE";
    }
    /// <summary>
    /// Claims the current tier of a normal task once its progress reaches the target.
    /// </summary>
    void OnclickReceive(tk2dUIItem uiitem)
    {
        AudioController.Instance.SoundButtonAll();
        int id = uiitem.gameObject.GetComponent<IndexController>().index;
        // The receive < 6 check comes first so Max is never read past tier 5. Progress is not
        // reset on a claim, so several tiers can be claimed in a row. For example, progress 600 on
        // task 0 pays tier 0 (target 100) and then tier 1 (target 500).
        if (GameManager.receive[id] < 6 && GameManager.progressMission[id] >= Max[id][GameManager.receive[id]])
        {
            // Tier 0 pays 5 gems and tier 5 pays 100, read from Reward before receive moves on.
            GameManager.totalGem += Reward[GameManager.receive[id]];
            GameManager.receive[id] += 1;
            SetTextMission();
        }
        else AudioController.Instance.SoundError();
    }
    /// <summary>
    /// Claims a daily task once its progress reaches the target; it stays claimed until the day changes.
    /// </summary>
    void OnclickReceiveDaily(tk2dUIItem uiitem)
    {
        AudioController.Instance.SoundButtonAll();
        int id = uiitem.gameObject.GetComponent<IndexController>().index;
        // receiveDaily is 0 while unclaimed and 1 once claimed, so each daily task pays at most
        // once while its flag stays at 1.
        if (GameManager.receiveDaily[id] == 0 && GameManager.progressMissionDaily[id] >= MaxDaily[id])
        {
            GameManager.totalGem += RewardDaily;
            GameManager.receiveDaily[id] = 1;
            SetTextMission();
        }
        else AudioController.Instance.SoundError();
    }
    void OnclickBtnAll(tk2dUIItem uiitem)
    {
        AudioController.Instance.SoundButtonAll();
        int id = uiitem.gameObject.GetComponent<IndexController>().index;
        // There are two tabs. The chosen one gets Btn_2 and loses its collider so it cannot be
        // clicked again, while the other tab is reset to Btn_1 and made clickable.
        for (int i = 0; i < 2; i++)
        {
            if (i == id)
            {
                btnAll[i].GetComponent<tk2dSprite>().SetSprite("Btn_2");
                btnAll[i].GetComponent<BoxCollider>().enabled= false;
                systemShopAll[i].SetActive(true);
            }
            else
            {
                btnAll[i].GetComponent<tk2dSprite>().SetSprite("Btn_1");
                btnAll[i].GetComponent<BoxCollider>().enabled = true;
                systemShopAll[i].SetActive(false);
            }
        }
    }
	void Update()
    {
        ShowPointRed();
    }
    /// <summary>
    /// pointRed is lit when any normal task is claimable, and pointRed1 when any daily task is. The
    /// test is the same one the claim handlers use.
    /// </summary>
    void ShowPointRed()
    {
        bool red = false;
        for(int i = 0; i < Max.Length; i++)
        {
            if(GameManager.receive[i] < 6 && GameManager.progressMission[i] >= Max[i][GameManager.receive[i]] )
            {
                red = true;
                break;
            }
                
        }
        bool red1 = false;
        for (int i = 0; i < MaxDaily.Length; i++)
        {
            if (GameManager.receiveDaily[i] == 0 && GameManager.progressMissionDaily[i] >= MaxDaily[i])
            {
                red1 = true;
                break;
            }
        }

        if (red)
            pointRed.SetActive(true);
        else pointRed.SetActive(false);

        if (red1)
            pointRed1.SetActive(true);
        else pointRed1.SetActive(false);


    }
    public void OnclickClose()
    {
        AudioController.Instance.SoundButtonAll();
        // The close collider is turned off so the scale-out cannot be started twice.
        btnclose.enabled = false;
        board.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f).SetEase(Ease.InBack).OnComplete(Delete);
    }
    void Delete()
    {
        Destroy(gameObject);
    }

}
