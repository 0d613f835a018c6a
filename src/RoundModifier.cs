using UnityEngine;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// Modifier that creates a sphere by making the radii half the width of the
/// rectangle. Scale the image to get an ellipsoid.
/// </summary>
[ModifierID("Round")]
public class RoundModifier : ProceduralImageModifier
{
    /// <summary>
    /// Returns vector with the radii equal to half the width.
    /// </summary>
    public override Vector4 CalculateRadius(Rect imageRect)
    {
        // Half the shorter side, so a 100 by 60 rect gets radius 30, a capsule.
        float r = Mathf.Min(imageRect.width, imageRect.height) * 0.5f;
        return new Vector4(r, r, r, r);
    }
}
