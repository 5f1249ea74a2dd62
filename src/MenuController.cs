/*
 * Sets a 60 fps target and requests social sign-in with an empty callback. It blinks the
 * tap-to-start sprite for as long as the scene runs, and the play handler opens the LoadingShop
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames;
public class MenuController : MonoBehaviour {

	public GameObject taptostart;
	// Use this for initialization
	void Start () {
        Application.targetFrameRate = 60;
		Social.localUser.Authenticate((bool success) => {
			});
		StartCoroutine (NhapNhay ());
		
	}

	/// <summary>
	/// One blink cycle shows the sprite opaque for 0.25 s, then transparent, and Alo restarts the
	/// cycle 0.2 s later, a 0.45 s period.
	/// </summary>
	IEnumerator NhapNhay(){
		taptostart.GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,1f);

		yield return new WaitForSeconds (0.25f);
		taptostart.GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,0f);
		Invoke ("Alo", 0.2f);
	}
	void Alo(){
		StartCoroutine (NhapNhay ());
	}
	void OnclickPlay(){
		AudioController.Instance.SoundButtonAll ();
		SceneManager.LoadScene ("LoadingShop");
	}
}
