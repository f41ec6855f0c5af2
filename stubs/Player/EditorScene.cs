// Player: the level editor in the scene Main: its menu, the worlds' object scrolls and the panels,
// with LevelEditor's fields set as the inspector had them.
// Layout (main camera units, the screen is about 21.3 x 16): panels in a strip above the field
// (y 7.5 and 6.7) and below it (y -6.6 and -7.4), the object scroll at the right edge.
using UnityEngine;
using B = Build;

public static class EditorScene
{
    const float Z = -10;
    static readonly string[] Balls = { "BallBlue", "BallRed", "BallGreen", "BallYellow", "BallMetall", "BallFire", "BallIce", "BallBigFire", "BallBigIce", "BallBomb", "BallBubble", "BallBlackHole" };
    static readonly string[] Objects = { "Wall", "Box", "Cannon", "Basket", "Door", "BallStop", "BallMagnet", "BallMove" };

    public static void Build(LevelEditor le, SelectLevel sl, Model model)
    {
        Transform t = le.transform;

        // The editor's menu and object scrolls: children of LevelEditor, which the level pack
        // screen's checkbox shows and hides with them (SetActiveRecursively).
        UIPanel menu = B.Panel("EditorMenu", t, 0, 0, Z);
        Transform m = menu.transform;
        B.Button("TestLevelButton", m, sl, "OnTestLevelButtonClick", -7.2f, -7.4f, 1.2f, 0.6f);
        B.Button("ClearAllButton", m, sl, "OnClearAllButtonClick", -5.9f, -7.4f, 1.2f, 0.6f);
        B.Button("RGBColorButton", m, le, "ShowRGBColorButton", -4.6f, -7.4f, 1.2f, 0.6f);
        B.Button("TimerStarsButton", m, le, "ShowTimerToGetStarPanel", -3.3f, -7.4f, 1.2f, 0.6f);
        B.Button("RotateSensorButton", m, le, "ShowRotateSensorPanel", -2f, -7.4f, 1.2f, 0.6f);
        le._selectedObjectSizeWidth = B.Text("SizeWidth", m, "0.0", 5f, -7.4f);
        le._selectedObjectSizeHeight = B.Text("SizeHeight", m, "0.0", 5.8f, -7.4f);
        le._amountOfBallsCollisions = Stepper("AmountOfBallsCollisions", m, le, "AmountOfBallsCollisionsEditor", 7f, -7.4f, "0");
        le.Scroll_Egypt = Scroll("Scroll_Egypt", t, le);
        le.Scroll_UnderWater = Scroll("Scroll_UnderWater", t, le);
        le.Scroll_Ice = Scroll("Scroll_Ice", t, le);

        // The panels, apart from LevelEditor so that showing the editor does not show them all.
        Transform root = B.Obj("LevelEditorPanels", (Transform)null).transform;

        UIPanel del = B.Panel("ObjectsDeletePanel", root, 0, 0, Z);
        B.Button("DeleteButton", del.transform, le, "DeleteSelectedObject", -0.4f, -7.4f, 1.2f, 0.6f);
        B.Button("CloneButton", del.transform, le, "CloneSelectedObject", 0.9f, -7.4f, 1.2f, 0.6f);
        B.Button("MinusRotate", del.transform, le, "RotateSelectedObject", 2.2f, -7.4f, 1.2f, 0.6f);
        B.Button("PlusRotate", del.transform, le, "RotateSelectedObject", 3.5f, -7.4f, 1.2f, 0.6f);

        UIPanel z = B.Panel("MoveUpDownInZPanel", root, 0, 0, Z);
        le._moveUpDownInZ = Stepper("MoveZ", z.transform, le, "MoveUpDownInZClick", -7f, -6.6f, "0.000");

        UIPanel rot = B.Panel("RotationPanel", root, 0, 0, Z);
        le._simpleObjectRotationSpeed = Stepper("RotationSpeed", rot.transform, le, "SimpleObjectRotationSpeed", -4.5f, -6.6f, "0.0");
        le._IsDestroyable = Toggle("DestroyableToggle", rot.transform, le, "isDestroyable", -2.8f, -6.6f);
        le._isDestroyThrough = Toggle("DestroyThroughToggle", rot.transform, le, "isDestroyThrough", -1.4f, -6.6f);

        // The object panels, one at a time, above the field.
        UIPanel can = B.Panel("CannonPanel", root, 0, 0, Z);
        Transform c = can.transform;
        le._fromCannonPanel = List("BallsList", c, le, "CannonPanelBallClick", -7.6f, 7.5f);
        le._toCannonPanel = B.Add<UIScrollList>(B.Obj("ShootList", c, 1.4f, 7.5f));
        B.Button("ClearButton", c, le, "CannonPanelClearClick", 2.8f, 7.5f, 1.2f, 0.6f);
        le._shootForce = Stepper("ShootForce", c, le, "ShootForce", -7.2f, 6.7f, "0.0");
        le._shootCount = Stepper("ShootCount", c, le, "ShootCount", -5.4f, 6.7f, "0");
        le._shootInterval = Stepper("ShootInterval", c, le, "ShootInterval", -3.6f, 6.7f, "0.0");
        le._RotationSpeed = Stepper("CannonRotationSpeed", c, le, "CannonRotationSpeed", -1.8f, 6.7f, "0.0");
        le._isRandomShoot = Toggle("RandomShootToggle", c, le, "IsRandomShoot", 0.2f, 6.7f);

        UIPanel bas = B.Panel("BasketPanel", root, 0, 0, Z);
        le._basketBallTypeSelect = List("BallTypeList", bas.transform, le, "BasketBallTypeSelect", -7.6f, 7.5f);
        le._basketBallCount = Stepper("BallCount", bas.transform, le, "BasketBallCount", -7.2f, 6.7f, "0");
        le._basketBallMiddlePartCount = Stepper("MiddlePartCount", bas.transform, le, "BasketBallMiddlePartCount", -5.4f, 6.7f, "0");

        UIPanel bomb = B.Panel("BallBombPanel", root, 0, 0, Z);
        le._xplosiveRadius = Stepper("XplosiveRadius", bomb.transform, le, "XplosiveRadiusClick", -7.2f, 6.7f, "0.0");
        le._bombTimer = Stepper("BombTimer", bomb.transform, le, "bombTimerClick", -5.4f, 6.7f, "0.0");
        le._IsFreeBallBomb = Toggle("FreeToggle", bomb.transform, le, "IsBallBombFree", -3.6f, 6.7f);

        // LevelEditor has no method for this toggle yet (see IsBallStopFree in the report).
        UIPanel stop = B.Panel("BallStopPanel", root, 0, 0, Z);
        le._IsFreeBallStop = Toggle("FreeToggle", stop.transform, le, "IsBallStopFree", -7.2f, 6.7f);

        UIPanel mag = B.Panel("BallMagnetPanel", root, 0, 0, Z);
        le._IsFreeBallMagnet = Toggle("FreeToggle", mag.transform, le, "IsBallMagnetFree", -7.2f, 6.7f);

        // A place of its own: MyController.DoorHitted shows it without hiding the other panels.
        UIPanel door = B.Panel("DoorPanel", root, 0, 0, Z);
        le._doorOpen = Toggle("OpenToggle", door.transform, le, "isDoorOpen", 1.8f, 6.7f);
        le._doorTimer = Stepper("DoorTimer", door.transform, le, "DoorTimerClick", 3.4f, 6.7f, "0.0");

        // Colour: the +/- buttons' parent names the channel, as RGBColorClick reads it.
        UIPanel rgb = B.Panel("RGBColorPanel", root, 0, 0, Z);
        le.RedSlider = Channel("Red", rgb.transform, le, "RGBColorClick", "RGBColorPanelClickSlider", -5.6f, 7.5f, 3, out le._redColor);
        le.GreenSlider = Channel("Green", rgb.transform, le, "RGBColorClick", "RGBColorPanelClickSlider", 0.2f, 7.5f, 3, out le._greenColor);
        le.BlueSlider = Channel("Blue", rgb.transform, le, "RGBColorClick", "RGBColorPanelClickSlider", -5.6f, 6.7f, 3, out le._blueColor);

        // Star times: the parent Timer<N>Star names the entry, as TimerToGetStarClick reads it.
        UIPanel tim = B.Panel("TimerToGetStarPanel", root, 0, 0, Z);
        const string tc = "TimerToGetStarClick", ts = "TimerToGetStarClickSlider";
        le.Timer_5starSlider = Channel("Timer5Star", tim.transform, le, tc, ts, -6f, 7.5f, 2, out le._timer_5star);
        le.Timer_4starSlider = Channel("Timer4Star", tim.transform, le, tc, ts, -2.2f, 7.5f, 2, out le._timer_4star);
        le.Timer_3starSlider = Channel("Timer3Star", tim.transform, le, tc, ts, 1.6f, 7.5f, 2, out le._timer_3star);
        le.Timer_2starSlider = Channel("Timer2Star", tim.transform, le, tc, ts, -6f, 6.7f, 2, out le._timer_2star);
        le.Timer_1starSlider = Channel("Timer1Star", tim.transform, le, tc, ts, -2.2f, 6.7f, 2, out le._timer_1star);

        UIPanel sens = B.Panel("RotateSensorPanel", root, 0, 0, Z);
        le._rotateSensor = Stepper("RotateSensor", sens.transform, le, "RotateSensorClick", -7.2f, 6.7f, "000");

        le.LevelEditorPanels = new[] { del, z, door, can, bas, stop, bomb, rot, mag, rgb, tim, sens };
    }

