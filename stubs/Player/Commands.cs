// Player: the typed commands (tap, press, release, point, key, wait, move, answer, review, show, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Commands
{
    class PlayerError : Exception { public PlayerError(string m) : base(m) { } }

    // Runs commands until `quit`, the end of the input, or the game quits.
    public static void Run(TextReader input)
    {
        string line;
        while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            EngineHost.Print("> " + line);
            if (!Do(line)) break;
        }
    }

    // One command; false for `quit`.
    public static bool Do(string line)
    {
        string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (a[0])
            {
                case "quit": return false;
                case "wait": Wait(F(a, 1)); break;
                case "tap":
                    PointAt(Arg(a, 1));
                    EngineHost.SetButton(true); EngineHost.Step();
                    EngineHost.SetButton(false); EngineHost.Step();
                    EngineHost.Step();
                    break;
                case "press":
                    if (a.Length > 1) PointAt(a[1]);
                    EngineHost.SetButton(true); EngineHost.Step();
                    break;
                case "release": EngineHost.SetButton(false); EngineHost.Step(); break;
                case "point":
                    if (a.Length > 2) EngineHost.SetPointer(new Vector3(F(a, 1), F(a, 2), 0));
                    else PointAt(Arg(a, 1));
                    EngineHost.Step();
                    break;
                case "key":
                    KeyCode k;
                    if (!Enum.TryParse(Arg(a, 1), out k)) throw new PlayerError("no key " + a[1]);
                    EngineHost.SetKey(k, true);
                    EngineHost.Step();
                    EngineHost.Run(Math.Max(0, (a.Length > 2 ? F(a, 2) : 0) - 1f / 60));
                    EngineHost.SetKey(k, false); EngineHost.Step();
                    break;
                case "move":
                    GameObject go = Find(Arg(a, 1), false);
                    go.transform.position = new Vector3(F(a, 2), F(a, 3), go.transform.position.z);
                    break;
                case "answer":
                    if (!EtceteraAndroid.AnswerDialog(Arg(a, 1))) throw new PlayerError("no dialog with " + a[1]);
                    EngineHost.Step();
                    break;
                case "review": EtceteraAndroid.AcceptReview(); EngineHost.Step(); break;
                case "show": Show(); break;
                default: throw new PlayerError("unknown command " + a[0]);
            }
        }
        catch (PlayerError e) { EngineHost.Print("player: " + e.Message); }
        return true;
    }

    // With --screenshot the frames keep to real time, so that the upload's answer can come in.
    static void Wait(float seconds)
    {
        if (MainScene.ScreenshotFile == null) { EngineHost.Run(seconds); return; }
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 1; i <= (int)Math.Round(seconds * 60); i++)
        {
            EngineHost.Step();
            int ahead = (int)(i * 1000 / 60.0 - clock.ElapsedMilliseconds);
            if (ahead > 0) System.Threading.Thread.Sleep(ahead);
        }
    }

    static string Arg(string[] a, int i)
    {
        if (i >= a.Length) throw new PlayerError("missing argument to " + a[0]);
        return a[i];
    }

    static float F(string[] a, int i)
    {
        float f;
        if (!float.TryParse(Arg(a, i), NumberStyles.Float, CultureInfo.InvariantCulture, out f)) throw new PlayerError("not a number: " + a[i]);
        return f;
    }

    // NAME or A/B (B with an ancestor A). Prefers a shown object, for taps one with a live collider.
    public static GameObject Find(string path, bool tappable)
    {
        string[] parts = path.Split('/');
        GameObject best = null;
        int bestRank = -1;
        foreach (GameObject go in EngineHost.SceneObjects)
        {
            if (!go || go.name != parts[parts.Length - 1] || !Ancestors(go.transform.parent, parts, parts.Length - 2)) continue;
            int rank = go.activeInHierarchy ? 1 : 0;
            Collider c = go.GetComponent<Collider>();
            if (rank == 1 && tappable && c && c.enabled) rank = 2;
            if (rank > bestRank) { best = go; bestRank = rank; }
        }
        if (!best) throw new PlayerError("no object " + path);
        if (bestRank == 0) EngineHost.Print("player: " + path + " is not shown");
        return best;
    }

    static bool Ancestors(Transform t, string[] parts, int i)
    {
        for (; i >= 0; i--)
        {
            while (t && t.name != parts[i]) t = t.parent;
            if (!t) return false;
            t = t.parent;
        }
        return true;
    }

    static bool UnderScene(Transform t)
    {
        for (; t; t = t.parent) if (t.gameObject.tag == "Scene") return true;
        return false;
    }

    static Camera CameraNamed(string name)
    {
        foreach (Camera c in Camera.allCameras) if (c.name == name) return c;
        throw new PlayerError("no camera " + name);
    }

    // Objects under Scene are seen through the scene camera, the rest through the main camera.
    static void PointAt(string name)
    {
        GameObject go = Find(name, true);
        Camera cam = CameraNamed(UnderScene(go.transform) ? "SceneCamera" : "MainCamera");
        Vector3 p = cam.WorldToScreenPoint(go.transform.position);
        EngineHost.SetPointer(new Vector3(p.x, p.y, 0));
    }

    static string N(float f) { return ((float)System.Math.Round(f, 2) + 0f).ToString("0.##", CultureInfo.InvariantCulture); }

    static string Angle(float a) { return N(Mathf.DeltaAngle(0, a)); }

    // Prints the shown panels with their texts and controls, the level packs, the HUD and the field.
    static void Show()
    {
        foreach (GameObject go in EngineHost.SceneObjects)
        {
            if (!go || !go.activeInHierarchy) continue;
            if (go.GetComponent<UIPanel>()) EngineHost.Print(PanelLine(go));
            LevelPack lp = go.GetComponent<LevelPack>();
            if (lp && lp.transform.parent.GetComponent<ShowWithPanel>().panel.activeInHierarchy) EngineHost.Print(PackLine(lp));
        }
        View v = View.V;
        if (v && v._timerMinute && v._timerMinute.gameObject.activeInHierarchy)
        {
            int lit = 0;
            foreach (GameObject s in v.stars) if (s && s.activeInHierarchy) lit++;
            EngineHost.Print("hud: time " + v._timerMinute.text + v._timerSeconds.text + (v._timerSeconds.color.b < 1 ? " (red)" : "") + (v._timerSeconds.transform.localScale.x < 1 ? " (pulsing)" : "") + ", stars " + lit);
            if (Model.liquid && Model.liquid.Liqui_R != null && Model.liquid.Liqui_R.TotalStep > 0)
                EngineHost.Print("hud: liquid " + N(Model.liquid.Step) + " of " + Model.liquid.Liqui_R.TotalStep);
        }
        if (Model.M && Model.M.rotateDetector && Model.M.rotateDetector.gameObject.activeInHierarchy)
            EngineHost.Print("hud: rotate sensor " + Model.rotateSensor + ", light " + (Model.M.rotateDetector.light_red.activeInHierarchy ? "red" : "green"));
        if (Model.scene)
        {
            Transform sc = Model.scene.transform;
            string bg = "";
            foreach (GameObject go in EngineHost.SceneObjects)
                if (go && go.activeInHierarchy && !go.transform.parent && go.name.EndsWith("BackGround")) bg += go.name + Look(go.transform) + ", ";
            EngineHost.Print("scene: " + bg + "camera " + (View.SceneCamera ? Angle(View.SceneCamera.transform.eulerAngles.z) : "?") + "°, field " + Angle(sc.eulerAngles.z) + "°, gravity (" + N(Physics.gravity.x) + ", " + N(Physics.gravity.y) + ")");
            foreach (Transform t in sc)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Vector3 p = t.position;
                EngineHost.Print("  " + t.name + " (" + N(p.x) + ", " + N(p.y) + ") " + Angle(t.eulerAngles.z) + "°" + Look(t));
                // A door's wings slide inside it: they are printed below it.
                if (t.GetComponent<Door>())
                    foreach (Transform w in t)
                        if (w.name == "Left" || w.name == "Right") EngineHost.Print("    " + w.name + " (" + N(w.position.x) + ", " + N(w.position.y) + ")");
                // A black hole's balls spiral inside it.
                if (t.GetComponent<BallBlackHole>())
                    foreach (Transform b in t)
                        if (b.GetComponent<Ball>()) EngineHost.Print("    " + b.name + " (" + N(b.position.x) + ", " + N(b.position.y) + ")" + Look(b));
            }
        }
    }

    // What differs from the prefab's look: the scale (when not 1) and the mesh colour (when not white).
    static string Look(Transform t)
    {
        string s = Mathf.Abs(t.localScale.x - 1) > 0.001f ? " x" + N(t.localScale.x) : "";
        MeshFilter f = t.GetComponentInChildren<MeshFilter>();
        Color32[] c = f && f.sharedMesh ? f.sharedMesh.colors32 : null;
        if (c != null && c.Length > 0 && (c[0].r & c[0].g & c[0].b) != 255) s += " #" + c[0].r.ToString("X2") + c[0].g.ToString("X2") + c[0].b.ToString("X2");
        return s;
    }

    static string PanelLine(GameObject panel)
    {
        StringBuilder texts = new StringBuilder(), controls = new StringBuilder();
        Walk(panel.transform, panel.transform, texts, controls);
        string line = "panel " + panel.name + ":" + texts;
        if (controls.Length > 0) line += (texts.Length > 0 ? " |" : "") + " buttons" + controls;
        return line;
    }

    static void Walk(Transform t, Transform panel, StringBuilder texts, StringBuilder controls)
    {
        foreach (Transform c in t)
        {
            if (!c.gameObject.activeInHierarchy || c.GetComponent<UIPanel>()) continue;
            string text = null;
            SpriteText st = c.GetComponent<SpriteText>();
            UITextField tf = c.GetComponent<UITextField>();
            tk2dTextMesh tm = c.GetComponent<tk2dTextMesh>();
            if (st) text = st.Text; else if (tf) text = tf.Text; else if (tm) text = tm.text;
            if (text != null) texts.Append(" " + RelPath(c, panel) + "=\"" + text + "\"");
            SimpleSprite img = c.GetComponent<SimpleSprite>();
            if (img && img.texture) texts.Append(" " + RelPath(c, panel) + "=[" + img.texture.name + "]");
            UIControl ctl = c.GetComponent<UIControl>();
            Collider col = c.GetComponent<Collider>();
            if (ctl && (!col || col.enabled))
            {
                controls.Append(" " + c.name);
                UIStateToggleBtn tg = ctl as UIStateToggleBtn;
                if (tg) controls.Append("[" + tg.StateNum + "]");
                if (!ctl.controlIsEnabled) controls.Append("(disabled)");
            }
            Walk(c, panel, texts, controls);
        }
    }

    static string RelPath(Transform t, Transform root)
    {
        string s = t.name;
        for (Transform p = t.parent; p && p != root; p = p.parent) s = p.name + "/" + s;
        return s;
    }

    static string PackLine(LevelPack lp)
    {
        StringBuilder sb = new StringBuilder("pack " + lp.name + ": levels " + lp.starsFrom + "-" + lp.starsTo + ", at Point_" + lp.point_path_i + ", " + lp.levelPackState);
        if (lp.starsCollectedInGroup_Text) sb.Append(", stars " + lp.starsCollectedInGroup_Text.Text);
        if (lp.isLevelPackClosed) sb.Append(", locked (" + lp.level_group_lock_stars.Text + " stars)");
        StringBuilder levels = new StringBuilder();
        foreach (MyButton b in lp.GetComponentsInChildren<MyButton>())
        {
            Collider col = b.GetComponent<Collider>();
            if (!col || !col.enabled) continue;
            int stars = 0;
            for (int s = 1; s <= 5; s++)
            {
                Transform st = b.transform.FindChild(s.ToString());
                if (st && st.gameObject.activeInHierarchy) stars++;
            }
            levels.Append(" " + b.name + (stars > 0 ? "(" + stars + "*)" : ""));
        }
        if (levels.Length > 0) sb.Append(", buttons:" + levels);
        return sb.ToString();
    }
}
