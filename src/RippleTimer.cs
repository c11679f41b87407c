/*
 * Every Rate seconds, asks the attached UIRipple for a ripple at Offset and cycles through any
 * listed Colors for its start and end colours.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIRipple))]
public class RippleTimer : MonoBehaviour
{
    public Vector2 Offset;
    public float Rate;
    private float T;
    public List<Color> Colors = new List<Color>();
    private int ColorIndex;

    // Update is called once per frame
    void Update()
    {
        if (Time.time - T >= Rate)
        {
            GetComponent<UIRipple>().CreateRipple(Offset);
            T = Time.time;
            if (Colors.Count > 0)
            {
                // The colour is set after CreateRipple, so it applies to the following ripple.
                GetComponent<UIRipple>().StartColor = Colors[ColorIndex];
                GetComponent<UIRipple>().EndColor = Colors[ColorIndex];
                ColorIndex++;
                // Wraps the index; with three colours, it runs 0, 1, 2, 0.
                ColorIndex = ColorIndex % Colors.Count;
            }
        }
    }
}
