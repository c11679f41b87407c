using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spawns Ripple children on this UI element; RippleTimer calls CreateRipple every Rate seconds and
/// sets the colours.
/// </summary>
public class UIRipple : MonoBehaviour
{
    public Color StartColor = Color.white;
    public Color EndColor = Color.white;
    public float Speed = 3f;
    public float MaxSize = 5f;

    public void CreateRipple(Vector2 Offset)
    {
        GameObject ripple = new GameObject("Ripple");
        ripple.transform.SetParent(transform);
        ripple.transform.localPosition = new Vector3(Offset.x, Offset.y, 0);
        ripple.AddComponent<Image>();

        // Ripple grows and fades from these values in its own Start and Update.
        Ripple r = ripple.AddComponent<Ripple>();
        r.Speed = Speed;
        r.MaxSize = MaxSize;
        r.StartColor = StartColor;
        r.EndColor = EndColor;
    }
}
