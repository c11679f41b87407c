/*
 * After its delay, the object bobs one unit along y in an endless iTween ping-pong lasting 0.6
 * seconds per leg.
 */
using UnityEngine;

public class AmbientMovement : MonoBehaviour {
    public float delay;
	// Use this for initialization
	void Start () {
        iTween.MoveBy(this.gameObject, iTween.Hash("delay", delay,"y", 1, "looptype", "pingpong", "easetype", "easeInOutExpo", "time", .6));
    }
}
