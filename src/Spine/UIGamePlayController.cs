/*
 * Runs one battle scene in one of three modes chosen by GameManager.stage: scripted waves from
 * GameManager.DataInstace below 60, a single boss from 60 to 65, and an endless mode above that
 * whose batches and enemy stats grow with kills. Awake and Start reset shared static state, load
 * music, background, platform and pet, and pass the stage's enemy prefabs through the spawn pool.
 * Spawning then runs on self-rescheduling Invoke timers that begin 2 s later. Every spawned enemy
 * joins GameManager.AllEnemy and reports to OnDeath, while Win and Lose exclude each other and end
 * in a result panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using PathologicalGames;
using DG.Tweening;

namespace Spine {
	public class UIGamePlayController : MonoBehaviour {
		/// <summary>
		/// Holds the distinct enemy ids of the current normal stage, filled by checkIndexEnemy; the
		/// boss-wave spawner picks from it at random.
		/// </summary>
		private List<int> listTam = new List<int> (){ };
		private SpawnPool pool;
		/// <summary>
		/// Once one flag is set it blocks the other outcome, so a run ends with one result panel.
		/// </summary>
		bool checkWin, checkLose;
		private Vector3 PosInstance;
		public  Transform pointMid, pointInstanceBG, pointInstancePlatform;
		/// <summary>
		/// Position inside the current wave's id row; it goes back to 0 when the row is used up.
		/// </summary>
		int countEnemyofTurn;
		/// <summary>
		/// Number of waves fully spawned so far; it equals the stage's wave count once every
		/// scripted wave is out.
		/// </summary>
		int countWave;
		public tk2dTextMesh textMeshMaxWave;
		public tk2dTextMesh textMeshWave;
		GameObject  enemy;
		int idEnemy,currentExp, ExpStage;
		public GameObject Player;
		public GameObject systemJoytick;
		public GameObject btnPause;
		int crrStage,idBG;
		int ExpS;
		public tk2dClippedSprite clipExp;
		public tk2dTextMesh textMeshStage;
		public AudioSource AudioGamePlay;
		public AudioClip[] AudioClipClip;
		private int IndexEnemy;
		/// <summary>
		/// Enemies per boss-wave batch, ((stage / 10) + 1) * 2; for example stage 29 gives 6.
		/// </summary>
		private int randomEnemy;
		private int countBoss;
		/// <summary>
		/// Endless batch size: it starts at 8 and grows by one per finished batch, up to 24.
		/// </summary>
		private int EnemyEndless = 8;
		private int tierEndless;	
		private float Ihp = 1;
		private int Idmg = 1;
		private int ICoin = 20;
		/// <summary>
		/// tierEndless indexes these three tables and is capped at 6, their last index.
		/// </summary>
		private float[] arrayHp = {1, 1.5f, 2.5f, 4.5f, 7f, 12f, 15f};
		private int[] arrayDmg = {1, 2, 3, 4, 5, 6, 8};
		private int[] arrayCoin = {20, 30, 35, 42, 50, 60, 75};
		/// <summary>
		/// countKill is shown on the win and lose screens. countKillBoss drives the endless boss
		/// thresholds and resets after boss 26.
		/// </summary>
		private int countKill,countKillBoss,countTurnEndless;
		void Awake(){
			pool = this.gameObject.GetComponent<SpawnPool> ();
			// OnDestroy removes this handler again, so the shared rating instance keeps no
			// reference to a destroyed controller.
			UniRate.Instance.OnUserAttemptToRate += this.OnUserAttemptToRate;
			GameManager.isMSGamePlay = true;

            Heyzap.HZInterstitialAd.Fetch();
            CheckMusic ();
		}
		// Use this for initialization
		void Start () {
			// These GameManager fields are static and outlive the previous scene, so each run
			// clears them here.
			Time.timeScale = 1;
			GameManager.AllEnemy.Clear ();
			GameManager.coinDrop = 0;
			GameManager.gemDrop = 0;
			GameManager.isStop = false;
			GameManager.isDmg = false;
			GameManager.BonusGift = 3;
			// checkStage sets crrStage, which every later call here reads, so it must run first.
			checkStage ();
			checkExpAndClipExp ();
			checkPet ();
			if (crrStage < 60) {
				checkIndexEnemy ();
				textMeshMaxWave.text = GameManager.DataInstace [crrStage].Length.ToString ();
				textMeshMaxWave.Commit ();
			} else if (crrStage < 66) {
				checkIndexBoss ();
			} else {
				checkIndexEndLess ();
			}
		}
		void Update(){
			if (crrStage < 60) {
				// Win needs an empty AllEnemy and every wave spawned; a momentary empty list
				// between waves does not win because countWave is still short.
				if (checkListEnemyDie (0) && checkWin == false && countWave == GameManager.DataInstace [crrStage].Length) {
					Win ();
				}
				// countWave counts completed waves, so the label shows at least Wave 1 while the
				// first wave is still spawning.
				if (countWave < 1) {
					textMeshWave.text = "Wave 1";
					textMeshWave.Commit ();
				} else {
					textMeshWave.text = "Wave " + countWave;
					textMeshWave.Commit ();
				}
			}
			// Checked every frame, including while paused, so a music toggle in the pause panel
			// mutes or unmutes at once.
			if (GameManager.key_music == 0) {
				AudioGamePlay.mute = true;
			} else {
				AudioGamePlay.mute = false;
			}
		}
			
		void checkPet(){
			if (GameManager.idPet >= 0) {
				// A negative idPet means no pet; otherwise the prefab named by the id spawns under
				// the player.
				Instantiate (Resources.Load ("Pet/" + GameManager.idPet), new Vector3 (Player.transform.position.x, -0.7f, 0f), Quaternion.identity);
			}
		}
		void CheckMusic(){
			// Random.Range on ints excludes the upper bound, so one of the first three clips is
			// picked.
			AudioGamePlay.clip = AudioClipClip[Random.Range (0, 3)];
			if (GameManager.key_music == 0) {
				AudioGamePlay.mute = true;
			} else {
				AudioGamePlay.mute = false;
			}
			AudioGamePlay.Play();
		}
		void OnUserAttemptToRate()
		{
			GameManager.rate = 1;

		}
		void OnDestroy(){
			UniRate.Instance.OnUserAttemptToRate -= this.OnUserAttemptToRate;
		}
		void checkStage(){
			crrStage = GameManager.stage;
			if (crrStage < 60) {
				// Ten stages share one background and platform set; for example stage 37 uses set
				// 3.
				idBG = crrStage / 10;
				// With Tutorial at 0 no spawn timer starts here, and waves wait for a call to
				// StartInstanceStage1.
				if (GameManager.Tutorial == 0) {
					btnPause.SetActive (false);
					systemJoytick.SetActive (false);
				} else {
					Invoke ("InstanceEnemy", 2f);
				}
				randomEnemy = ((crrStage / 10) + 1) * 2;
				textMeshStage.text = "Stage " + (crrStage + 1).ToString ();
			} else if (crrStage < 66) {
				// Boss stages 60 to 65 use sets 0 to 5 and are labelled Boss 1 to 6.
				idBG = crrStage - 60;
				Invoke ("InstanceBossSoLo", 2f);
				textMeshStage.text = "Boss " + (crrStage - 59);
			} else {
				idBG = Random.Range (0, 6);
				textMeshStage.text = "Black Hole";
				Invoke ("InstanceEnemyEndless", 2f);
			}
			textMeshStage.Commit ();
			InstanceBackground ();
			
		}

		public void StartInstanceStage1(){
			systemJoytick.SetActive (true);
			InstanceEnemy ();
		}
		void checkExpAndClipExp(){
			if (crrStage < 51) {
				// Experience per kill. For example stage 20 gives 10 + 20*26 = 530 and stage 55
				// gives 50 + 550 = 600; pet 0 adds a fifth, so 530 becomes 636.
				ExpS = 10 + (crrStage) * 26;
			} else {
				ExpS = 50 + (crrStage) * 10;
			}
			if (GameManager.idPet == 0) {
				ExpS = ExpS + ExpS / 5;
			}
			if (GameManager.levelPlayer < 60) {
				// Adds the earned fraction of the level cap to the bar's offset; for example Exp
				// 500 of a 2000 cap adds 0.25. The cap table is indexed by levelPlayer - 1, so
				// levels start at 1.
				clipExp.ClipRect = new Rect (0, (clipExp.ClipRect.y) + ((float)GameManager.Exp / (float)GameManager.ExpMaxlevelPlayer [GameManager.levelPlayer - 1]), 1, 1);
			} else {
				clipExp.ClipRect = new Rect (0, 0, 1, 1);
			}
		}
		void InstanceBackground(){ 
			GameObject _BG = (GameObject)Instantiate (Resources.Load ("BG/" + idBG));
			_BG.transform.parent = pointInstanceBG;
			_BG.transform.localPosition = new Vector3 (-7f, 0f, 0f);
			GameObject _PatForm = (GameObject)Instantiate (Resources.Load ("Platform/" + idBG));
			_PatForm.transform.parent = pointInstancePlatform;
			_PatForm.transform.localPosition =  Vector3.zero;
		}
		void OnclickPause(){
			AudioController.Instance.SoundButtonAll ();
			// Time stops until SystemPause.Finish sets it back to 1 after Continue.
			Time.timeScale = 0;
			systemJoytick.SetActive (false);
			GameObject go = (GameObject)Instantiate (Resources.Load ("UIGamePlay/systemPause"), pointMid.position, Quaternion.identity);
			// The panel needs the stage for Replay and this object to show the joystick again on
			// Continue.
			go.GetComponent<SystemPause> ().crStage = crrStage;
			go.GetComponent<SystemPause> ()._UIGamePlay = this.gameObject;
		}
		public void ShowJoytick(){
			systemJoytick.SetActive (true);
		}
		void checkIndexEnemy(){
			// Every distinct id in the stage's rows is spawned and despawned through the pool
			// once, which also builds listTam.
			listTam.Clear ();
			for (int b = 0; b < GameManager.DataInstace [crrStage].Length; b++) {
				for (int c = 0; c < GameManager.DataInstace [crrStage] [b].Length; c++) {
					IndexEnemy = GameManager.DataInstace [crrStage] [b] [c];
					if (!listTam.Contains (IndexEnemy)) {
						GameObject _go = (GameObject)Resources.Load ("Enemy/" + IndexEnemy);
						if (_go == null) {
							Debug.Log (IndexEnemy.ToString () + crrStage + "va" + b + "va" + c);
						}
						enemy = pool.Spawn (_go, new Vector3 (0, -2.05f, 0f), Quaternion.identity).gameObject;
						pool.Despawn (enemy.transform);
						listTam.Add (IndexEnemy);
					}
				}
			}
		}
		void checkIndexBoss(){
			// crrStage - 39 turns boss stages 60 to 65 into enemy ids 21 to 26, the same ids
			// InstanceBossSoLo spawns.
			GameObject _go = (GameObject)Resources.Load ("Enemy/" + (crrStage - 39));
			enemy = pool.Spawn (_go, new Vector3 (0, -2.02f, 0f), Quaternion.identity).gameObject;
			pool.Despawn (enemy.transform);
		}
		void checkIndexEndLess(){
			// Passes ids 0 to 16 through the pool, although endless spawns themselves use
			// Instantiate.
			for (int a = 0; a < 17; a++) {
				GameObject _go = (GameObject)Resources.Load ("Enemy/" + a);
				enemy = pool.Spawn (_go, new Vector3 (0, -2.02f, 0f), Quaternion.identity).gameObject;
				pool.Despawn (enemy.transform);
			}
		}
		public void Win(){
			if (checkLose == false) {
				checkWin = true;
				GameManager.isStop = true;
				// At half speed the scaled 2 s wait in AfterWin lasts about 4 real seconds.
				Time.timeScale = 0.5f;
				StartCoroutine(AfterWin ());
                Social.ReportScore(GameManager.countEnemy, "YOUR_LEADERBOARD_ID",
                        (bool success) => {
                            Debug.Log(success ? "Reported score successfully" : "Failed to report score");
                        });
				Firebase.Analytics.FirebaseAnalytics.LogEvent ("Win", "WinStage" + crrStage, 1);
			}
		}
		IEnumerator AfterWin(){
			yield return new WaitForSeconds (2f);
			AudioController.Instance.SoundWin ();
			GameManager.progressMission [5]++;
			GameManager.progressMissionDaily [2]++;
			systemJoytick.SetActive (false);
			GameObject stWin = Instantiate (Resources.Load ("UIGamePlay/SystemWin")) as GameObject;
			stWin.GetComponent<SystemWinController> ().crrStage = crrStage;
			stWin.GetComponent<SystemWinController> ().countKillE = countKill;
			stWin.transform.parent = pointMid;
			stWin.transform.localPosition = Vector3.zero;
			// Only wins below stage 60 advance the stage and key_stage; for example winning stage
			// 4 sets stage to 5, and key_stage to 5 if it was lower.
			if (GameManager.stage < 60) {
				GameManager.stage++;
			}
			if (GameManager.stage > GameManager.key_stage && crrStage < 60) {
				GameManager.key_stage = GameManager.stage;
			}
			CheckshowAdsFull ();
		}
		public void Lose(){
			if (checkWin == false) {
				checkLose = true;
				Time.timeScale = 0.5f;
				GameManager.isStop = true;
				StartCoroutine(AfterLose ());
				Firebase.Analytics.FirebaseAnalytics.LogEvent ("Lose", "Lose" + crrStage, 1);
			}
		}
		IEnumerator AfterLose(){
			yield return new WaitForSeconds (2f);
			AudioController.Instance.SoundLose ();
			systemJoytick.SetActive (false);
			GameObject stL = Instantiate (Resources.Load ("UIGamePlay/SystemLose")) as GameObject;
			stL.GetComponent<SystemLoseController> ().crrStage = crrStage;
			stL.GetComponent<SystemLoseController> ().countKillE = countKill;
			stL.transform.parent = pointMid;
			stL.transform.localPosition = Vector3.zero;
			GameManager.progressMission [6]++;
			CheckshowAdsFull ();
		}
		/// <summary>
		/// True when at most number enemies are alive; with 0 it means the field is clear.
		/// </summary>
		bool checkListEnemyDie(int number){
			bool _fewLeft = false;
			if(GameManager.AllEnemy.Count <= number){
				_fewLeft = true;
			}else{
				_fewLeft = false;
			}
			return _fewLeft;
		}
		void InstanceEnemy(){
			// Reschedules every 2.5 s while waves remain; a tick starts a wave only if 3 or fewer
			// enemies are left, otherwise it is skipped.
			if(countWave < GameManager.DataInstace[crrStage].Length && checkWin == false){
				Invoke ("InstanceEnemy", 2.5f);
				if (checkListEnemyDie (3)) {
					InstanceWave ();
				}
			}
			// Every tenth stage (9, 19, ...) switches to repeating boss batches once all scripted
			// waves are out, and the wave timer stops.
			if ((crrStage + 1) % 10 == 0) {
				if(countWave == GameManager.DataInstace[crrStage].Length){
					InstanceEnemyBoss ();
					CancelInvoke ("InstanceEnemy");
				}
			}
		}
		void InstanceWave(){
			// Each call spawns one enemy of the current wave and chains itself every 0.1 s until
			// the row is used up.
			idEnemy = GameManager.DataInstace [crrStage] [countWave] [countEnemyofTurn];
			// Ids 25 and 13 spawn higher (y -1 and -1.6) than the ground line -2.05, and x is an
			// int from -11 to 17.
			if (idEnemy == 25) {
				PosInstance = new Vector3 (Random.Range (-11, 18), -1f, 0f);
			} else if (idEnemy == 13) {
				PosInstance = new Vector3 (Random.Range (-11, 18), -1.6f, 0f);
			} else {
				PosInstance = new Vector3 (Random.Range (-11, 18), -2.05f, 0f);
			}
			enemy =  pool.Spawn ((Resources.Load("Enemy/"+ idEnemy) as GameObject),PosInstance,Quaternion.identity).gameObject;
			enemy.gameObject.GetComponent<EnemyController> ().EnemyKilled += OnDeath;
			GameManager.AllEnemy.Add (enemy);
			countEnemyofTurn++;

			if (countEnemyofTurn < GameManager.DataInstace [crrStage] [countWave].Length) {
				Invoke ("InstanceWave", 0.1f);
			} else {
				countWave++;
				countEnemyofTurn = 0;
			}

		}
		void InstanceEnemyBoss(){
			// Runs every 6 s until Win or Lose sets isStop; a batch starts only when 4 or fewer
			// enemies remain.
			if (GameManager.isStop == false) {
				if (checkListEnemyDie (4)) {
					InstanceEnemyBoss1 ();
				}
				Invoke ("InstanceEnemyBoss", 6f);
			} else {
				CancelInvoke ("InstanceEnemyBoss");
			}
		}
		void InstanceEnemyBoss1(){
			countTurnEndless++;
			PosInstance = new Vector3 (Random.Range (-11, 18), -2.05f, 0f);
			// A random listTam id means boss batches reuse the stage's own enemy types.
			// countTurnEndless is shared with the endless spawner, but one scene runs only one of
			// the two modes.
			GameObject enemy =  pool.Spawn ((Resources.Load("Enemy/"+ listTam[Random.Range (0, listTam.Count)]) as GameObject),PosInstance,Quaternion.identity).gameObject;
			enemy.gameObject.GetComponent<EnemyController> ().EnemyKilled += OnDeath;
			GameManager.AllEnemy.Add (enemy);
			if (countTurnEndless < randomEnemy) {
				Invoke ("InstanceEnemyBoss1", 0.1f);
			} else {
				countTurnEndless = 0;
			}
		}
		void InstanceBossSoLo(){
			switch (crrStage) {
			case 60: 
				idEnemy = 21;
				break;
			case 61: 
				idEnemy = 22;
				break;
			case 62: 
				idEnemy = 23;
				break;
			case 63: 
				idEnemy = 24;
				break;
			case 64: 
				idEnemy = 25;
				break;
			case 65: 
				idEnemy = 26;
				break;
			}
			if (idEnemy == 25) {
				PosInstance = new Vector3 (Random.Range (-11, 18), -1f, 0f);
			} else {
				PosInstance = new Vector3 (Random.Range (-11, 18), -2.05f, 0f);
			}
			enemy =  pool.Spawn ((Resources.Load("Enemy/"+ idEnemy) as GameObject),PosInstance,Quaternion.identity).gameObject;
			enemy.gameObject.GetComponent<EnemyController> ().EnemyKilled += OnDeath;
			GameManager.AllEnemy.Add (enemy);
		}
		void InstanceEnemyEndless(){
			// It reschedules before checking, so the 5 s loop keeps going even when no batch
			// starts.
			Invoke ("InstanceEnemyEndless", 5f);
			if (checkListEnemyDie (3) && GameManager.isStop == false) {
				SinhConEndless ();
			}
		}
		void checkIhpAndIdmg(){
			// For example tier 2 gives hp 2.5, damage 3 and coin 35.
			Ihp = arrayHp[tierEndless];
			Idmg = arrayDmg[tierEndless];
			ICoin = arrayCoin [tierEndless];
		}
		void SinhConEndless(){
			countTurnEndless++;
			// Picks ids 0 to 13, and id 13 spawns at y -1.6. These enemies are instantiated
			// directly and get the current tier stats.
			idEnemy = Random.Range (0, 14);
			if (idEnemy != 13) {
				PosInstance = new Vector3 (Random.Range (-11, 18), -2.05f, 0f);
			} else {
				PosInstance = new Vector3 (Random.Range (-11, 18), -1.6f, 0f);
			}
			GameObject enemy =  Instantiate (Resources.Load ("Enemy/" + idEnemy), PosInstance, Quaternion.identity) as GameObject;
			enemy.gameObject.GetComponent<EnemyController> ().SetDataEndless (Ihp, Idmg,ICoin);
			enemy.gameObject.GetComponent<EnemyController> ().EnemyKilled += OnDeath;
			GameManager.AllEnemy.Add (enemy);
			// The first batch spawns 8 enemies 0.1 s apart and the next one 9.
			if (countTurnEndless < EnemyEndless) {
				Invoke ("SinhConEndless", 0.1f);
			} else {
				if (EnemyEndless < 24) {
					EnemyEndless++;
				}
				countTurnEndless = 0;
			}
			// The kill thresholds 10, 40, 80, 150 and 400 each release one boss in order 21-25,
			// and each boss raises tierEndless.
			if (countKillBoss >= 10 && countKillBoss < 40) {
				if (countBoss == 0) {
					InstanceBossEndless (21);
					countBoss++;
					if (tierEndless < 6) {
						tierEndless++;
					}
				}
				checkIhpAndIdmg ();
			} else if (countKillBoss >= 40 && countKillBoss < 80) {
				if (countBoss == 1) {
					InstanceBossEndless (22);
					countBoss++;
					if (tierEndless < 6) {
						tierEndless++;
					}
				}
				checkIhpAndIdmg ();
			} else if (countKillBoss >= 80 && countKillBoss < 150) {
				if (countBoss == 2) {
					InstanceBossEndless (23);
					countBoss++;
					if (tierEndless < 6) {
						tierEndless++;
					}
				}
				checkIhpAndIdmg ();
			} else if (countKillBoss >= 150 && countKillBoss < 400) {
				if (countBoss == 3) {
					InstanceBossEndless (24);
					countBoss++;
					if (tierEndless < 6) {
						tierEndless++;
					}
				}
				checkIhpAndIdmg ();
			} else if (countKillBoss >= 400 && countKillBoss < 700) {
				if (countBoss == 4) {
					InstanceBossEndless (25);
					countBoss++;
					if (tierEndless < 6) {
						tierEndless++;
					}
				}
				checkIhpAndIdmg ();
			} else {
				if (countBoss == 5) {
					InstanceBossEndless (26);
					countBoss = 0;
					countKillBoss = 0;
					if (tierEndless < 6) {
						tierEndless++;
					}
				}
				checkIhpAndIdmg ();
			}
		}
		void InstanceBossEndless(int idBoss){
			// Boss 25 spawns at y -1. Callers raise tierEndless after this call, so each boss gets
			// the stats of the tier before it; the first one gets hp 1.
			if (idBoss != 25) {
				PosInstance = new Vector3 (Random.Range (-11, 18), -2.05f, 0f);
			} else {
				PosInstance = new Vector3 (Random.Range (-11, 18), -1f, 0f);
			}
			this.enemy = Instantiate (Resources.Load ("Enemy/" + idBoss), PosInstance, Quaternion.identity) as GameObject;
			this.enemy.gameObject.GetComponent<EnemyController> ().SetDataEndless (Ihp, Idmg, ICoin);
			this.enemy.gameObject.GetComponent<EnemyController> ().EnemyKilled += OnDeath;
			GameManager.AllEnemy.Add (this.enemy);
		}
		public void OnDeath(object sender,System.EventArgs e){
			// Each kill adds ExpS to Exp and moves the bar by ExpS over the level cap; for example
			// 530 of 2000 moves it 0.265. Reaching the cap sets Exp to 0, resets the bar to -1 and
			// levels the player up.
			countKill++;
			countKillBoss++;
			if (GameManager.levelPlayer < 60) {
				GameManager.Exp += ExpS;
				clipExp.ClipRect = new Rect (0, (clipExp.ClipRect.y) + ((float)ExpS / (float)GameManager.ExpMaxlevelPlayer[GameManager.levelPlayer - 1]), 1, 1);
				if (GameManager.Exp >= GameManager.ExpMaxlevelPlayer[GameManager.levelPlayer - 1]) {
					GameManager.Exp = 0;
					clipExp.ClipRect = new Rect (0, -1, 1, 1);
					GameManager.levelPlayer++;
					Player.GetComponent<PlayerController> ().LevelUp ();
				}
			}
			// countEnemy is the score reported on Win.
			GameManager.countEnemy++;
		}
		void CheckshowAdsFull(){
			// The check runs before countAds is incremented, so the first result sees 0. Results
			// 5, 10 and so on prompt for a rating if none was given and key_stage is at least 2.
			// Otherwise, with key_stage above 5 and isShowAds 0, boss and endless results show a
			// full ad, and normal stages do on even counts.
			if (GameManager.countAds %5 == 0 && GameManager.countAds > 0 && GameManager.key_stage >= 2 && GameManager.rate == 0) {
				UniRate.Instance.PromptIfNetworkAvailable();
			} else if (GameManager.key_stage > 5 && crrStage >= 60 && GameManager.isShowAds == 0) {
				if (crrStage < 66) {
                    AdsVideoController.ShowAdFull();
				} else {
                    AdsVideoController.ShowAdFull();
				}
            } else if (GameManager.key_stage > 5 && GameManager.countAds % 2 == 0 && GameManager.isShowAds == 0)
            {
                AdsVideoController.ShowAdFull();
            }
			GameManager.countAds++;
		}
	}
}
