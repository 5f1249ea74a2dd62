/*
 * Shows a timed loading screen. Start activates the Play Games platform, clears isMSGamePlay and
 * sets time scale to 1. A coroutine then fills a clipped bar while sliding the player sprite
 * across, and loads the Menu scene half a second after the last step.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingFirst : MonoBehaviour {
    public tk2dClippedSprite clipBar;
    private float stepPercent;
    public Transform Player;

    void Start () {
        PlayGamesPlatform.Activate();
        GameManager.isMSGamePlay = false;
       // The steps below wait in scaled seconds, so a time scale of 0 left over from a paused game
       // would stall the bar forever.
       Time.timeScale = 1;
        stepPercent = 1.665f;
        StartCoroutine(EndLoading());
       
    }

    IEnumerator EndLoading() {
        // 60 steps of stepPercent/100 = 0.01665 move the clip about 1.0 in roughly 1.2 s. The player
        // runs from x -4.1 to about -4.1 + 59*1.665*8.3/100 ≈ 4.05.
        for (int i = 0; i < 60; i++) {
            yield return new WaitForSeconds(0.02f);
            clipBar.ClipRect = new Rect(clipBar.ClipRect.x + (stepPercent / 100), 0, 1, 1);
            Player.position = new Vector3(-4.1f + ((stepPercent * i * 8.3f) / 100), Player.position.y, 0);
        }
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("Menu");
    }
   


}
