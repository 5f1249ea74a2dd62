/*
 * Runs the map selection screen. On Start it resets time scale, syncs the sound and music icons,
 * updates mission progress and starts the current tutorial step. It also clears daily missions on
 * a new day and shows the pack icon and language flag. Each frame, Update refreshes the coin and
 * gem counters and the red mission badge. Button handlers slide the shop, settings and back
 * buttons with DOTween, spawn popups from Resources under pointMid, or load LoadingGamePlay.
 * Progress state lives in static GameManager fields that other screens also use.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using GooglePlayGames;
using System;
using UnityEngine.SceneManagement;

namespace Spine
{
	public class SelectMapController : MonoBehaviour
	{

		/// <summary>
		/// Toggle counter for the settings buttons: an even value slides them out, an odd value
		/// slides them back. OnclickShop sets it to 1 so its own call collapses them.
		/// </summary>
		int count;

		public Transform DOWN;

		public Transform pointMid;

		int countFinishAll;
		public Transform Map1;

		public GameObject Shop;

		public GameObject btnShop;

		public GameObject btnBack;

		public GameObject btnSound, btnMusic;

		public GameObject btnLanguage;

		public GameObject stbtn;

		public GameObject socialBtn;

		GameObject tu;

		public GameObject pointRed;

		public GameObject _dialogLanguage, Gift, packIcon;
		
		/// <summary>
		/// Targets for the six daily missions. Entry 5 is compared with how many of daily missions
		/// 0 to 4 are finished.
		/// </summary>
		int[] MaxDaily = new int[]{100, 100, 10, 5, 3, 5};

		/// <summary>
		/// One row per mission with six tier targets. receive[i] counts claimed tiers from 0 to 6,
		/// so Max[i][receive[i]] is the next target.
		/// </summary>
		int[][] Max = new int[][]{
			new int[] { 100, 500, 2000, 5000, 15000, 40000 }, // 0 
			new int[] { 100, 500, 2000, 5000, 15000, 40000 }, // 1 
			new int[] { 5, 15, 25, 40, 50, 60 }, // 2 
			new int[] { 5, 20, 50, 100, 200, 500 }, // 3 
			new int[] { 5, 10, 20, 30, 40, 50 }, // 4 
			new int[] { 10, 50, 100, 200, 500, 1000 }, // 5 
			new int[] { 5, 25, 50, 100, 200, 500 }, // 6 
			new int[] { 10, 50, 150, 300, 500, 1000 }, // 7
			new int[] { 10000, 50000, 200000, 500000, 1000000, 5000000 },
			new int[] { 10, 20, 50, 100, 200, 300 },
		};

		public tk2dTextMesh textMeshCoin;

		public tk2dTextMesh textmeshGem;

		void Start()
		{
			Time.timeScale = 1;
			GameManager.TutorialNoSave = 0;
			CheckMusicAndSound();
			SetMission();
			// Tutorial step 0 points at the first map and sets weapon 2 to level 20; step 1 sets
			// it back to 0, selects weapon 0 and points at the shop button.
			if (GameManager.Tutorial == 0)
			{
				tutorial1();
				GameManager.levelWeapon[2] = 20;
				GameManager.idWp = 2;
			}
			else if (GameManager.Tutorial == 1)
			{
				GameManager.levelWeapon[2] = 0;
				GameManager.idWp = 0;
				tutorial2();
			}
			else if (GameManager.Tutorial == 4)
			{
				tutorial1();
			}
			else if (GameManager.Tutorial >= 5 && GameManager.countPack % 10 == 0 && CheckPackShow() != -1)
			{
				showPack();
				GameManager.countPack++;
			}

			DateTime timeNow = DateTime.Now;

			// Daily missions reset when the year is later than the saved one, or when the day of
			// year is later within the same year. A saved year ahead of the clock skips both
			// updates.
			if (GameManager.saveYear <= timeNow.Year)
			{
				bool newYear = GameManager.saveYear < timeNow.Year;
				GameManager.saveYear = timeNow.Year;

				if (newYear || GameManager.saveDay < timeNow.DayOfYear)
				{
					GameManager.saveDay = timeNow.DayOfYear;

					RefreshMisionDaily();
				}
			}

			if (CheckPackShow() != -1)
			{
				packIcon.SetActive(true);
			}
			else
			{
				packIcon.SetActive(false);
			}

			CheckFlag();
		}

		void OnEnable()
		{
			if (Heyzap.HZIncentivizedAd.IsAvailable())
			{
				Gift.SetActive(true);
			}
			else
			{
				Gift.SetActive(false);
				// When no rewarded ad is ready, the gift button is hidden and an ad load is
				// requested. This check runs each time the object is enabled.
				AdsVideoController.LoadUnityAds();
			}
		}

		/// <summary>
		/// Each tutorial helper loads the Tutorial prefab under pointMid at z -2 over a different
		/// target. tu keeps only the latest one so handlers can destroy it.
		/// </summary>
		void tutorial1()
		{
			tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
			tu.transform.parent = pointMid;
			tu.transform.position = new Vector3(Map1.position.x, Map1.position.y, -2f);
			tu.GetComponent<TutorialController>()._target = this.gameObject;
		}

		void tutorial2()
		{
			tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
			tu.transform.parent = pointMid;
			tu.transform.position = new Vector3(btnShop.transform.position.x, btnShop.transform.position.y, -2f);
			tu.GetComponent<TutorialController>()._target = this.gameObject;
		}

		public void tutorialBack()
		{
			tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
			tu.transform.parent = pointMid;
			tu.transform.position = new Vector3(btnBack.transform.position.x, btnBack.transform.position.y, -2f);
			tu.GetComponent<TutorialController>()._target = this.gameObject;
		}

		public void OnclickMap1()
		{

			AudioController.Instance.SoundButtonAll();
			ShowWindowStage(0);
			if (tu != null)
			{
				Destroy(tu);
			}
		}

		void Update()
		{
			// Refreshed every frame, so coin and gem totals changed by popups or purchases show up
			// without any call back to this screen.
			textMeshCoin.text = GameManager.totalCoin.ToString();
			textMeshCoin.Commit();

			textmeshGem.text = GameManager.totalGem.ToString();
			textmeshGem.ToString();

			ShowPointRed();
		}

		void SetMission()
		{
			// Missions 2 and 4 mirror the current player level and stage key. Mission 8 keeps the
			// highest coin total seen, so spending coins never lowers it.
			GameManager.progressMission[2] = GameManager.levelPlayer;
			GameManager.progressMission[4] = GameManager.key_stage;

			if (GameManager.totalCoin > GameManager.progressMission[8])
			{
				GameManager.progressMission[8] = GameManager.totalCoin;
			}

			countFinishAll = 0;
			// The count of finished daily missions 0 to 4 becomes the progress of mission 5, which
			// completes once 3 of them are done.
			for (int i = 0; i < 5; i++)
			{
				if (GameManager.progressMissionDaily[i] >= MaxDaily[i])
				{
					countFinishAll++;
				}
			}

			GameManager.progressMissionDaily[5] = countFinishAll;
 
		}

		public void RefreshMisionDaily()
		{
			// Both arrays are cleared using receiveDaily's length, so progressMissionDaily must be
			// at least that long.
			for (int i = 0; i < GameManager.receiveDaily.Length; i++)
			{
				GameManager.receiveDaily[i] = 0;
				GameManager.progressMissionDaily[i] = 0;
			}
		}

		public void OpenSelectLanguage()
		{
			_dialogLanguage.SetActive(true);
			OnclickSetting();
		}

		void ShowPointRed()
		{
			bool show = false;

			// receive[i] equal to 6 means every tier is claimed and the mission is skipped, which
			// also keeps the Max index in range. For example, receive 2 on mission 3 compares its
			// progress with 50.
			for (int i = 0; i < Max.Length; i++)
			{
				if (GameManager.receive[i] < 6)
				{
					if (GameManager.progressMission[i] >= Max[i][GameManager.receive[i]])
					{
						show = true;
						break;
					}
				}
			}

			// A daily mission lights the badge only while unclaimed (receiveDaily 0) and at or
			// above its target.
			for (int i = 0; i < MaxDaily.Length; i++)
			{
				if(GameManager.receiveDaily[i] == 0)
				{
					if (GameManager.progressMissionDaily[i] >= MaxDaily[i])
					{
						show = true;
						break;
					}	
				}
			}

			if (show)
			{
				pointRed.SetActive(true);
			}
			else
			{
				pointRed.SetActive(false);
			}
		}

		public void ShowWindowStage(int idM)
		{
			// The window is parented under pointMid at its local origin with unit scale; idWindow
			// tells it which map was chosen.
			GameObject entry = Instantiate(Resources.Load("SelectMap/WindowStage")) as GameObject;
			entry.GetComponent<WindowStageController>().idWindow = idM;
			entry.transform.parent = pointMid;
			entry.transform.localPosition = Vector3.zero;
			entry.transform.localScale = Vector3.one;
		}

		public void OnclickShop()
		{
			AudioController.Instance.SoundButtonAll();
			btnShop.SetActive(false);
			// Setting count to 1 makes OnclickSetting take the odd branch and pull the settings
			// buttons back to 0. It leaves count at 2, so the next settings tap opens them again.
			count = 1;
			OnclickSetting();

			DOWN.DOLocalMoveY(-0.2f, 0.5f).SetEase(Ease.OutQuad);
			stbtn.transform.DOLocalMoveY(4.5f, 0.5f).SetEase(Ease.Linear);
			socialBtn.transform.DOLocalMoveY(-1f, 0.5f).SetEase(Ease.Linear);
			btnBack.SetActive(true);
			btnBack.transform.DOLocalMoveY(2.8f, 0.5f).SetEase(Ease.Linear);

			// The shop is set up with argument 0, placed below view at y -4 and slid up to 0.2.
			Shop.GetComponent<ShopController>().SetWhenBtnShopAll(0);
			Shop.transform.localPosition = new Vector3(0f, -4f, 0f);
			Shop.transform.DOLocalMoveY(0.2f, 0.5f).SetEase(Ease.OutQuad);

			// Tutorial steps 2 and 3 continue inside the shop, and this screen's pointer is then
			// destroyed.
			if (GameManager.Tutorial == 2)
			{
				Shop.GetComponent<ShopController>().tutorial1();
			}
			else if (GameManager.Tutorial == 3)
			{
				Shop.GetComponent<ShopController>().tutorial2();
			}

			if (tu != null)
			{
				Destroy(tu);
			}


		}

		public void OnclickBack()
		{
			AudioController.Instance.SoundButtonAll();
			Shop.transform.DOLocalMoveY(-4, 0.75f).SetEase(Ease.OutQuad);
			DOWN.DOLocalMoveY(-5f, 0.5f).SetEase(Ease.Linear);
			stbtn.transform.DOLocalMoveY(2.8f, 0.5f).SetEase(Ease.Linear);
			socialBtn.transform.DOLocalMoveY(0f, 0.5f).SetEase(Ease.Linear);
			// The back button is hidden and the shop button restored only after the slide ends, so
			// the shop cannot be reopened mid-animation.
			btnBack.transform.DOLocalMoveY(4.5f, 0.5f).SetEase(Ease.Linear).OnComplete(ShowBtnBack);

			// At tutorial step 4, leaving the shop replaces the pointer with a new one over the
			// first map.
			if(GameManager.Tutorial == 4)
			{
				if (tu != null)
				{
					Destroy(tu);
				}

				tutorial1();
			}
		}		

		void CheckFlag()
		{
			string lang = GameManager._languageSave;

			// The saved language is compared with SystemLanguage enum names. Brazil also maps to
			// the Portuguese flag, and anything unmatched, including null, shows English.
			if(lang == SystemLanguage.Chinese.ToString())
			{
				btnLanguage.GetComponent<tk2dSprite>().SetSprite("cn");
			}
			else if(lang == SystemLanguage.Thai.ToString())
			{
				btnLanguage.GetComponent<tk2dSprite>().SetSprite("th");
			}
			else if(lang == SystemLanguage.Spanish.ToString())
			{
				btnLanguage.GetComponent<tk2dSprite>().SetSprite("es");
			}
			else if(lang == SystemLanguage.Portuguese.ToString() || lang == "Brazil")
			{
				btnLanguage.GetComponent<tk2dSprite>().SetSprite("po");
			}
			else if(lang == SystemLanguage.Indonesian.ToString())
			{
				btnLanguage.GetComponent<tk2dSprite>().SetSprite("id");
			}
			else if(lang == SystemLanguage.Vietnamese.ToString())
			{
				btnLanguage.GetComponent<tk2dSprite>().SetSprite("vi");
			}
			else if(lang == SystemLanguage.Korean.ToString())
			{
				btnLanguage.GetComponent<tk2dSprite>().SetSprite("ko");
			}
			else if(lang == SystemLanguage.Japanese.ToString())
			{
				btnLanguage.GetComponent<tk2dSprite>().SetSprite("jp");
			}
			else
			{
				btnLanguage.GetComponent<tk2dSprite>().SetSprite("en");
			}
		}

		
        public void OnClickFB()
		{
			float time = Time.timeSinceLevelLoad;
			Application.OpenURL("fb://profile/0000000000000000");
			if (Time.timeSinceLevelLoad - time <= 1)
				Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
		}

		void ShowBtnBack()
		{
			btnBack.SetActive(false);
			btnShop.SetActive(true);
		}

		void OnclickMission()
		{
			AudioController.Instance.SoundButtonAll();

			GameObject entry = Instantiate(Resources.Load("SelectMap/Mission")) as GameObject;
			entry.transform.parent = pointMid;
			entry.transform.localPosition = Vector3.zero;
			entry.transform.localScale = Vector3.one;
		}

		/// <summary>
		/// Returns the index of the first pack with packUnlock 0 among the first packCount, or -1
		/// when all are unlocked; showPack passes this index to the popup.
		/// </summary>
		int CheckPackShow()
		{
			for (int i = 0; i < GameManager.packCount; i++)
			{
				if(GameManager.packUnlock[i] == 0)
				{
					return i;
				}
			}

			return -1;
		}

		void OnclickPack()
		{
			AudioController.Instance.SoundButtonAll();

			if(CheckPackShow() != -1)
			{
				showPack();
			}
		}

		void showPack()
		{
			GameObject entry = Instantiate(Resources.Load("SelectMap/SystemPack")) as GameObject;
			entry.GetComponent<SystemPackController>().ShowPackIndex(CheckPackShow());
			entry.transform.parent = pointMid;
			entry.transform.localPosition = Vector3.zero;
		}

		void OnclickSetting()
		{
			AudioController.Instance.SoundButtonAll();

			// An even count drops sound, music and language to staggered positions with a bounce,
			// and an odd count returns them to 0. The differing durations make them arrive one
			// after another.
			if (count % 2 == 0)
			{
				btnLanguage.transform.DOLocalMoveY(-1.8f, 0.25f).SetEase(Ease.OutBounce);
				btnSound.transform.DOLocalMoveY(-0.6f, 0.55f).SetEase(Ease.OutBounce);
				btnMusic.transform.DOLocalMoveY(-1.2f, 0.4f).SetEase(Ease.OutBounce);
			}
			else
			{
				btnSound.transform.DOLocalMoveY(0f, 0.55f).SetEase(Ease.Linear);
				btnMusic.transform.DOLocalMoveY(0f, 0.4f).SetEase(Ease.Linear);
				btnLanguage.transform.DOLocalMoveY(0f, 0.25f).SetEase(Ease.Linear);
			}

			count++;
		}

		void OnclickSound()
		{
			AudioController.Instance.SoundButtonAll();

			// key_sound 1 means on; a tap flips the value and shows the matching sprite, and
			// OnclickMusic treats key_music the same way.
			if (GameManager.key_sound == 0)
			{
				btnSound.GetComponent<tk2dSprite>().SetSprite("btn_sound");
				GameManager.key_sound = 1;
			}
			else
			{
				btnSound.GetComponent<tk2dSprite>().SetSprite("btn_sound off");
				GameManager.key_sound = 0;
			}
		}

		void OnclickMusic()
		{
			AudioController.Instance.SoundButtonAll();

			if (GameManager.key_music == 0)
			{
				btnMusic.GetComponent<tk2dSprite>().SetSprite("btn_music");
				GameManager.key_music = 1;
			}
			else
			{
				btnMusic.GetComponent<tk2dSprite>().SetSprite("btn_music off");
				GameManager.key_music = 0;
			}
		}

		void OnClickRank()
		{
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("LEADERBOARD_ID");
		}

		void CheckMusicAndSound()
		{
			if (GameManager.key_sound == 1)
			{
				btnSound.GetComponent<tk2dSprite>().SetSprite("btn_sound");
			}
			else
			{
				btnSound.GetComponent<tk2dSprite>().SetSprite("btn_sound off");
			}

			if (GameManager.key_music == 1)
			{
				btnMusic.GetComponent<tk2dSprite>().SetSprite("btn_music");
			}
			else
			{
				btnMusic.GetComponent<tk2dSprite>().SetSprite("btn_music off");
			}
		}

		void OnclickRate()
		{
			AudioController.Instance.SoundButtonAll();

			UniRate.Instance.RateIfNetworkAvailable();
			// rate is set to 1 right after the prompt is requested, whatever the request does.
			GameManager.rate = 1;
		}

		void OnclickShopCoinGem()
		{
			AudioController.Instance.SoundButtonAll();

			GameObject entry = Instantiate(Resources.Load("SelectMap/ShopCoinGem")) as GameObject;
			entry.transform.parent = pointMid;
			entry.transform.localPosition = Vector3.zero;
			entry.transform.localScale = Vector3.one;
		}

		void OnclickGift()
		{
			AudioController.Instance.SoundButtonAll();

			GameObject entry = Instantiate(Resources.Load("SelectMap/SystemGift")) as GameObject;
			entry.transform.parent = pointMid;
			entry.transform.localPosition = Vector3.zero;
			entry.transform.localScale = Vector3.one;
			// The gift button is hidden once its popup opens; OnEnable checks ad availability
			// again next time.
			Gift.SetActive(false);
		}


		void OnclickBoss(tk2dUIItem uiitem)
		{
			AudioController.Instance.SoundButtonAll();

			// The pressed item's IndexController index becomes the stage that LoadingGamePlay
			// loads. OnclickEndLess uses stage 66 instead.
			GameManager.stage = uiitem.gameObject.GetComponent<IndexController>().index;

			SceneManager.LoadScene("LoadingGamePlay");
		}

		void OnclickEndLess()
		{
			AudioController.Instance.SoundButtonAll();

			GameManager.stage = 66;

			SceneManager.LoadScene("LoadingGamePlay");
		}


		public void ChangeColortextCoin()
		{
			StartCoroutine(ChangeCoin());
		}

		public void ChangeColortextGem()
		{
			StartCoroutine(ChangeGem());
		}

		//Chang Coin
		IEnumerator ChangeCoin()
		{
			// Flashes the counter red for a quarter second, then sets cyan rather than restoring
			// the previous colour; ChangeGem does the same for gems.
			textMeshCoin.color = new Color( 1,  0,  0,  1);
			yield return new WaitForSeconds(0.25f);
			textMeshCoin.color = new Color(0f, 1f, 1f, 1);
		}

		IEnumerator ChangeGem()
		{
			textmeshGem.color = new Color(1, 0, 0, 1);
			yield return new WaitForSeconds(0.25f);
			textmeshGem.color = new Color(0f, 1f, 1f, 1);
		}
	}
}
