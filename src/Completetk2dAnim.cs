using DG.Tweening;
using UnityEngine;

/// <summary>
/// Destroys the object as soon as any clip on anim completes.
/// </summary>
public class Completetk2dAnim : MonoBehaviour
{
    public tk2dSpriteAnimator anim;


    // Start is called before the first frame update
    private void Start()
    {
        anim.AnimationCompleted += CompleteAnim;
    }

    void CompleteAnim(tk2dSpriteAnimator a, tk2dSpriteAnimationClip clip)
    {
        Destroy(gameObject);
    }
}
