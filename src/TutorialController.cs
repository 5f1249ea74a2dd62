using Spine;
using UnityEngine;

/// <summary>
/// The pointer of the "Tutorial" prefab. The callers place it on the button to press and set _target
/// to the object that placed it. GameManager.Tutorial moves on once the pointer shows the last press
/// of its step: 0, skill 1 in the first stage (its tap then starts the waves); 1 and 2, the close
/// button of the weapon, then the gun upgrade dialog, after the upgrade was tapped; 3, the skin tab;
/// 4, the newest stage. 5 and above: done.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public GameObject _target;

    void Update()
    {
        if (_target == null)
            return;
        int step = GameManager.Tutorial;
        PlayerController player = _target.GetComponent<PlayerController>();
        DialogUpgradeController dialog = _target.GetComponent<DialogUpgradeController>();
        if ((step == 0 && player != null && transform.parent == player.allSkill[0].transform)
            || ((step == 1 || step == 2) && dialog != null && dialog.type == step - 1 && transform.parent == dialog.btnclose.transform)
            || (step == 3 && _target.GetComponent<ShopController>() != null)
            || (step == 4 && _target.GetComponent<StageController>() != null))
            GameManager.Tutorial++;
    }
}
