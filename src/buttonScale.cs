using UnityEngine;

public class buttonScale : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnMouseEnter()
	{
		// Hovering sets a fixed 100 by 100 size, so a RectTransform is required.
		gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2( 100, 100 );
		print("hello");
	}

	void OnMouseDown()
	{
		print("on mouse down");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
