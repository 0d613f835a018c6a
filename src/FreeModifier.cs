using UnityEngine;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// Modifier that applies the radius variables to the edges. The variables are
/// defined in the clockwise direction, e.g. x: top-left, y: top-right, z:
/// bottom-right, w: bottom-left.
/// </summary>
[ModifierID("Free")]
public class FreeModifier : ProceduralImageModifier
{
    [SerializeField]
    private Vector4 radius;
    /// <summary>
    /// The radii of the edges in a clockwise direction.
    /// </summary>
    public Vector4 Radius
    {
        get
        {
            return radius;
        }
        set
        {
            radius = value;
            // Marking vertices dirty makes the graphic rebuild its mesh so the new radii show.
            _Graphic.SetVerticesDirty();
        }
    }

    /// <summary>
    /// Returns a constant vector.
    /// </summary>
    public override Vector4 CalculateRadius(Rect imageRect)
    {
        return radius;
    }

    // OnValidate is called in the editor when a value is
    // changed in the inspector. We use this function so that
    // the assigned values stay positive.
    protected void OnValidate()
    {
        // Clamps negatives to zero only on inspector edits; values set through Radius at runtime
        // pass unchanged.
        radius.x = Mathf.Max(0, radius.x);
        radius.y = Mathf.Max(0, radius.y);
        radius.z = Mathf.Max(0, radius.z);
        radius.w = Mathf.Max(0, radius.w);
    }
}
