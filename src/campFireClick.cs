/*
 * Counts clicks on this object and, after a random count, recolours the light under the
 * Campfire-tagged object cyan, magenta or green, then draws a new count.
 */
using UnityEngine;

public class campfireClick : MonoBehaviour {

    private int numClicks;
    private int tracker;

	// Use this for initialization
	void Awake () {
        // Integer Random.Range excludes the maximum, so the count runs from 3 to 6.
        numClicks = Mathf.FloorToInt(Random.Range(3, 7));
        tracker = 0;
    }
	
	void Start () {
	
	}

    void Update()
    {

    }

    void OnMouseDown()
    {
        // The recolour comes on the click after tracker reaches the count, e.g. a count of 3
        // recolours on the fourth click.
        if (tracker == numClicks)
        {
            int rand = Random.Range(1, 4);
            Color color = new Color();
            GameObject firelight = GameObject.FindGameObjectWithTag("Campfire");
            if (rand == 1)
            {
                color = Color.cyan;
            }
            else if (rand == 2)
            {
                color = Color.magenta;
            }
            else
            {
                color = Color.green;
            }
            firelight.GetComponentInChildren<Light>().color = color;
            numClicks = Random.Range(3, 7);
            tracker = 0;
        }
        else
        {
            tracker++;
        }
    }
}
