/*
 * Sets up one stage button on the map screen. The global stage index is idMap * 10 + idStage, and
 * the button unlocks when that index is at most GameManager.key_stage. During tutorial steps 0 and
 * 4 it puts a pointer on the furthest unlocked stage. A click stores the global index in
 * GameManager.stage and loads the gameplay loading scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Spine
{
    public class StageController : MonoBehaviour
    {
        /// <summary>
        /// Stage index within its map, starting at 0 and shown to the player plus one. Each map
        /// counts as ten stages.
        /// </summary>
        public int idStage;
        public int idMap;
        public GameObject LockStage;

        public tk2dTextMesh textMeshStage;
        private GameObject tu;
        void Start()
        {
            textMeshStage.text = (idStage + 1).ToString();
            textMeshStage.Commit();
            // For example, idMap 1 and idStage 3 give stage 13, which is unlocked once key_stage
            // is 13 or more. A locked stage has its collider off, so it cannot be clicked.
            if (idStage + idMap * 10 <= GameManager.key_stage)
            {
                LockStage.SetActive(false);
                GetComponent<tk2dSprite>().SetSprite("stage_pick");
                GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                LockStage.SetActive(true);
                GetComponent<tk2dSprite>().SetSprite("stage_lock");
                GetComponent<BoxCollider>().enabled = false;
            }
            if (GameManager.Tutorial == 0)
            {
                // The condition holds only for the button whose global index equals key_stage,
                // which is the newest unlocked stage.
                if (idStage == GameManager.key_stage - idMap * 10)
                {
                    tutorial1();
                }
            }
            else if (GameManager.Tutorial == 4)
            {
                if (idStage == GameManager.key_stage - idMap * 10) {
                    tutorial1();
                }
            }
        }

        void tutorial1()
        {
            tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
            tu.transform.parent = transform;
            tu.transform.localPosition = new Vector3(0f, 0f, -2);
            tu.transform.localScale = Vector3.one;
            tu.GetComponent<TutorialController>()._target = gameObject;
        }

        public void OnclickMyself()
        {
            AudioController.Instance.SoundButtonAll();
            // The global index is written before the scene load.
            GameManager.stage = idStage + idMap * 10;
            SceneManager.LoadScene("LoadingGamePlay");
        }
    }
}
