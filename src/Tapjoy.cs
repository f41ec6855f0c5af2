/*
 * Shows and hides a group of UI panels. The video-stars button and a GuiEvents message bring every
 * panel in, and the banner and close buttons dismiss them all.
 */
using UnityEngine;

public class TapJoy : MonoBehaviour 
{

    public UIPanel[] panels;


    public void OnVideoStarsButtonClick()
    {
        BringIn();
    }

    public void OnFreeStarsButtonClick()
    {
        
    }

    public void OnTapjoyBannerButtonClick()
    {
        Dismiss();
    }

    public void OnCloseTapjoyBannerClick()
    {
        Dismiss();
    }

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
    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable means a disabled component never
        // receives the message.
        Messenger.AddListener(GuiEvents.ShowTapjoyBanner, BringIn);
    }
    void OnDisable()
    {
        Messenger.RemoveListener(GuiEvents.ShowTapjoyBanner, BringIn);
    }
}
