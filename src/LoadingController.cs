/*
 * Fills a loading bar and walks the player figure across it in 60 steps of 0.02 s. After a further
 * 0.5 s it loads Shop for typeOfLoading 0 or GamePlay for 1; other values load nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour
{
    public tk2dClippedSprite clipBar;
    private float stepPercent;
    public int typeOfLoading;

    public Transform Player;

    void Start()
    {
        GameManager.isMSGamePlay = false;
        // WaitForSeconds runs on scaled time, so a leftover timeScale of 0 would stall the loading
        // coroutine.
        Time.timeScale = 1;
        stepPercent = 1.665f;
        StartCoroutine(EndLoading());
    }

    IEnumerator EndLoading()
    {
        for (int i = 0; i < 60; i++)
        {
            yield return new WaitForSeconds(0.02f);
            clipBar.ClipRect = new Rect(clipBar.ClipRect.x + stepPercent / 100, 0f, 1f, 1f);
            // x runs from -4.1 at i = 0 to about 4.05 at i = 59 (1.665 × 59 × 8.3 / 100 ≈ 8.15).
            Player.position = new Vector3(-4.1f + stepPercent * i * 8.3f / 100, Player.position.y, 0);
        }

        yield return new WaitForSeconds(0.5f);
        if (typeOfLoading == 0)
        {
            SceneManager.LoadScene("Shop");
        }
        else if (typeOfLoading == 1)
        {
            SceneManager.LoadScene("GamePlay");
        }
    }
}
