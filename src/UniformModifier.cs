using UnityEngine;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// Modifier that applies a single radius variable to all edges.
/// </summary>
[ModifierID("Uniform")]
public class UniformModifier : ProceduralImageModifier
{
    [SerializeField]
    private float radius;
    /// <summary>
    /// The radius of the corners.
    /// </summary>
    public float Radius
    {
        get
        {
            return radius;
        }
        set
        {
            radius = value;
            // Forces a mesh rebuild so the new radius shows.
            _Graphic.SetVerticesDirty();
        }
    }

    /// <summary>
    /// Returns a constant vector.
    /// </summary>
    public override Vector4 CalculateRadius(Rect imageRect)
    {
        // The same radius on all four corners; the rect size is never consulted.
        return new Vector4(radius, radius, radius, radius);
    }
}
