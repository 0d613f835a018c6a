using UnityEngine;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// OneEdgeModifier sets a radius to one edge of an image.
/// </summary>
[ModifierID("Only One Edge")]
public class OnlyOneEdgeModifier : ProceduralImageModifier
{
    /// <summary>
    /// Enum indiacating edge.
    /// </summary>
    public enum ProceduralImageEdge
    {
        /// <summary>
        /// Indicates the top edge.
        /// </summary>
        Top,
        /// <summary>
        /// Indicates the bottom edge.
        /// </summary>
        Bottom,
        /// <summary>
        /// Indicates the left edge.
        /// </summary>
        Left,
        /// <summary>
        /// Indicates the right edge.
        /// </summary>
        Right
    }
    [SerializeField]
    private float radius;

    [SerializeField]
    private ProceduralImageEdge side;

    /// <summary>
    /// The radius of the edge.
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
            _Graphic.SetVerticesDirty();
        }
    }

    /// <summary>
    /// The side of the box that has rounded corners.
    /// </summary>
    public ProceduralImageEdge Side {
        get
        {
            return side;
        }

        set
        {
            side = value;
            _Graphic.SetVerticesDirty();
        }
    }

    /// <summary>
    /// Returns a constant vector.
    /// </summary>
    public override Vector4 CalculateRadius(Rect imageRect)
    {
        // Each side rounds the two corners touching it, in clockwise x top-left to w bottom-left
        // order; e.g. Right with radius 10 gives (0, 10, 10, 0).
        switch (side) {
            case ProceduralImageEdge.Top:
                return new Vector4(radius, radius, 0.0f, 0.0f);
            case ProceduralImageEdge.Right:
                return new Vector4(0, radius, radius, 0);
            case ProceduralImageEdge.Bottom:
                return new Vector4(0, 0, radius, radius);
            case ProceduralImageEdge.Left:
                return new Vector4(radius, 0, 0, radius);

            // Reached only for values outside the four named edges, such as a cast integer; no
            // corner is rounded.
            default:
                return new Vector4(0, 0, 0, 0);
        }
    }
}
