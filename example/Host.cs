// The example host: it does the engine's part for the scripts. It builds the asked scene, runs the
// frames, and passes on what a player types and what physics would report.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>A fresh start: nothing saved, the random numbers seeded, the scene loaded and its first frame run.</summary>
    public static void Start(string scene, int seed = 1)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineLoop.Reset();
        EngineLoop.scenes = Scenes.Names;
        EngineLoop.buildScene = Scenes.Build;
        UnityEngine.Random.InitState(seed);
        Load(scene);
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineLoop.Frame();
    }

    /// <summary>Carries out one command; one that can't be carried out prints why.</summary>
    public static void Run(string line)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return;
        try
        {
            switch (a[0])
            {
                case "pref": PlayerPrefs.SetInt(a[1], int.Parse(a[2])); break;
                case "scene": Load(a[1]); break;
                case "wait": EngineLoop.Run(float.Parse(a[1])); break;
                case "click": Click(a[1], a[2], a.Length > 3 ? a[3] : null); break;
                case "key": Input.Press(Enum.Parse<KeyCode>(a[1])); break;
                case "release": Input.Release(Enum.Parse<KeyCode>(a[1])); break;
                case "touch": Touch(Named(a[1]), a[2], Named(a[3])); break;
                case "show": Show(); break;
                default: throw new ArgumentException("unknown command");
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("cannot " + line.Trim() + ": " + e.Message);
        }
    }

    /// <summary>A button, toggle or touch: the method on the scripts of the active object, with the value read as it needs.</summary>
    static void Click(string name, string method, string value)
    {
        GameObject target = GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
        var calls = target.GetComponentsInChildren<MonoBehaviour>()
            .Where(b => b.gameObject == target)
            .Select(b => (script: b, method: b.GetType().GetMethod(method)))
            .Where(c => c.method != null).ToArray();
        if (calls.Length == 0) throw new ArgumentException("no method " + method + " on " + name);
        foreach (var call in calls)
        {
            object[] args = call.method.GetParameters().Select(p => Parse(value, p.ParameterType)).ToArray();
            call.method.Invoke(call.script, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    static object Parse(string value, Type type)
    {
        if (value == null) throw new ArgumentException("a value is needed");
        if (type != typeof(Vector3)) return Convert.ChangeType(value, type);
        float[] v = value.Split(',').Select(float.Parse).ToArray();
        return new Vector3(v[0], v[1], v[2]);
    }

    /// <summary>The object by name: an active one first, else one that is hidden.</summary>
    static GameObject Named(string name) =>
        GameObject.Find(name) ?? EngineLoop.Objects.FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object " + name);

    /// <summary>A contact that physics would report, sent to the target with the other's collider.</summary>
    public static void Touch(GameObject target, string message, GameObject other)
    {
        if (message == "OnCollisionEnter")
        {
            target.SendMessage(message, new Collision(other));
            other.SendMessage(message, new Collision(target));
        }
        else if (message == "OnTriggerEnter" || message == "OnTriggerExit")
            target.SendMessage(message, other.GetComponent<Collider>());
        else throw new ArgumentException("unknown contact " + message);
    }

    /// <summary>Prints what a player would see and hear, and what is saved.</summary>
    public static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale);
        foreach (GameObject g in EngineLoop.Objects.Where(o => o.activeInHierarchy))
        {
            StringBuilder line = new StringBuilder(g.name);
            Text text = g.GetComponent<Text>();
            if (text && text.enabled) line.Append(" \"" + text.text + "\"");
            Image image = g.GetComponent<Image>();
            if (image && image.sprite) line.Append($" image {image.sprite.rect.width}x{image.sprite.rect.height}");
            Toggle toggle = g.GetComponent<Toggle>();
            if (toggle) line.Append(toggle.isOn ? " on" : " off");
            Button button = g.GetComponent<Button>();
            if (button && !button.interactable) line.Append(" disabled");
            Rigidbody body = g.GetComponent<Rigidbody>();
            if (body) line.Append($" at {g.transform.position} moving {body.velocity}");
            Renderer renderer = g.GetComponent<Renderer>();
            if (renderer && renderer.sharedMaterial) line.Append($" color {renderer.sharedMaterial.color} offset {renderer.sharedMaterial.mainTextureOffset}");
            AudioSource audio = g.GetComponent<AudioSource>();
            if (audio && audio.isPlaying) line.Append(" playing");
            Console.WriteLine(line);
        }
        foreach (var pref in PlayerPrefs.All) Console.WriteLine($"pref {pref.Key} = {pref.Value}");
    }
}
