/*
 * Sets three sprites by indexXoay and spins the two upper ones forever. Up1 makes a full turn
 * every 0.5 s and Up2 turns back 315 degrees every 0.5 s, each loop restarting from its starting
 * angle.
 */
using DG.Tweening;
using UnityEngine;

public class Skill3Xoay : MonoBehaviour {

    public int indexXoay;

    public GameObject Up1;
    public GameObject Up2;
    public GameObject Under;
    // Use this for initialization

    private string[] nameSpriteUP = new string[5] {"Xoay1-2","Xoay2-2","Xoay3-2","Xoay4-2","Xoay5-2"};
    private string[] nameSpriteUnder = new string[5] { "Xoay1-1", "Xoay2-1", "Xoay3-1", "Xoay4-1", "Xoay5-1" };

    void Start () {
        SetIndex();
        Up1.transform.DORotate(new Vector3(0, 0, 360), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        Up2.transform.DORotate(new Vector3(0, 0, -315), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }

    /// <summary>
    /// indexXoay must be 0–4. Both upper parts share one sprite name, and Under takes the matching
    /// lower one.
    /// </summary>
    void SetIndex()
    {
        Up1.GetComponent<tk2dSprite>().SetSprite(nameSpriteUP[indexXoay]);
        Up2.GetComponent<tk2dSprite>().SetSprite(nameSpriteUP[indexXoay]);
        Under.GetComponent<tk2dSprite>().SetSprite(nameSpriteUnder[indexXoay]);
    }
}
