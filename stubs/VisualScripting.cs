// Stand-in for Unity Visual Scripting: its GetComponent<T>() extension on UnityEngine.Object.
using UnityEngine;

namespace Unity.VisualScripting
{
    public static class ComponentHolderProtocol
    {
        public static T GetComponent<T>(this Object uo) => uo is GameObject gameObject ? gameObject.GetComponent<T>() : ((Component)uo).GetComponent<T>();
    }
}
