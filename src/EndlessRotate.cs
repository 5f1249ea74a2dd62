/*
 * Spins the object a full turn about z every 3 s, looping forever at constant speed.
 */
using DG.Tweening;
using UnityEngine;

public class EndlessRotate : MonoBehaviour {
	// Use this for initialization
	void Start () {
		transform.DORotate(new Vector3(0, 0, -360), 3, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
	}
}
