/*
 * Keeps a pet hovering near the object tagged Player. Start caches the player and begins an
 * endless vertical bob. When the pet drifts more than 1.5 units away horizontally, Update walks it
 * back. Otherwise horizontal motion is handed to a DOTween patrol held in _tweenMove, which
 * FlipMove keeps re-aiming across the player. isMove marks that a patrol is running, so Update
 * starts only one at a time.
 */
using UnityEngine;
using DG.Tweening;

public class PetBuffController : MonoBehaviour {

    GameObject Player;
    float distance;
    bool isMove;
    public int type;
    Tween _tweenMove;
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        UpDown();
    }

    void Update()
    {
        distance = Mathf.Abs(transform.position.x - Player.transform.position.x);
        
        
            if (distance > 1.5f)
            {
            // Killing the patrol and clearing isMove lets the next in-range frame start a fresh
            // patrol from wherever the pet ends up.
            _tweenMove.Kill();
            isMove = false;
                if (transform.position.x < Player.transform.position.x)
                {
                    transform.Translate(Vector2.right * 2 * Time.deltaTime);
                    turnRight();
                }
                else
                {
                    transform.Translate(-Vector2.right * 2 * Time.deltaTime);
                    turnLeft();
                }
            }
            else if (isMove == false)
            {
            if (transform.position.x < Player.transform.position.x)
            {
                // The end point is fixed when the tween is created, so a moving player does not
                // retarget a running patrol.
                _tweenMove = transform.DOMoveX(Player.transform.position.x + 1.5f, 3).SetEase(Ease.Linear).OnComplete(FlipMove); 
                turnRight();
            }
            else
            {
                _tweenMove = transform.DOMoveX(Player.transform.position.x - 1.5f, 3).SetEase(Ease.Linear).OnComplete(FlipMove);
                turnLeft();
            }
                isMove = true;
            }
        
    }

    void FlipMove()
    {
        if (transform.position.x < Player.transform.position.x)
        {
            // Aiming 2 units past the player overshoots the 1.5 threshold. If the player stands
            // still, Update's distance check kills this tween before it finishes, and the pet
            // walks back.
            _tweenMove = transform.DOMoveX(Player.transform.position.x + 2, 3).SetEase(Ease.Linear).OnComplete(FlipMove);
            turnRight();
    }
        else
        {
            _tweenMove = transform.DOMoveX(Player.transform.position.x - 2, 3).SetEase(Ease.Linear).OnComplete(FlipMove);
            turnLeft();
        }
        isMove = true;
    }

    void UpDown()
    {
        // The bob is its own chain of 1 s tweens, so killing _tweenMove never stops it. Each hop
        // picks a high (0.8 to 1.2) or low (0 to 0.4) offset above the player's current y.
        if (Random.Range(0, 2) == 0)
        {
            transform.DOMoveY(Player.transform.position.y + Random.Range(0.8f, 1.2f), 1).SetEase(Ease.Linear).OnComplete(UpDown);
        }
        else
        {
            transform.DOMoveY(Player.transform.position.y + Random.Range(0f, 0.4f), 1).SetEase(Ease.Linear).OnComplete(UpDown);
        }
        
    }

    void turnRight()
    {
        // type 0 uses an x scale of -1 to face right and any other type uses +1; turnLeft mirrors
        // this.
        if (type == 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
    }

    void turnLeft()
    {
        if (type == 0)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }
    
}
