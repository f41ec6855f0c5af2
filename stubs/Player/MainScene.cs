// Player: the first scene (loadMain) and the scene Main, built in code with the objects, components
// and field values that the scripts read.
using UnityEngine;

// Stands in for EZGUI's off-screen placement: the level packs stay awake (as in the game's scene)
// and sit in view only while their panel is shown.
public class ShowWithPanel : MonoBehaviour
{
    public GameObject panel;
    public Vector3 shown;
    public Vector3 hidden = new Vector3(1000, 0, 0);
    void LateUpdate() { transform.localPosition = panel.activeInHierarchy ? shown : hidden; }
}

public static class MainScene
{
    public static string ScreenshotFile;
    const float Z = -10; // menus lie in front of the field (cameras at z = -50)

    public static void Register()
    {
        EngineHost.RegisterScene("loadMain", () => Build.Add<loadMain>(Build.Obj("loadMain", (Transform)null)));
        EngineHost.RegisterScene("Main", BuildMain);
    }

    static T Comp<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Build.Add<T>(Build.Obj(name, parent, x, y, z));
    }

    static UIPanel Panel(string name, Component owner, float z = Z) { return Build.Panel(name, owner.transform, 0, 0, z); }

    static UIStateToggleBtn Toggle(string name, Transform parent, MonoBehaviour script, string method, float x, float y)
    {
        GameObject go = Build.Obj(name, parent, x, y);
        Build.Box(go, 1.6f, 0.8f, 0.2f);
        UIStateToggleBtn t = go.AddComponent<UIStateToggleBtn>();
        t.scriptWithMethodToInvoke = script;
        t.methodToInvoke = method;
        return t;
    }

    static Camera Cam(string name)
    {
        Camera c = Comp<Camera>(name, null, 0, 0, -50);
        c.orthographic = true;
        c.orthographicSize = 8;
        return c;
    }

    static GameObject Quad(string name, Transform parent, float x)
    {
        GameObject go = Build.Obj(name, parent, x, 0);
        Mesh m = new Mesh();
        m.vertices = new[] { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0) };
        m.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
        m.triangles = new[] { 0, 2, 1, 2, 3, 1 };
        m.RecalculateBounds();
        go.AddComponent<MeshFilter>().mesh = m;
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static void BuildMain()
    {
        Prefabs.Register();

        Camera main = Cam("MainCamera");
        main.gameObject.tag = "MainCamera";
        AudioListener listener = Build.Add<AudioListener>(main.gameObject);
        Camera sceneCam = Cam("SceneCamera");

        GameObject scene = Build.Tagged(Build.Obj("Scene", (Transform)null), "Scene");
        Build.Add<RotateScene>(scene);
        Build.Add<Rigidbody>(Build.Tagged(Build.Obj("Global_Joystick", (Transform)null), "Global_Joystick"));

        GameObject blood = Resources.Load("bloodParticle") as GameObject;
        foreach (string w in new[] { "Egypt", "UnderWater", "Ice" })
        {
            Liquid l = Comp<Liquid>("Liquid" + w, null, 0, -5, 20);
            l._liquid_L = Quad("liquid_L", l.transform, -3);
            l._liquid_R = Quad("liquid_R", l.transform, 3);
            l.bloodParticle = blood;
        }

        Comp<AudioManager>("AudioManager")._audioListener = listener;
        Comp<SaveLoadManager>("SaveLoadManager");

        View view = Comp<View>("View");
        view._timerMinute = Build.Add<tk2dTextMesh>(Build.Obj("TimerMinute", view.transform, -9.8f, 7.4f, Z));
        view._timerSeconds = Build.Add<tk2dTextMesh>(Build.Obj("TimerSeconds", view.transform, -9f, 7.4f, Z));
        view._timerMinute.gameObject.SetActive(false);
        view._timerSeconds.gameObject.SetActive(false);
        for (int i = 0; i < 5; i++) view.stars[i] = Build.Obj("HudStar_" + (i + 1), view.transform, -10.2f + 0.5f * i, 6.8f, Z);

        Model model = Comp<Model>("Model");
        RotateDetector det = Comp<RotateDetector>("RotateDetector", model.transform, 9, 5.5f, Z);
        det.rotation_circle = Build.Obj("rotation_circle", det.transform);
        det.pointer_l = Build.Obj("pointer_l", det.rotation_circle.transform, -0.8f, 0);
        det.pointer_r = Build.Obj("pointer_r", det.rotation_circle.transform, 0.8f, 0);
        det.light_red = Build.Obj("light_red", det.transform, -0.5f, -1.3f);
        det.light_green = Build.Obj("light_green", det.transform, 0.5f, -1.3f);
        model.rotateDetector = det;

        Comp<MyController>("MyController").SceneCamera = sceneCam;
        Comp<UIManager>("UIManager");

        // Main menu
        MainMenu mm = Comp<MainMenu>("MainMenu");
        UIPanel mmp = Panel("MainMenuPanel", mm);
        Build.Button("PlayButton", mmp.transform, mm, "PlayButtonClick", 0, 2, 3, 1.2f);
        Build.Button("CreditsButton", mmp.transform, mm, "OnCreditsButtonClick", 0, 0, 3, 1.2f);
        mm.SoundButton = Toggle("SoundButton", mmp.transform, mm, "OnClickSoundButton", -9, -7);
        GameObject magnet = Build.Obj("Magnet", mmp.transform, 6, 1);
        Build.Add<MeshRenderer>(magnet);
        Build.Add<MagnetInMenu>(magnet);
        mm.panels = new[] { mmp };

        // Credits
        Credits cr = Comp<Credits>("Credits");
        UIPanel crp = Panel("CreditsPanel", cr);
        Build.Text("CreditsText", crp.transform, "Credits", 0, 2);
        Build.Button("BackButton", crp.transform, cr, "OnBackButtonClick", -9, -7);
        cr.panels = new[] { crp };

        // World choice
        WorldSelect ws = Comp<WorldSelect>("WorldSelect");
        UIPanel wsp = Panel("WorldSelectPanel", ws);
        ws.EgyptWorldButton = WorldButton("EgyptWorldButton", wsp.transform, ws, "Egypt", -6);
        ws.UnderWaterWorldButton = WorldButton("UnderWaterWorldButton", wsp.transform, ws, "UnderWater", 0);
        ws.IceWorldButton = WorldButton("IceWorldButton", wsp.transform, ws, "IceWorld", 6);
        ws.totalStarsInAllWorld = Build.Text("totalStarsInAllWorld", wsp.transform, "0", -2, 6);
        ws.totalScoreInAllWorld = Build.Text("totalScoreInAllWorld", wsp.transform, "0", 2, 6);
        Build.Button("BackButton", wsp.transform, ws, "OnBackButtonClick", -9, -7);
        Build.Button("InAppButton", wsp.transform, ws, "OnInAppButtonClick", 9, -7);
        ws.panels = new[] { wsp };

        // Level choice with its three level packs
        SelectLevel sl = Comp<SelectLevel>("SelectLevel");
        UIPanel slp = Panel("SelectLevelPanel", sl);
        Build.Button("BackButton", slp.transform, sl, "OnBackButtonClick", -9, -7);
        sl.EditorModeCheckBox = Toggle("EditorModeCheckBox", slp.transform, sl, "OnEditorModeCheckBoxClick", 9, -7);
        sl.EditLevelButton = Build.Button("EditLevelButton", slp.transform, sl, "OnEditLevelButtonClick", 9, -5.8f).gameObject;
        sl.EditLevelButton.SetActive(false);
        sl.panels = new[] { slp };
        LevelPacks(sl, slp);

        // Purchases and the Tapjoy banner
        TapJoy tj = Comp<TapJoy>("TapJoy");
        UIPanel tjp = Panel("TapjoyBannerPanel", tj, Z - 2);
        Build.Button("TapjoyBannerButton", tjp.transform, tj, "OnTapjoyBannerButtonClick", 6, 6.8f, 3, 1);
        Build.Button("CloseTapjoyBannerButton", tjp.transform, tj, "OnCloseTapjoyBannerClick", 9.5f, 6.8f, 1, 1);
        tj.panels = new[] { tjp };

        InApp ia = Comp<InApp>("InApp");
        UIPanel iap = Panel("InAppPanel", ia);
        Build.Button("SmallSPButton", iap.transform, ia, "PurchaseSmallSP", -6, 2);
        Build.Button("MediumSPButton", iap.transform, ia, "PurchaseMediumSP", -2, 2);
        Build.Button("LargeSPButton", iap.transform, ia, "PurchaseLargeSP", 2, 2);
        Build.Button("BlackHolesSPButton", iap.transform, ia, "PurchaseBlackHolesSP", 6, 2);
        Build.Button("VideoStarsButton", iap.transform, tj, "OnVideoStarsButtonClick", -3, -2);
        Build.Button("FreeStarsButton", iap.transform, tj, "OnFreeStarsButtonClick", 3, -2);
        Build.Button("BackButton", iap.transform, ia, "OnBackButtonClick", -9, -7);
        ia.panels = new[] { iap };

        // In-level menus
        InGameMenu ig = Comp<InGameMenu>("InGameMenu");
        ig.background = Build.Add<tk2dSprite>(Build.Obj("background", ig.transform, 0, 0, 30));
        UIPanel igp = Panel("InGamePanel", ig);
        Build.Button("PauseButton", igp.transform, ig, "OnPauseButtonClick", -9.6f, 5.6f);
        Build.Button("RetryButton", igp.transform, ig, "OnRetryButtonClick", -9.6f, 4.4f);
        Build.Button("DeleteBlackHolesButton", igp.transform, ig, "OnDeleteBlackHolesButtonClick", -9.6f, -5.2f);
        ig.clicksToDeleteBlackHoles = Build.Text("clicksToDeleteBlackHoles", igp.transform, "0", -9.6f, -4.4f);
        Build.Button("BannerBlackHolesButton", igp.transform, ig, "BannerBlackHolesButtonClick", -9.6f, -6.6f);
        ig.panels = new[] { igp };
        ig.LevelInfoMenu = Panel("LevelInfoMenu", ig);
        ig.buyBlackHolesBanner_Panel = Panel("BuyBlackHolesBannerPanel", ig, Z - 2);
        Build.Button("BuyBlackHolesButton", ig.buyBlackHolesBanner_Panel.transform, ia, "PurchaseBlackHolesSP", 0, 0, 3, 1.2f);
        Build.Button("BannerCloseBlackHolesButton", ig.buyBlackHolesBanner_Panel.transform, ig, "BannerCloseBlackHolesButtonClick", 3, 0, 1, 1);

        PauseMenu pm = Comp<PauseMenu>("PauseMenu");
        UIPanel pp = Panel("PausePanel", pm);
        string[] pauseMethods = { "OnBackButtonClick", "OnRetryButtonClick", "OnMainMenuButtonClick", "OnSelectLevelButtonClick", "OnNextLevelButtonClick" };
        for (int i = 0; i < pauseMethods.Length; i++)
            Build.Button(pauseMethods[i].Substring(2, pauseMethods[i].Length - 7), pp.transform, pm, pauseMethods[i], 0, 4 - 1.5f * i, 3, 1);
        pm.panels = new[] { pp };

        LevelComplete lc = Comp<LevelComplete>("LevelComplete");
        lc.panel_end = EndPanel("LevelCompletePanel", lc, true);
        lc.panel_best_end = EndPanel("LevelCompleteBestPanel", lc, false);
        lc.Stars = new UIPanel[5];
        for (int i = 0; i < 5; i++)
        {
            lc.Stars[i] = Build.Panel("Star_" + (i + 1), lc.transform, -4 + 2 * i, 3.5f, Z - 1);
            Build.Add<Star>(lc.Stars[i].gameObject);
        }

        LevelFail lf = Comp<LevelFail>("LevelFail");
        lf.panel_fail = Panel("LevelFailPanel", lf);
        EndButtons(lf.panel_fail.transform, lf);

        Tutorials tu = Comp<Tutorials>("Tutorials");
        tu.panel = Panel("TutorialPanel", tu, Z - 1);
        tu.sprite_tutorial_panel = Build.Add<SimpleSprite>(Build.Obj("tutorial_panel", tu.panel.transform, 0, 0.5f));
        tu.sprite_tutorial_panel.pixelDimensions = new Vector2(512, 512);
        tu.sprite_tutorial_panel.width = 12;
        tu.sprite_tutorial_panel.height = 12;
        tu.sprite_tutorial_text = Build.Add<SimpleSprite>(Build.Obj("tutorial_text", tu.panel.transform, 0, 0.5f, -0.1f));
        Build.Button("CloseButton", tu.panel.transform, tu, "OnCLoseButtonClick", 0, -6.5f, 3, 1);

        LevelEditor le = Comp<LevelEditor>("LevelEditor");
        EditorScene.Build(le, sl, model);

        if (ScreenshotFile != null)
        {
            // Unity's Texture2D has no static FromFile, as it reads a PNG with LoadImage on the
            // file's bytes; here a null result, whether the file is missing or gives no texture,
            // is reported and no ScreenShotUpload is made.
            Texture2D tex = System.IO.File.Exists(ScreenshotFile) ? Texture2D.FromFile(ScreenshotFile) : null;
            if (tex == null) EngineHost.Print("player: no PNG image " + ScreenshotFile);
            else Comp<ScreenShotUpload>("ScreenShotUpload").tex = tex;
        }
    }

    static UIButton WorldButton(string name, Transform parent, WorldSelect ws, string method, float x)
    {
        UIButton b = Build.Button(name, parent, ws, method, x, 0, 4, 4);
        Build.Text("stars", b.transform, "0", 0, -1.5f, -0.1f);
        Build.Obj("world_lock", b.transform, 0, 0.5f, -0.1f);
        return b;
    }

    static void EndButtons(Transform panel, MonoBehaviour script)
    {
        Build.Button("RetryButton", panel, script, "OnRetryButtonClick", -4, -4.5f, 3, 1);
        Build.Button("SelectLevelButton", panel, script, "OnSelectLevelButtonClick", 0, -4.5f, 3, 1);
        Build.Button("NextLevelButton", panel, script, "OnNextLevelButtonClick", 4, -4.5f, 3, 1);
    }

    static UIPanel EndPanel(string name, LevelComplete lc, bool withBest)
    {
        UIPanel p = Panel(name, lc);
        Build.Text("score", p.transform, "0", -2, 1);
        Build.Text("time", p.transform, "0:00", 2, 1);
        if (withBest)
        {
            Build.Text("score_best", p.transform, "0", -2, -0.5f);
            Build.Text("time_best", p.transform, "0:00", 2, -0.5f);
        }
        EndButtons(p.transform, lc);
        Build.Button("TimerStarsSaveButton", p.transform, lc, "OnTimerStarsSaveButtonClick", 8, -6.5f, 3, 1);
        return p;
    }

    // Packs at Point_0 (front, open) and Point_1/Point_2 (floating at the right); Point_3 is a
    // waypoint. A level button flies along Levels/LevelPoint_0..N inside the pack's Center, which
    // ends turned by 255 degrees: the points are turned back so that the buttons land on a grid.
    static void LevelPacks(SelectLevel sl, UIPanel panel)
    {
        GameObject packs = Build.Obj("LevelPacks", (Transform)null, 1000, 0, 0);
        ShowWithPanel follow = Build.Add<ShowWithPanel>(packs);
        follow.panel = panel.gameObject;
        follow.shown = new Vector3(0, 0, Z);
        Build.Obj("Point_0", packs, -2.5f, 0);
        Build.Obj("Point_1", packs, 7.5f, 3.5f);
        Build.Obj("Point_2", packs, 7.5f, -3f);
        Build.Obj("Point_3", packs, 2.5f, -6.5f);
        GameObject levels = Build.Obj("Levels", packs);
        Quaternion back = Quaternion.Euler(0, 0, -255);
        for (int n = 0; n <= 10; n++)
        {
            Vector3 at = n == 0 ? new Vector3(0, 1.6f, 0) : new Vector3(-5 + 2.5f * ((n - 1) % 5), n <= 5 ? 3.2f : -3.2f, 0);
            at = back * at;
            Build.Obj("LevelPoint_" + n, levels, at.x, at.y, -1);
        }
        for (int i = 0; i < 3; i++) Pack(packs.transform, sl, i);
    }

    static void Pack(Transform parent, SelectLevel sl, int i)
    {
        int from = i * 10 + 1, to = i * 10 + 10;
        LevelPack lp = Comp<LevelPack>("LevelPack_" + (i + 1), parent);
        lp.starsFrom = from;
        lp.starsTo = to;
        lp.point_path_i = i;
        Transform all = Build.Obj("All", lp.transform).transform;
        Transform center = Build.Obj("Center", all).transform;
        lp.level_pack_closed_bg = Build.Obj("level_pack_closed_bg", center);
        lp.level_group_layer_bubble = Build.Obj("level_group_layer_bubble", center);
        Build.Obj("level_group_top", center);
        Build.Text("stars", Build.Obj("level_group_stars", center).transform, "0", 0, -0.8f);
        GameObject lk = Build.Obj("level_group_lock", center);
        lp.level_group_lock_stars = Build.Text("stars", lk.transform, "", 0, -0.8f);
        lk.SetActive(false);
        Build.Button("LevelPackButton", all, sl, "OnClickLevelPack", 0, 0, 2.4f, 2.4f);
        for (int l = from; l <= to; l++)
        {
            UIButton b = Build.Button(l.ToString(), center, sl, "", 0, 0, 1.2f, 1.2f, -1);
            b.collider.enabled = false;
            b.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            Build.Add<MyButton>(b.gameObject).buttonNumber = l - from + 1;
            for (int s = 1; s <= 5; s++)
                Build.Add<MeshRenderer>(Build.Obj(s.ToString(), b.transform, -0.6f + 0.3f * (s - 1), -0.8f));
        }
    }
}
