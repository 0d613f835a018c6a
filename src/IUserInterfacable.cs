/// <summary>
/// A panel or overlay that UIManager shows and hides.
/// </summary>
public interface IUserInterfacable
{
    bool ShowUI();
    bool CloseUI();
}