    // A world's object scroll at the right edge: items named as the prefabs they make; pressing
    // one makes the object and drags it (LevelEditor.CreateObjectFromEditor).
    static GameObject Scroll(string name, Transform parent, LevelEditor le)
    {
        GameObject go = B.Obj(name, parent, 0, 0, Z);
        B.Add<UIPanel>(go);
        UIScrollList list = B.Add<UIScrollList>(go);
        string[] names = new string[Objects.Length + Balls.Length];
        Objects.CopyTo(names, 0);
        Balls.CopyTo(names, Objects.Length);
        list.sceneItems = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            UIListItem item = Item(names[i], go.transform, 9.5f + 0.7f * (i % 2), 5.8f - 0.7f * (i / 2));
            item.whenToInvoke = POINTER_INFO.INPUT_EVENT.PRESS;
            item.scriptWithMethodToInvoke = le;
            item.methodToInvoke = "CreateObjectFromEditor";
            list.sceneItems[i] = item.gameObject;
        }
        go.SetActive(false);
        return go;
    }

    // A list of the ball types in a row; tapping an item selects it and calls the list's method.
    static UIScrollList List(string name, Transform parent, LevelEditor le, string method, float x, float y)
    {
        GameObject go = B.Obj(name, parent, x, y);
        UIScrollList list = B.Add<UIScrollList>(go);
        list.scriptWithMethodToInvoke = le;
        list.methodToInvoke = method;
        list.sceneItems = new GameObject[Balls.Length];
        for (int i = 0; i < Balls.Length; i++) list.sceneItems[i] = Item(Balls[i], go.transform, 0.7f * i, 0).gameObject;
        return list;
    }

    static UIListItem Item(string name, Transform parent, float x, float y)
    {
        GameObject go = B.Obj(name, parent, x, y);
        B.Box(go, 0.6f, 0.6f, 0.2f);
        return B.Add<UIListItem>(go);
    }

    // Minus and Plus (held: the method steps while the button is down) under a parent named for
    // the value, and the value's text below them.
    static SpriteText Stepper(string name, Transform parent, LevelEditor le, string method, float x, float y, string text)
    {
        Transform g = B.Obj(name, parent, x, y).transform;
        Hold("Minus", g, le, method, -0.35f);
        Hold("Plus", g, le, method, 0.35f);
        return B.Text("Value", g, text, 0, -0.45f);
    }

    static void Hold(string name, Transform parent, LevelEditor le, string method, float x)
    {
        B.Button(name, parent, le, method, x, 0, 0.6f, 0.6f).whenToInvoke = POINTER_INFO.INPUT_EVENT.PRESS;
    }

    // Minus, a slider w wide and Plus under a parent named for the value; the value's text below.
    static UISlider Channel(string name, Transform parent, LevelEditor le, string click, string slide, float x, float y, float w, out SpriteText text)
    {
        Transform g = B.Obj(name, parent, x, y).transform;
        Hold("Minus", g, le, click, -w / 2 - 0.5f);
        Hold("Plus", g, le, click, w / 2 + 0.5f);
        GameObject s = B.Obj("Slider", g);
        B.Box(s, w, 0.5f, 0.2f);
        UISlider slider = B.Add<UISlider>(s);
        slider.scriptWithMethodToInvoke = le;
        slider.methodToInvoke = slide;
        text = B.Text("Value", g, "0", 0, -0.45f);
        return slider;
    }

    static UIStateToggleBtn Toggle(string name, Transform parent, LevelEditor le, string method, float x, float y)
    {
        GameObject go = B.Obj(name, parent, x, y);
        B.Box(go, 1.2f, 0.6f, 0.2f);
        UIStateToggleBtn tg = B.Add<UIStateToggleBtn>(go);
        tg.scriptWithMethodToInvoke = le;
        tg.methodToInvoke = method;
        return tg;
    }
}
