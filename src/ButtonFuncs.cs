/// <summary>
/// The action of a pause menu button.
/// </summary>
public enum ButtonFuncs
{
    Pause_Resume,
    Pause_Settings,
    Pause_SettingsBack,
    Pause_Exit,
    Pause_NextSong
}
