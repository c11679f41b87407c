/*
 * Each frame moves this object toward `position` at `speed` units per second. Once it arrives, it
 * stops moving and enables the renderer on the object tagged "Exit Button".
 */
using UnityEngine;

public class MoveObject : MonoBehaviour
{
    public Vector3 position;
    public float speed;
    private bool moving = true;

    void Update()
    {
        if (moving)
        {
            transform.position = Vector3.MoveTowards(new Vector3(transform.position.x,transform.position.y,transform.position.z), position, speed * Time.smoothDeltaTime);
        }

        if (transform.position == position)
        {
            print("Position reached!");
            moving = false;
            GameObject.FindGameObjectWithTag("Exit Button").GetComponent<SVGImporter.SVGRenderer>().enabled = true;
        }
    }
}
