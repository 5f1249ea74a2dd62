/*
 * Builds the win panel. It titles the stage and pays a first-clear or repeat reward into
 * GameManager.totalCoin and totalGem. It shows that reward beside the run's drops and kill count
 * and offers Replay, Next or Home. GameManager.bonusStage counts earlier clears per stage and
 * chooses the reward tier.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SystemWinController : MonoBehaviour {

	public int crrStage;
	public int countKillE;
	public tk2dTextMesh textMeshStage;
	public tk2dTextMesh textMeshGem;
	public tk2dTextMesh textMeshGemDrop;
	public tk2dTextMesh textMeshCoin;
	public tk2dTextMesh textMeshCoinDrop;
	public tk2dTextMesh textMeshKill;
	public GameObject btnNext;
	public GameObject btnReplay;
	private int _bnsCoin,_bnsGem, _bnsCoinVIP,HesoVip;
	/// <summary>
	/// One entry per stage index 0 to 65: sixty normal stages, every tenth one larger, then the six
	/// boss stages.
	/// </summary>
	private int[] bonusCoin = {1000,1100,1200,1300,1400,1500,1600, 1700, 1800,	2500,
		2000, 2200, 2400, 2600, 2800,3000,3200,3400,3600,5000,
		4000,4200,4500,4600,4800,5000,5200,5400,5600,8000,
		6000,6200,6500,6500,6800,7000,7200,7400,7600,12000,
		8000,8200,8500,8800,9000,9200,9200,9500,9500,18000,
		10000,10500,11000,11500,12000,12500,13000,14000,15000,25000,
		6000,12000, 18000, 25000, 36000,50000};
	/// <summary>
	/// Gem rewards for boss stages 60 to 65, indexed by crrStage - 60.
	/// </summary>
	private int[] bonusGem = {40,80,120, 160, 220, 280};

	// Use this for initialization
	void Start () {
		// Stage 59 is the last normal stage, and boss stages come after it, so Next is hidden from
		// 59 on.
		if(crrStage >= 59)
		{
			btnNext.SetActive (false);
		}
		if (crrStage < 60) {
			textMeshStage.text = "Stage " + (crrStage + 1) + " Complete";
		}else if (crrStage < 66) {
			textMeshStage.text = "Boss " + (crrStage - 59) + " Complete";
		}
		textMeshStage.Commit ();
		if (GameManager.bonusStage [crrStage] == 0) {
			// A first clear pays triple coins. Stage 3 gives 1300*3 = 3900 coins and 15 gems;
			// stage 9, a tenth stage, gives 7500 coins and 15 + 20 = 35 gems.
			_bnsCoin = bonusCoin [crrStage] * 3;
			if (crrStage < 60) {
				int _crr = crrStage / 10 + 1;
				if ((crrStage + 1) % 10 == 0) {
					_bnsGem = 15 + 20 * _crr;
				} else {
					_bnsGem = 15 + 5 * (_crr - 1);
				}
			} else {
				_bnsGem = bonusGem [crrStage - 60];
			}
			GameManager.bonusStage [crrStage]++;
		} else {
			// A repeat clear pays half the coins with integer division. Stage 9 gives 1250 coins
			// and 3 + 2 = 5 gems; boss stage 61 gives 80 / 10 = 8 gems.
			_bnsCoin = bonusCoin [crrStage] / 2;
			if (crrStage < 60) {
				int _crr = crrStage / 10 + 1;
				if ((crrStage + 1) % 10 == 0) {
					_bnsGem = 3 + _crr * 2;
				} else {
					_bnsGem = 2 + _crr;
				}
			} else {
				_bnsGem = bonusGem [crrStage - 60]/10;
			}
		}
		GameManager.totalCoin += _bnsCoin;
		GameManager.totalGem += _bnsGem;
		textMeshCoin.text = _bnsCoin + "";
		textMeshCoin.Commit ();
		textMeshCoinDrop.text = "(+" + GameManager.coinDrop.ToString () + ")";
		textMeshCoinDrop.Commit ();
		textMeshGem.text = _bnsGem.ToString ();
		textMeshGem.Commit ();
		textMeshGemDrop.text = "(+" + GameManager.gemDrop.ToString () + ")";
		textMeshGemDrop.Commit ();
		textMeshKill.text = countKillE.ToString ();
		textMeshKill.ToString ();
		// In tutorial mode neither Replay nor Next is offered.
		if (GameManager.Tutorial == 1) {
			btnReplay.SetActive (false);
			btnNext.SetActive (false);
		}
	}
	void OnclickReplay(){
		AudioController.Instance.SoundButtonAll ();
		GameManager.stage = crrStage;
		SceneManager.LoadScene ("LoadingGamePlay");

	}
	void OnclickNext(){
		AudioController.Instance.SoundButtonAll ();
		GameManager.stage = crrStage + 1;
		SceneManager.LoadScene ("LoadingGamePlay");
	}
	void OnclickHome(){
		AudioController.Instance.SoundButtonAll ();
		SceneManager.LoadScene ("LoadingShop");

	}
}
