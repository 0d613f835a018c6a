/// <summary>
/// The action of a title menu button.
/// </summary>
public enum MainMenuButtons
{
    Exit,
    ShowTarget,
    HideTarget,
    Website
}
