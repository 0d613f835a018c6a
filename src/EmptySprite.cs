/*
 * Loads a default sprite from Resources on the first request and caches it; IsEmptySprite compares
 * a given sprite with that cached one.
 */
using UnityEngine;

public static class EmptySprite
{
    private static Sprite instance;

    public static Sprite Get()
    {
        if (instance == null)
        {
            instance = Resources.Load<Sprite>("procedural_ui_image_default_sprite");
        }
        return instance;
    }

    public static bool IsEmptySprite(Sprite s)
    {
        if (Get() == s)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
