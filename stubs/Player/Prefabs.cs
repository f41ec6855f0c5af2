// Stand-in for the game's prefabs (Unity's Resources folder assets), built in code at the paths the scripts load.
// Sizes: a ball is a sphere of radius 0.5 at scale 1 (big fire/ice and the black hole: scale 2);
// walls are 0.4 thick; the round field Wheel has radius 6 around the origin, behind the objects.
using System;
using UnityEngine;
using AuxClasses;

public static class Prefabs
{
    static readonly Color32 White = new Color32(255, 255, 255, 255);

    public static void Register()
    {
        Background("Egypt/EgyptBackGround", "BG_Color_Egypt", null);
        Background("UnderWater/UnderWatertBackGround", "BG_Color_UnderWater", typeof(Texture_Underwater_Quality));
        Background("Ice/IceBackGround", "BG_Color_Ice", typeof(Texture_Ice_Quality));
        Circle("Egypt/bg_circle_egypt");
        Circle("UnderWater/bg_circle_UnderWater ");
        Circle("Ice/Ice_Circle");
        EngineHost.RegisterPrefab("UnderWater/MiddleWall", () => WallPiece("MiddleWall", null, 0));
        EngineHost.RegisterPrefab("Ice/MiddleWall", () => WallPiece("MiddleWall", null, 0));
        EngineHost.RegisterPrefab("starsParticle", () => FixedParticle("starsParticle"));
        EngineHost.RegisterPrefab("bloodParticle", () => FixedParticle("bloodParticle"));
        EngineHost.RegisterPrefab("ObjectEditor", ObjectEditor);
        EngineHost.RegisterPrefab("Wall", Wall);
        EngineHost.RegisterPrefab("Box", Box);

        BallPrefab<BallBlue>(BallType.BallBlue);
        BallPrefab<Ball>(BallType.BallRed);
        BallPrefab<BallGreen>(BallType.BallGreen);
        BallPrefab<Ball>(BallType.BallYellow);
        BallPrefab<Ball>(BallType.BallMetall);
        BallPrefab<BallFire>(BallType.BallFire);
        BallPrefab<BallIce>(BallType.BallIce);
        BallPrefab<BallBigFire>(BallType.BallBigFire, 2);
        BallPrefab<BallBigIce>(BallType.BallBigIce, 2);
        EngineHost.RegisterPrefab("BallBlackHole", () =>
        {
            BallBlackHole b = NewBall<BallBlackHole>("BallBlackHole", BallType.BallBlackHole, "Balls", 2, false);
            b.collider.isTrigger = true;
            b.rigidbody.useGravity = false;
            Build.Obj("black_hole_1", b.gameObject);
            Build.Obj("black_hole_2", b.gameObject);
            return b.gameObject;
        });
        EngineHost.RegisterPrefab("BallBomb", () =>
        {
            BallBomb b = NewBall<BallBomb>("BallBomb", BallType.BallBomb, "Balls", 1, false);
            GameObject bomb = Build.Obj("Bomb", b.gameObject);
            Build.Obj("Fuse", bomb, 0, 0.5f, 0);
            b._xplosiveRadiusSprite = Build.Obj("XplosiveRadius", b.gameObject);
            b._xplosiveRadiusSprite.transform.localScale = new Vector3(6, 6, 0);
            b.fuseParticle = Particle("FuseParticle", false);
            return b.gameObject;
        });
        EngineHost.RegisterPrefab("BallStop", () => NewBall<BallStop>("BallStop", BallType.BallStop, "BallStop", 1, false).gameObject);
        EngineHost.RegisterPrefab("BallMagnet", () =>
        {
            BallMagnet m = NewBall<BallMagnet>("BallMagnet", BallType.BallMagnet, "Magnet", 1, false);
            m.rotateOrNotThisObject = false;
            return m.gameObject;
        });
        // BallMove sets no type of its own: it keeps BallInfo's default, a metal ball.
        EngineHost.RegisterPrefab("BallMove", () => NewBall<BallMove>("BallMove", BallType.BallMetall, "BallMove", 1, true).gameObject);
        EngineHost.RegisterPrefab("Cannon", Cannon);
        EngineHost.RegisterPrefab("Basket", Basket);
        EngineHost.RegisterPrefab("Door", Door);
        EngineHost.RegisterPrefab("BallBubble", () =>
        {
            BallBubble b = NewBall<BallBubble>("BallBubble", BallType.BallBubble, "Balls", 1, false);
            Build.Add<tk2dSprite>(Build.Obj("0", b.gameObject));
            return b.gameObject;
        });
    }

