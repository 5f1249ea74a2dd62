/*
 * Copies the sorting layer name and order set in the inspector onto the TrailRenderer once, at
 * start.
 */
using UnityEngine;

public class SetlayerTrail : MonoBehaviour {

    public string nameLayer;
    public int Orderlayer;
	// Use this for initialization
	void Start ()
	{
	    GetComponent<TrailRenderer>().sortingLayerName = nameLayer;
	    GetComponent<TrailRenderer>().sortingOrder = Orderlayer;
    }
	
}
