using Spine.Unity.Modules;
using UnityEngine;

/// <summary>
/// An enemy's explosive death: the skeleton becomes its ragdoll and the body is thrown up and away
/// from the hit side, harder than a plain ragdoll death.
/// </summary>
public class ExplosionRagdoll2D : MonoBehaviour
{
    /// <summary>The body lies left of the hitter, so it flies to the left.</summary>
    public bool isLeft;

    public void Apply()
    {
        SkeletonRagdoll2D ragdoll = GetComponent<SkeletonRagdoll2D>();
        ragdoll.Apply();
        ragdoll.gravityScale = 6f;
        ragdoll.RootRigidbody.AddForce(new Vector2(isLeft ? -1.5f : 1.5f, 3f) * Random.Range(24000, 30000));
    }
}
