/*
 * Each frame, a ray from the mouse cursor moves the target to the first surface hit within 100
 * units; a left click spawns a bomb copy aimed at that position.
 */
using UnityEngine;

public class AccurateLob : MonoBehaviour {

    public Transform target;
	public GameObject bomb;
	
	void Update(){
		
		RaycastHit hit = new RaycastHit();
		Ray ray = new Ray(Camera.main.ScreenPointToRay(Input.mousePosition).origin,Camera.main.ScreenPointToRay(Input.mousePosition).direction);
		
		if(Physics.Raycast(ray.origin, ray.direction, out hit, 100.0f)){
			// With no hit, the target keeps its previous position, so a click still aims there.
			target.position = hit.point;
		}
		
		if(Input.GetMouseButtonDown(0)){
			GameObject bombClone = Instantiate(bomb);
			Bomb bombScript = bombClone.GetComponent<Bomb>();
			bombScript.targetPosition = target.position;
		}
		
	}
}
