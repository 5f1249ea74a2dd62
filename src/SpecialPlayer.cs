/*
 * Only holds a GameObject reference set in the inspector; it has no behaviour.
 */
using DG.Tweening;
using UnityEngine;

public class SpecialPlayer : MonoBehaviour
{
    public GameObject special;
}
