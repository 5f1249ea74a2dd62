/*
 * Fills the failure panel. It sets a title by stage range (normal below 60, boss 60 to 65, Black
 * Hole above) and shows the run's coin and gem drops from GameManager with the kill count set by
 * the gameplay controller. Replay reloads crrStage and Home opens the shop.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SystemLoseController : MonoBehaviour {

	public int crrStage;
	public int countKillE;
	public tk2dTextMesh textMeshStage;
	public tk2dTextMesh textMeshGem;
	public tk2dTextMesh textMeshGemdrop;
	public tk2dTextMesh textMeshCoin;
	public tk2dTextMesh textMeshCoinDrop;
	public tk2dTextMesh textMeshKill;
	public GameObject btnReplay;
	void Start () {
		if (crrStage < 60) {
			textMeshStage.text = "Stage " + (crrStage + 1) + " Failed";
		} else if (crrStage < 66) {
			textMeshStage.text = "Boss " + (crrStage - 59) + " Failed";
		} else {
			textMeshStage.text = "Black Hole Failed";
		}
		textMeshStage.Commit ();
		// A loss grants no stage reward, so both totals read 0 while the drop lines still show
		// what was picked up.
		textMeshCoin.text = "0";
		textMeshCoin.Commit ();
		textMeshCoinDrop.text = "(+" + GameManager.coinDrop.ToString () + ")";
		textMeshCoinDrop.Commit ();
		textMeshGem.text = "0";
		textMeshGem.Commit ();
		textMeshGemdrop.text = "(+" + GameManager.gemDrop.ToString () + ")";
		textMeshGemdrop.Commit ();
		textMeshKill.text = countKillE.ToString ();
		textMeshKill.ToString ();
		// In tutorial mode Replay is hidden, leaving Home.
		if (GameManager.Tutorial == 1) {
			btnReplay.SetActive (false);
		}
	}
	void OnclickReplay(){
		AudioController.Instance.SoundButtonAll ();
		GameManager.stage = crrStage;
		SceneManager.LoadScene ("LoadingGamePlay");
	}
	void OnclickHome(){
		AudioController.Instance.SoundButtonAll ();
		SceneManager.LoadScene ("LoadingShop");

	}
}
