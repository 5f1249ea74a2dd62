/*
 * Runs the pause panel that the gameplay controller spawns with time frozen. It pops the board in,
 * mirrors the global sound and music flags onto the OFF markers, and toggles those flags between 0
 * (off) and 1. It then either resumes play, reloads the stage stored in crStage, or opens the shop
 * scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Spine {
public class SystemPause : MonoBehaviour {

	public int crStage;
	public GameObject board;
	public GameObject OFFSound;
	public GameObject OFFMusic;
	public GameObject _UIGamePlay;
	void Start () {
		board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		// SetUpdate(true) runs the tween on unscaled time, which it needs because the pause button
		// sets timeScale to 0 before spawning this panel.
		board.transform.DOScale (1f, 0.25f).SetEase(Ease.Linear).SetUpdate(true);
		checkSoundandMusic ();
	}
	void OnclickContinue(){
		AudioController.Instance.SoundButtonAll ();
		_UIGamePlay.GetComponent<UIGamePlayController> ().ShowJoytick ();
		board.transform.DOScale (0, 0.25f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(Finish);
	}
	void OnclickReplay(){
		AudioController.Instance.SoundButtonAll ();
		GameManager.stage = crStage;
		SceneManager.LoadScene ("LoadingGamePlay");

	}
	void OnclickMenu(){
		SceneManager.LoadScene ("LoadingShop");

	}
	/// <summary>
	/// Time scale is restored only once the shrink tween has finished, so play resumes after the
	/// board is gone.
	/// </summary>
	void Finish(){
		Time.timeScale = 1;
		Destroy (this.gameObject);
	}

	void OnclickSound(){
		AudioController.Instance.SoundButtonAll ();
		// 0 means off, so the OFF marker is hidden when the flag becomes 1 and shown when it
		// becomes 0.
		if (GameManager.key_sound == 0) {
			GameManager.key_sound = 1;
			OFFSound.SetActive (false);
		} else {
			GameManager.key_sound = 0;
			OFFSound.SetActive (true);
		}
	}
	void OnclickMusic(){
		AudioController.Instance.SoundButtonAll ();
		if (GameManager.key_music == 0) {
			GameManager.key_music = 1;
			OFFMusic.SetActive (false);
		} else {
			GameManager.key_music = 0;
			OFFMusic.SetActive (true);
		}
	}
	void checkSoundandMusic(){
		if (GameManager.key_sound == 0) {
			OFFSound.SetActive (true);
		} else {
			OFFSound.SetActive (false);
		}
		if (GameManager.key_music == 0) {
			OFFMusic.SetActive (true);
		} else {
			OFFMusic.SetActive (false);
		}
	}
}
}
