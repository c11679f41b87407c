/*
 * Static volume levels, kept across scene loads, that the option menus read and write.
 */
using UnityEngine;

public class soundOptions : MonoBehaviour
{
    public static float masterValue = 0.75f;
    public static float musicValue = 0.8f;
    public static float effectValue = 0.9f;
    void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
}
