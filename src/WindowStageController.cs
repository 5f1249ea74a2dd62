using Spine;
using UnityEngine;

/// <summary>
/// The "SelectMap/WindowStage" popup: the ten stage buttons (StageController, idStage 0..9) of one
/// map. SelectMapController sets idWindow (the map) right after instantiating it, so the buttons get
/// their idMap before their Start reads it.
/// </summary>
public class WindowStageController : MonoBehaviour
{
    int map;

    public int idWindow
    {
        get { return map; }
        set
        {
            map = value;
            foreach (StageController stage in GetComponentsInChildren<StageController>(true))
                stage.idMap = value;
        }
    }

    void OnclickClose()
    {
        AudioController.Instance.SoundButtonAll();
        Destroy(gameObject);
    }
}
