/*
 * Sets up one map button from the shared stage counter GameManager.key_stage, where map idMap
 * covers values idMap * 10 through idMap * 10 + 9. A reached map gets a clickable select sprite
 * and progress text, while an unreached map gets the lock sprite and no collider. A click passes
 * idMap to SelectMapController.ShowWindowStage.
 */
using Spine;
using UnityEngine;

namespace Spine
{
	public class MapController : MonoBehaviour
	{
		public int idMap;
		public SelectMapController selectMap;
		public tk2dTextMesh textMeshStage;
		public GameObject Planet;
		public GameObject stBoss;
		private string[] nameSpriteLock = new string[]
		{
			"planet1_lock",
			"planet2_lock",
			"planet3_lock",
			"planet4_lock",
			"planet5_lock",
			"planet6_lock"
		};
		private string[] nameSpriteSelect = new string[]
		{
			"planet1_select",
			"planet2_select",
			"planet3_select",
			"planet4_select",
			"planet5_select",
			"planet6_select"
		};
		private void Start()
		{
			if (GameManager.key_stage >= this.idMap * 10)
			{
				base.GetComponent<BoxCollider>().enabled = true;
				base.GetComponent<tk2dSprite>().SetSprite(this.nameSpriteSelect[this.idMap]);
				this.Planet.SetActive(true);
				// Example: with idMap 2, a key_stage of 23 shows 3/10, and a key_stage of 30 or
				// more shows 10/10 and activates stBoss.
				if (GameManager.key_stage < (this.idMap + 1) * 10 && GameManager.key_stage >= this.idMap * 10)
				{
					this.textMeshStage.text = (GameManager.key_stage - this.idMap * 10).ToString() + "/10";
					this.stBoss.SetActive(false);
				}
				else
				{
					this.textMeshStage.text = "10/10";
					this.stBoss.SetActive(true);
				}
				this.textMeshStage.Commit();
			}
			else
			{
				base.GetComponent<BoxCollider>().enabled = false;
				base.GetComponent<tk2dSprite>().SetSprite(this.nameSpriteLock[this.idMap]);
				this.Planet.SetActive(false);
				this.stBoss.SetActive(false);
			}
		}
		private void OnclickMap()
		{
			AudioController.Instance.SoundButtonAll();
			this.selectMap.ShowWindowStage(this.idMap);
		}
	}
}
