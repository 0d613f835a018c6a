using UnityEngine;

/// <summary>
/// Names shared by the scripts: sound effect clip names, input keys and tags.
/// </summary>
public static class GlobalConfig
{
    /// <summary>
    /// Each value is the name of the clip that AudioManager looks up.
    /// </summary>
    public static class SFX
    {
        public const string click = "click";
        public const string hover = "hover";
        public const string TextDialogue = "TextDialogue";
        public const string enemy_die = "enemy_die";
        public const string enemy_punch = "enemy_punch";
        public const string player_die = "player_die";
        public const string player_hit = "player_hit";
        public const string player_swing = "player_swing";
    }

    public static class Key
    {
        public const KeyCode Pause = KeyCode.Escape;
    }

    public static class Tag
    {
        public const string Player = "Player";
    }
}
