/*
 * Moves a dropped coin or pickup from its spawn point to the player. Start finds the Player-tagged
 * object, scales type 0 by numberCoin and picks a bounce side. OnCollisionEnter2D bounces the coin
 * off platforms up to three times, then makes it a trigger with no gravity. Type 0 then jumps
 * toward the player, and once isComplete is set by the jump or by the 4.5 s timer, Update homes it
 * in. Other types show Eff and home only while GameManager.isStop holds. Every frame x is clamped
 * to [-12, 18].
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CoinDrop : MonoBehaviour
{
    public int type;
    private bool isComplete;

    /// <summary>
    /// Counts confirmed platform bounces; at 3, the next collision ends the bouncing.
    /// </summary>
    private int count;

    private GameObject _Player;

    public GameObject Eff;
    public int numberCoin;

    private float numberscale;

    /// <summary>
    /// Always 0 or 1, because the int overload of Random.Range excludes its maximum; it fixes the
    /// side of every bounce.
    /// </summary>
    private int random;

    private void Start()
    {
        _Player = GameObject.FindGameObjectWithTag("Player");
        Invoke("completeWay2", 4.5f);
        // For example, 100 coins give 0.7 + 0.1 = 0.8.
        numberscale = 0.7f + 0.001f * numberCoin;

        if (type == 0)
        {
            transform.localScale = new Vector3(numberscale, numberscale, numberscale);
        }

        random = UnityEngine.Random.Range(0, 2);
    }

    // Update is called once per frame
    private void Update()
    {
        if (type == 0)
        {
            if (isComplete)
            {
                // The height offset of 0.3–0.6 is drawn again each frame, so the target jitters;
                // the speed is 8 units per second.
                transform.position = Vector3.MoveTowards(transform.position,
                    _Player.transform.position + new Vector3(0, UnityEngine.Random.Range(0.3f, 0.6f)),
                    8 * Time.deltaTime);
            }
        }
        else
        {
            if (GameManager.isStop)
            {
                transform.position = Vector3.MoveTowards(transform.position,
                    _Player.transform.position + new Vector3(0, UnityEngine.Random.Range(0.3f, 0.6f)),
                    8 * Time.deltaTime);
            }
        }

        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -12f, 18f), transform.position.y,
            transform.position.z);
    }

    private void OnCollisionEnter2D(Collision2D target)
    {
        if (count < 3)
        {
            if (target.gameObject.CompareTag("Platform"))
            {
                transform.parent = target.transform;
                // Only a platform within 0.3 units below counts as a bounce; the parent change
                // above happens either way.
                RaycastHit2D hit = Physics2D.BoxCast(transform.position, new Vector2(0.3f, 0.1f), 0, Vector2.down, 0.3f,
                    1 << LayerMask.NameToLayer("Platform"));
                if (hit.collider != null)
                {
                    if (random == 0)
                    {
                        GetComponent<Rigidbody2D>()
                            .AddForce(new Vector2(UnityEngine.Random.Range(0.1f, 0.35f), 1) *
                                      UnityEngine.Random.Range(240, 280));
                    }
                    else
                    {
                        GetComponent<Rigidbody2D>()
                            .AddForce(new Vector2(UnityEngine.Random.Range(-0.35f, -0.1f), 1) *
                                      UnityEngine.Random.Range(240, 280));
                    }

                    count++;
                }
            }
        }
        else
        {
            // Any collision after the third bounce lands here, whether or not it is a platform.
            GetComponent<BoxCollider2D>().isTrigger = true;
            GetComponent<Rigidbody2D>().gravityScale = 0;
            if (type == 0)
            {
                transform
                    .DOJump(
                        _Player.transform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f),
                            UnityEngine.Random.Range(0f, 0.7f),
                            0),
                        5,
                        1, UnityEngine.Random.Range(0.8f, 2f), false).SetEase(Ease.Linear)
                    .OnComplete(completeWay);
            }
            else
            {
                Eff.SetActive(true);
            }
        }
    }

    void completeWay2()
    {
        GetComponent<BoxCollider2D>().isTrigger = true;
        isComplete = true;
    }

    void completeWay()
    {
        isComplete = true;
    }
}
