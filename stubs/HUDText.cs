// Stand-in for the UHT floating-text package (bl_HUDText, bl_UHTUtils, HUDTextInfo), not the package:
// a new text is printed with the place where it floats.
using System.Linq;
using UnityEngine;

public class HUDTextInfo
{
    public Transform target;
    public string text;
    public int Size;
    public Color Color;
    public float AnimationSpeed;
    public float VerticalPositionOffset;

    public HUDTextInfo(Transform target, string text)
    {
        this.target = target;
        this.text = text;
    }
}

public class bl_HUDText : MonoBehaviour
{
    public void NewText(HUDTextInfo info) =>
        Debug.Log("HUD text " + info.text + " over " + info.target.name + " at " + (info.target.position + Vector3.up * info.VerticalPositionOffset));
}

public static class bl_UHTUtils
{
    /// <summary>The scene's bl_HUDText.</summary>
    public static bl_HUDText GetHUDText => EngineLoop.Objects.Select(g => g.GetComponent<bl_HUDText>()).FirstOrDefault(h => h != null);
}
