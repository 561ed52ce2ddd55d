// Helpers the scene builders use to make objects, UI and prefabs in code, and to set the values
// that the inspector would have serialized.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class SceneKit
{
    /// <summary>A GameObject under parent (a root without one) with the given components.</summary>
    public static GameObject Obj(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A UI object: RectTransform at an anchored position with a size.</summary>
    public static RectTransform UI(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 100, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        var rt = (RectTransform)go.transform;
        if (parent != null) rt.SetParent(parent, false);
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(width, height);
        foreach (var c in components) go.AddComponent(c);
        return rt;
    }

    /// <summary>Sets a field or property by name, private ones too, as the inspector serializes it.</summary>
    public static T Set<T>(this T target, string member, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            if (t.GetField(member, all) is FieldInfo f) { f.SetValue(target, value); return target; }
            if (t.GetProperty(member, all) is PropertyInfo p && p.CanWrite) { p.SetValue(target, value); return target; }
        }
        throw new MissingMemberException(target.GetType().Name, member);
    }

    public static GameObject Prefab(GameObject go) => EngineLoop.MakePrefab(go);

    public static Sprite Sprite(string name) => UnityEngine.Sprite.Placeholder(name);

    public static TextAsset TextResource(string path) => Resources.Load<TextAsset>(path);

    public static Camera MainCamera(float size = 5, string name = "Main Camera")
    {
        var go = Obj(name);
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        var cam = go.AddComponent<Camera>();
        cam.orthographicSize = size;
        return cam;
    }

    public static EventSystem EventSystem() => Obj("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule)).GetComponent<EventSystem>();

    /// <summary>A screen-space overlay canvas covering the 1080x1920 screen (its position is the screen's centre).</summary>
    public static RectTransform Canvas(string name = "Canvas")
    {
        return UI(name, null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height, typeof(Canvas));
    }

    public static Text Text(Transform parent, string name, string text = "", float x = 0, float y = 0, float width = 300, float height = 80)
    {
        var t = UI(name, parent, x, y, width, height, typeof(Text)).GetComponent<Text>();
        t.text = text;
        t.raycastTarget = false;
        return t;
    }

    public static Image Image(Transform parent, string name, string sprite = null, float x = 0, float y = 0, float width = 100, float height = 100)
    {
        var image = UI(name, parent, x, y, width, height, typeof(Image)).GetComponent<Image>();
        if (sprite != null) image.sprite = Sprite(sprite);
        return image;
    }

    /// <summary>A button whose onClick calls method on target (with a fixed argument, if given), as set in the inspector.</summary>
    public static Button Button(Transform parent, string name, Object target = null, string method = null, object argument = null, float x = 0, float y = 0, float width = 200, float height = 100)
    {
        var rt = UI(name, parent, x, y, width, height, typeof(Image), typeof(Button));
        var button = rt.GetComponent<Button>();
        button.targetGraphic = rt.GetComponent<Image>();
        if (target != null) button.onClick.AddPersistentListener(target, method, argument);
        return button;
    }
}
