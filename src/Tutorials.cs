/*
 * Maps level numbers of the current world to tutorial image names and shows the matching image in
 * a panel until the close button is pressed. Tutorial_Init rebuilds the map on Start and whenever
 * LoadGameBackground is broadcast with a World. ShowTutorial is a coroutine that brings in the
 * panel, loads the image from Resources under "tutorials/", sizes the sprite, then polls
 * closeButtonPressed, which OnCLoseButtonClick sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorials : MonoBehaviour {
    public UIPanel panel;
    public SimpleSprite sprite_tutorial_panel, sprite_tutorial_text;

    /// <summary>
    /// Set in Start to the instance that started last.
    /// </summary>
    public static Tutorials T;

    /// <summary>
    /// Set by OnCLoseButtonClick, polled by ShowTutorial and cleared at its end.
    /// </summary>
    private bool closeButtonPressed;

    private IDictionary<int, string> tutorialByLevel = new Dictionary<int, string>();

    private GameObject tutorialGO;

    /// <summary>
    /// Texture of the last shown tutorial, unloaded before the next one is loaded.
    /// </summary>
    private Texture texture;

    private void Start() {
        T = this;
        Tutorial_Init(Model.world);
    }

    /// <summary>
    /// Clears first so switching worlds never mixes entries; only Egypt and UnderWater add any,
    /// every other world leaves the map empty. Dictionary.Add throws on a repeated level number.
    /// </summary>
    public void Tutorial_Init(World world) {
        tutorialByLevel.Clear();

        if (world == World.Egypt) {
            tutorialByLevel.Add(6,  "tutorial_5.0");
            tutorialByLevel.Add(11, "tutorial_3");
            tutorialByLevel.Add(20, "tutorial_6.2");
            tutorialByLevel.Add(24, "tutorial_11");

            tutorialByLevel.Add(13, "tutorial_4");
            tutorialByLevel.Add(18, "tutorial_7.2");
            tutorialByLevel.Add(30, "tutorial_10");

            tutorialByLevel.Add(28, "tutorial_8");
            tutorialByLevel.Add(4,  "tutorial_12");

            tutorialByLevel.Add(3, "tutorial_2");
            tutorialByLevel.Add(1, "tutorial_1");
        }

        if (world == World.UnderWater) {
            tutorialByLevel.Add(5, "tutorial_13");
        }

    }

    /// <summary>
    /// For a level with no entry it finishes at once, only clearing the flag. Otherwise one frame
    /// passes after bringing in the panel and another after unloading, before the image is loaded.
    /// </summary>
    public IEnumerator ShowTutorial(int LevelNumber) {
        if (tutorialByLevel.ContainsKey(LevelNumber) == true) {
            panel.BringIn();
            Messenger.Broadcast(GuiEvents.ShowTutorial);
            yield return null;
            Resources.UnloadAsset(texture);
            yield return null;
            LoadTutorialText(tutorialByLevel[LevelNumber]);

            while (closeButtonPressed == false) {
                yield return null;
            }
        }
        // Cleared on both paths so the next ShowTutorial waits for a new click.
        closeButtonPressed = false;
    }


    /// <summary>
    /// Ends the wait in ShowTutorial, hides the panel and broadcasts InGameMenuBringIn, which View
    /// answers with TimerShow.
    /// </summary>
    public void OnCLoseButtonClick() {
        closeButtonPressed = true;
        panel.Dismiss();
        Messenger.Broadcast(GuiEvents.InGameMenuBringIn);
    }

    // -------------------------------------------------------

    private void LoadTutorialText(string tutName) {

            texture = Resources.Load("tutorials/" + tutName) as Texture;
            sprite_tutorial_text.SetTexture((Texture2D)texture);
            // The pixel rectangle covers the whole image: lower-left corner at (0, height), size
            // width by height.
            sprite_tutorial_text.lowerLeftPixel = new Vector2(0, texture.height);
            sprite_tutorial_text.pixelDimensions = new Vector2(texture.width, texture.height);

            // World width is the text's pixel width as a fraction of the panel's pixel width,
            // times the panel's width; height keeps the image's aspect. A 512 by 256 text on a
            // 1024 pixel panel 10 units wide gives width 5 and height 2.5.
            var width = sprite_tutorial_text.pixelDimensions.x / sprite_tutorial_panel.pixelDimensions.x * sprite_tutorial_panel.width;
            sprite_tutorial_text.width  = width ;
            sprite_tutorial_text.height = sprite_tutorial_text.pixelDimensions.y / sprite_tutorial_text.pixelDimensions.x * width;
            sprite_tutorial_text.CalcSize();
    }

    private void OnEnable() {
        // Paired with the removal in OnDisable, so a disabled instance gets no world changes.
        Messenger<World>.AddListener(GameEvents.LoadGameBackground, Tutorial_Init);
    }

    private void OnDisable() {
        Messenger<World>.RemoveListener(GameEvents.LoadGameBackground, Tutorial_Init);
    }
}
