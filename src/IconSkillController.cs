/*
 * Shows one skill button whose sprite and cooldown both come from tables indexed by the current
 * weapon (GameManager.idWp, the row) and this button's idSkill (the column). UseSkill runs a
 * coroutine that turns off the BoxCollider. It then shows a clipped overlay and a countdown number
 * that both shrink over the cooldown, and turns the collider back on at the end.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class IconSkillController : MonoBehaviour
{
    public tk2dClippedSprite clipSkill;
    public tk2dTextMesh textmeshNumber;
    public int idSkill;

    string[][] nameSpriteSkillHero = {
                                            new string[3] {"puch_skill1","puch_skill2","puch_skill2"},
                                            new string[3] {"nuncha-skill1","nuncha-skill2","nuncha-skill3"},
                                            new string[3] {"sword-skill1","sword-skill2","sword-skill3"},
                                            new string[3] {"double-skill1","double-skill2","double-skill3"},
                                            new string[3] {"xoay-skill1","xoay-skill2","xoay-skill3"},
                                            new string[3] {"cloud-skill1","cloud-skill2","cloud-skill3"}
                                    };
    
    float[][] timeCoolDown = {
                                new float[3] {12f,18f,0},
                                new float[3] {15f,18f,24f},
                                new float[3] {18f,15f,30f},
                                new float[3] {15f,24f,30f},
                                new float[3] {18f,24f,35f},
                                new float[3] {15f,30f,28f}
};
    
    void Start()
    {
        // Both table lookups need idWp in 0..5 and idSkill in 0..2, or the jagged arrays throw.
        GetComponent<tk2dSprite>().SetSprite(nameSpriteSkillHero[GameManager.idWp][idSkill]);
    }
    
    public void UseSkill()
    {
        StartCoroutine(CooldownBox(timeCoolDown[GameManager.idWp][idSkill]));
    }
    IEnumerator CooldownBox(float _time)
    {
        // Starting one above the duration makes the truncated number read 13 first for a 12 second
        // cooldown and end near 1 instead of 0.
        float t = 0, timeLeft = _time + 1;
        textmeshNumber.text = ((int)timeLeft).ToString();
        textmeshNumber.Commit();
        GetComponent<BoxCollider>().enabled = false;
        clipSkill.gameObject.SetActive(true);
        while (t < _time)
        {
            // Each pass waits a hundredth of the duration, which is 0.12 s for 12 s. It then moves
            // the clip rect's y offset from 0 toward -1 in step with t.
            yield return new WaitForSeconds(_time / 100);
            t += _time / 100;
            timeLeft -=  _time / 100;
            clipSkill.ClipRect = new Rect(0, -t / _time, 1, 1);
            textmeshNumber.text = ((int)timeLeft).ToString();
            textmeshNumber.Commit();
        }
        clipSkill.gameObject.SetActive(false);

        GetComponent<BoxCollider>().enabled = true;
    }
}
