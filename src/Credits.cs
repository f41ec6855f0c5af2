using UnityEngine;

/// <summary>
/// Credits menu: shown on ShowCredits from the main menu, Back returns to the main menu.
/// </summary>
public class Credits : MonoBehaviour
{
    public UIPanel[] panels;

    void BringIn()
    {
        foreach (UIPanel panel in panels)
            panel.BringIn();
    }

    public void Dismiss()
    {
        foreach (UIPanel panel in panels)
            panel.Dismiss();
    }

    public void OnBackButtonClick()
    {
        AudioManager.A.OnSound("button_click", 1f);
        Messenger.Broadcast(GuiEvents.MainMenuBringIn);
        Dismiss();
    }

    void OnEnable()
    {
        Messenger.AddListener(GuiEvents.ShowCredits, BringIn);
    }

    void OnDisable()
    {
        Messenger.RemoveListener(GuiEvents.ShowCredits, BringIn);
    }
}
