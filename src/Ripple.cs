/*
 * Grows a UI image from zero toward MaxSize while fading it from opaque StartColor to transparent
 * EndColor, then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ripple : MonoBehaviour
{
    public float Speed;
    public float MaxSize;
    public Color StartColor;
    public Color EndColor;
    

    // Use this for initialization
    void Start()
    {
        transform.localScale = new Vector3(0, 0, 0);
        GetComponent<Image>().color = new Color(StartColor.r,StartColor.g,StartColor.b, 1);
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame closes a fraction of the remaining gap, so the scale only approaches MaxSize.
        transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(MaxSize, MaxSize, MaxSize), Time.deltaTime * Speed);
        GetComponent<Image>().color = Color.Lerp(GetComponent<Image>().color, new Color(EndColor.r, EndColor.g, EndColor.b,0), Time.deltaTime * Speed);

        // The 99.5% threshold ends this; for example, MaxSize 2 stops at 1.99.
        if(transform.localScale.x >= MaxSize * 0.995f)
        {
            Destroy(gameObject);
        }
    }
}
