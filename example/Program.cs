// The start: does the engine's part. It loads a scene (scIntro, or the one named on the command
// line), runs frames and takes one typed command a line from standard input; see README.md.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "scIntro");
        string line;
        while ((line = Console.ReadLine()) != null)
            Host.Run(line);
    }
}

public static class Host
{
    /// <summary>A fresh start in a scene, then one frame so that its scripts have started.</summary>
    public static void Start(string scene)
    {
        Scenes.Register();
        Engine.Reset();
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    public static GameObject Find(string name)
    {
        var found = Engine.objects.Where(o => name.StartsWith("#") ? "#" + o.id == name : o.name == name);
        return found.FirstOrDefault(o => o.activeInHierarchy) ?? found.FirstOrDefault();
    }

    /// <summary>Runs one command; all but wait, show and prefs are followed by one frame.</summary>
    public static void Run(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        try
        {
            GameObject a = w.Length > 1 ? Find(w[1]) : null, b = w.Length > 2 ? Find(w[2]) : null;
            if (a == null && w.Length > 1 && "tap press drag release send collide stay exit show".Contains(w[0]) || b == null && "collide stay exit".Contains(w[0]))
            {
                Console.WriteLine("no such object in: " + line);
                return;
            }
            Vector2 at = w.Length > 3 && w[0] != "send" ? new Vector2(Number(w[2]), Number(w[3])) : a != null ? (Vector2)a.transform.position : Vector2.zero;
            switch (w[0])
            {
                case "wait":
                    for (int i = (int)Math.Round(Number(w[1]) * 60); i > 0; i--)
                        if (Engine.Frame())
                            Engine.Frame();
                    return;
                case "show":
                    foreach (GameObject o in (a == null ? Engine.objects.Where(o => o.transform.parent == null) : new[] { a }).ToList())
                        Show(o, "");
                    return;
                case "prefs":
                    Console.WriteLine(PlayerPrefs.Dump());
                    return;
                case "axis":
                    Input.SetAxis("Horizontal", Number(w[1]));
                    Input.SetAxis("Vertical", Number(w[2]));
                    break;
                case "key":
                    Input.SetKey(KeyCode.Space, w[1] == "down");
                    break;
                case "tap":
                    Tap(a);
                    break;
                case "press":
                    Pointer(a, at, true);
                    break;
                case "drag":
                    foreach (IDragHandler h in a.GetComponents<IDragHandler>())
                        h.OnDrag(new PointerEventData { position = at });
                    break;
                case "release":
                    Pointer(a, at, false);
                    break;
                case "send":
                    a.SendMessage(w[2], w.Length > 3 ? Value(w[3]) : null);
                    break;
                case "collide":
                    Engine.Collide(a, b);
                    break;
                case "stay":
                    Engine.stays.Add(new System.Collections.Generic.KeyValuePair<GameObject, GameObject>(a, b));
                    break;
                case "exit":
                    Engine.stays.RemoveAll(p => p.Key == a && p.Value == b || p.Key == b && p.Value == a);
                    Engine.Touch(a, b, "OnTriggerExit2D");
                    break;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    return;
            }
            if (Engine.Frame())
                Engine.Frame();
        }
        catch (Exception e)
        {
            Console.WriteLine("exception: " + e);
        }
    }

    static void Tap(GameObject go)
    {
        var s = go.GetComponent<Selectable>();
        if (s is Button || s is Toggle)
        {
            if (!go.activeInHierarchy || !s.interactable)
                Console.WriteLine(go.name + " is not active and interactable");
            else if (s is Button)
                ((Button)s).onClick.Invoke();
            else
                ((Toggle)s).isOn = !((Toggle)s).isOn;
            return;
        }
        Pointer(go, go.transform.position, true);
        Pointer(go, go.transform.position, false);
    }

    static void Pointer(GameObject go, Vector2 at, bool down)
    {
        if (!go.activeInHierarchy)
        {
            Console.WriteLine(go.name + " is not active");
            return;
        }
        var data = new PointerEventData { position = at };
        foreach (Component c in go.GetComponents<Component>())
        {
            if (down && c is IPointerDownHandler)
                ((IPointerDownHandler)c).OnPointerDown(data);
            if (!down && c is IPointerUpHandler)
                ((IPointerUpHandler)c).OnPointerUp(data);
        }
        Engine.Send(go, down ? "OnMouseDown" : "OnMouseUp", null);
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static object Value(string s)
    {
        float f;
        bool flag;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            return f;
        return bool.TryParse(s, out flag) ? (object)flag : s;
    }

    static void Show(GameObject go, string indent)
    {
        if (!go.activeInHierarchy)
            return;
        string line = indent + "#" + go.id + " " + go.name + " " + go.transform.position + " scale " + go.transform.localScale;
        var text = go.GetComponent<Text>();
        if (text != null)
            line += " text \"" + text.text + "\"";
        var image = go.GetComponent<Image>();
        var sprite = go.GetComponent<SpriteRenderer>();
        if (image != null || sprite != null)
            line += " sprite " + Format(image != null ? image.sprite : sprite.sprite) + " colour " + (image != null ? image.color : sprite.color);
        var selectable = go.GetComponent<Selectable>();
        if (selectable != null)
            line += " interactable " + selectable.interactable + (selectable is Toggle ? " isOn " + ((Toggle)selectable).isOn : "");
        foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
            line += " | " + m.GetType().Name + string.Concat(m.GetType().GetFields().Where(f => f.DeclaringType.Assembly != typeof(MonoBehaviour).Assembly).Select(f => " " + f.Name + "=" + Format(f.GetValue(m))));
        Console.WriteLine(line);
        foreach (Transform child in go.GetComponentsInChildren<Transform>().Where(t => t.parent == go.transform))
            Show(child.gameObject, indent + "  ");
    }

    static string Format(object value)
    {
        if (value is UnityEngine.Object)
            return (UnityEngine.Object)value == null ? "null" : ((UnityEngine.Object)value).name;
        if (value is float)
            return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
        if (value is IEnumerable && !(value is string))
            return "[" + string.Join(",", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
        return value == null ? "null" : value.ToString();
    }
}
