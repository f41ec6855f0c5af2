// Player helper: small builders for the scenes and prefabs made in code.
using UnityEngine;

public static class Build
{
    public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        return Obj(name, parent != null ? parent.transform : null, x, y, z);
    }

    public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    public static GameObject Tagged(GameObject go, string tag) { go.tag = tag; return go; }

    public static BoxCollider Box(GameObject go, float w = 1, float h = 1, float d = 1)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        b.size = new Vector3(w, h, d);
        return b;
    }

    public static UIPanel Panel(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool active = false)
    {
        GameObject go = Obj(name, parent, x, y, z);
        UIPanel p = go.AddComponent<UIPanel>();
        go.SetActive(active);
        return p;
    }

    // A button calling script.method when tapped; w x h is its collider (main camera units).
    public static UIButton Button(string name, Transform parent, MonoBehaviour script, string method, float x, float y, float w = 1.6f, float h = 0.8f, float z = 0)
    {
        GameObject go = Obj(name, parent, x, y, z);
        Box(go, w, h, 0.2f);
        UIButton b = go.AddComponent<UIButton>();
        b.scriptWithMethodToInvoke = script;
        b.methodToInvoke = method;
        return b;
    }

    public static SpriteText Text(string name, Transform parent, string text = "", float x = 0, float y = 0, float z = 0)
    {
        GameObject go = Obj(name, parent, x, y, z);
        SpriteText t = go.AddComponent<SpriteText>();
        t.Text = text;
        return t;
    }
}