    // A plain quad of 4 vertices (w x h) with a renderer, for the scripts that colour meshes.
    static void Quad(GameObject go, float w, float h)
    {
        Mesh m = new Mesh();
        m.vertices = new Vector3[] { new Vector3(-w / 2, -h / 2, 0), new Vector3(w / 2, -h / 2, 0), new Vector3(-w / 2, h / 2, 0), new Vector3(w / 2, h / 2, 0) };
        m.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
        m.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
        go.AddComponent<MeshFilter>().sharedMesh = m;
        go.AddComponent<MeshRenderer>();
    }

    // A particle asset of its own (not in the prefab's tree), as the inspector's particle references are.
    static GameObject Particle(string name, bool destroyable)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<ParticleSystem>().playOnAwake = false;
        if (destroyable) go.AddComponent<ParticleDestroy>();
        return go;
    }

    static GameObject FixedParticle(string name)
    {
        GameObject go = Particle(name, false);
        go.AddComponent<CFX_ShurikenThreadFix>();
        return go;
    }

    static void Background(string path, string tag, Type quality)
    {
        EngineHost.RegisterPrefab(path, () =>
        {
            GameObject root = Build.Obj(path.Substring(path.IndexOf('/') + 1), (Transform)null, 0, 0, 20);
            if (quality != null) root.AddComponent(quality);
            GameObject ground = Build.Tagged(Build.Obj("Ground", root), tag);
            Quad(ground, 30, 30);
            return root;
        });
    }

    // The world's circle; its Wheel (tag rotor) is the field that a tap or drag turns: a trigger
    // sphere of radius 6 whose front lies at z = 2, behind the objects at z <= 0.
    static void Circle(string path)
    {
        EngineHost.RegisterPrefab(path, () =>
        {
            GameObject root = Build.Obj(path.Substring(path.IndexOf('/') + 1).Trim(), (Transform)null);
            GameObject wheel = Build.Tagged(Build.Obj("Wheel", root, 0, 0, 8), "rotor");
            SphereCollider s = wheel.AddComponent<SphereCollider>();
            s.radius = 6;
            s.isTrigger = true;
            return root;
        });
    }

    // A solid wall piece 0.4 wide and h long along its up axis, coloured by Wall.ChangeColor.
    static GameObject WallPiece(string name, GameObject parent, float y, float h = 1, string tag = "wallPart")
    {
        GameObject go = Build.Tagged(Build.Obj(name, parent, 0, y, 0), tag);
        Build.Box(go, 0.4f, h, 1);
        Quad(go, 0.4f, h);
        return go;
    }

    // Wall: circle ends 4 apart; each end piece (tag Wall, 0.5 long) drags its circle in the editor,
    // the middle (tag wallPart, box 1 long, scaled to the gap: 3) drags the whole wall.
    static GameObject Wall()
    {
        GameObject root = Build.Tagged(Build.Obj("Wall", (Transform)null), "Wall");
        Wall w = root.AddComponent<Wall>();
        w.canChangeColor = true;
        w.myColor = White;
        w.Walll = WallPiece("MiddleWall", root, 0);
        w.Walll.transform.localScale = new Vector3(1, 3, 1);
        w.WallCircl1 = Build.Tagged(Build.Obj("WallCircl1", root, 0, 2, 0), "WallCircle");
        w.WallCircl1.transform.localEulerAngles = new Vector3(0, 0, 180);
        w.WallCircl2 = Build.Tagged(Build.Obj("WallCircl2", root, 0, -2, 0), "WallCircle");
        w.WallEnd1 = WallPiece("WallEnd1", w.WallCircl1, 0.25f, 0.5f, "Wall");
        w.WallEnd2 = WallPiece("WallEnd2", w.WallCircl2, 0.25f, 0.5f, "Wall");
        return root;
    }

    // The simple object: a 1 x 1 box (tag simple) that the editor can colour, turn and mark destroyable.
    static GameObject Box()
    {
        GameObject root = Build.Tagged(Build.Obj("Box", (Transform)null), "simple");
        MainPhysObject m = root.AddComponent<MainPhysObject>();
        m.canChangeColor = true;
        m.myColor = White;
        Build.Box(root, 1, 1, 1);
        Quad(root, 1, 1);
        return root;
    }

    // Cannon: a 1 x 1 body; a ball waits at its centre and slides 1.5 up (out of the body) to be shot.
    static GameObject Cannon()
    {
        GameObject root = Build.Tagged(Build.Obj("Cannon", (Transform)null), "Cannon");
        MainPhysObject c = root.AddComponent<Cannon>();
        c.myColor = White;
        Build.Box(root, 1, 1, 1);
        Build.Obj("barrel", root, 0, 0.75f, 0);
        Build.Obj("smoke", root, 0, 1.5f, 0).AddComponent<ParticleSystem>().playOnAwake = false;
        return root;
    }

    // Basket (tag Basket): floor, rim Top, and MiddlePart pieces (0.5 high, a trigger box over both
    // sides) stacked between them; its own trigger box is the inside, 1.2 wide (a ball fits).
    static GameObject Basket()
    {
        GameObject root = Build.Tagged(Build.Obj("Basket", (Transform)null), "Basket");
        Basket b = root.AddComponent<Basket>();
        b.myColor = White;
        BoxCollider inside = Build.Box(root, 1.2f, 0.3f, 1);
        inside.center = new Vector3(0, 0.35f, 0);
        inside.isTrigger = true;
        Build.Box(Build.Obj("Bottom", root, 0, 0.1f, 0), 1.6f, 0.2f, 1);
        GameObject middle = Build.Obj("MiddlePart", root, 0, 0.45f, 0);
        Build.Box(middle, 1.6f, 0.5f, 1).isTrigger = true;
        Sides(middle, 0.5f);
        Sides(Build.Obj("Top", root, 0, 0.35f, 0), 0.3f);
        return root;
    }

    static void Sides(GameObject part, float h)
    {
        Build.Box(Build.Obj("L", part, -0.7f, 0, 0), 0.2f, h, 1);
        Build.Box(Build.Obj("R", part, 0.7f, 0, 0), 0.2f, h, 1);
    }

    // Door: two solid wings (tag Door) closed side by side; the arrows (tag Door, triggers) mark
    // where the wings stand when open.
    static GameObject Door()
    {
        GameObject root = Build.Obj("Door", (Transform)null);
        root.AddComponent<Door>().myColor = White;
        Build.Box(Build.Tagged(Build.Obj("Left", root, -0.75f, 0, 0), "Door"), 1.5f, 0.4f, 1);
        Build.Box(Build.Tagged(Build.Obj("LeftArrow", root, -2.25f, 0, 0), "Door"), 0.5f, 0.5f, 1).isTrigger = true;
        Build.Box(Build.Tagged(Build.Obj("Right", root, 0.75f, 0, 0), "Door"), 1.5f, 0.4f, 1);
        Build.Box(Build.Tagged(Build.Obj("RightArrow", root, 2.25f, 0, 0), "Door"), 0.5f, 0.5f, 1).isTrigger = true;
        return root;
    }

    // Editor handles around the selected object, in front of it (the editor puts them at z = -10).
    static GameObject ObjectEditor()
    {
        GameObject root = Build.Obj("ObjectEditor", (Transform)null);
        Handle(root, "Rotate", "editor_obj_rotate", 1.2f, 1.2f);
        Handle(root, "HeightTop", "editor_obj_resize_height_top", 0, 1.2f);
        Handle(root, "HeightBottom", "editor_obj_resize_height_bottom", 0, -1.2f);
        Handle(root, "WidthTop", "editor_obj_resize_width_top", 1.2f, 0);
        Handle(root, "WidthBottom", "editor_obj_resize_width_bottom", -1.2f, 0);
        return root;
    }

    static void Handle(GameObject root, string name, string tag, float x, float y)
    {
        GameObject h = Build.Tagged(Build.Obj(name, root, x, y, 0), tag);
        Build.Box(h, 0.5f, 0.5f, 0.2f).isTrigger = true;
    }

    static void BallPrefab<T>(BallType type, float scale = 1) where T : Ball
    {
        string name = type.ToString();
        EngineHost.RegisterPrefab(name, () => NewBall<T>(name, type, "Balls", scale, true).gameObject);
    }

    // A ball: sphere collider (radius 0.5), kinematic body until the game starts, its type, its
    // explosion particle, and the sprites 0 (highlight), 1 (body), 2 (glow, clear) that it blinks.
    static T NewBall<T>(string name, BallType type, string tag, float scale, bool sprites) where T : Ball
    {
        GameObject root = Build.Tagged(Build.Obj(name, (Transform)null), tag);
        root.transform.localScale = new Vector3(scale, scale, scale);
        root.AddComponent<SphereCollider>().radius = 0.5f;
        root.AddComponent<Rigidbody>().isKinematic = true;
        T b = root.AddComponent<T>();
        b._ballInfo = new BallInfo();
        b._ballInfo.ballType = type;
        b.myColor = White;
        b.shootForceCoeff = 50;
        b.ToScaleBall = root.transform.localScale;
        b.explosionParticle = Particle(name + "Explosion", true);
        if (sprites)
        {
            for (int i = 0; i < 3; i++)
                Build.Add<tk2dSprite>(Build.Obj(i.ToString(), root)).color = i == 2 ? new Color(1, 1, 1, 0) : Color.white;
        }
        return b;
    }
}
