// Stand-in for the Procedural UI Image package's modifier base: the ModifierID attribute and the
// abstract modifier that gives the corner radii of its image's rect.
using System;

namespace UnityEngine.UI.ProceduralImage
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ModifierID : Attribute
    {
        public string Name { get; }
        public ModifierID(string name) => Name = name;
    }

    [DisallowMultipleComponent]
    public abstract class ProceduralImageModifier : MonoBehaviour
    {
        protected Graphic _Graphic => GetComponent<Graphic>();

        public abstract Vector4 CalculateRadius(Rect imageRect);

        public override string ToString()
        {
            Vector2 size = GetComponent<RectTransform>().sizeDelta;
            return $"{GetType().Name} radius {CalculateRadius(new Rect(0, 0, size.x, size.y))}";
        }
    }
}
