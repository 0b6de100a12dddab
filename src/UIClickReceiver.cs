/// <summary>
/// Receives the clicks of the buttons inside a popup (see PopUpButtonClick) instead of the GUI
/// controller.
/// </summary>
public interface UIClickReceiver
{
    void OnButtonClickEvent(string name);
}
