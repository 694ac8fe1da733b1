// The host: plays Unity's part. Loads "Level1" at level N (argument, 1 by default), then runs one typed command a line.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main(string[] args)
    {
        // The level comes from the first argument, or is 1 without one. Commands are read until
        // the input ends.
        Level1.Start(args.Length > 0 ? int.Parse(args[0]) : 1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Command(line.Trim());
        }
    }

    public static void Command(string line)
    {
        string word = line.Split(' ')[0];
        string rest = line.Substring(word.Length).Trim();
        KeyCode key;
        Collider collider;
        Gameplay_Script_Handler gsh;
        MonoBehaviour owner;
        // A case whose when-guard fails falls to the next matching case. A touch command with an
        // untouchable name ends at the empty case below, after Touchable's message. A toggle, key
        // or set command that fails its guard reaches default, where the whole line is looked up
        // as a method name.
        switch (word)
        {
            case "toggle" when (gsh = Object.FindObjectOfType<Gameplay_Script_Handler>()) != null:
                // isOn is flipped before soundToggle runs, as a click changes the Toggle before
                // its handler is called.
                gsh.soundToggleCheckMark.GetComponent<Toggle>().isOn = !gsh.soundToggleCheckMark.GetComponent<Toggle>().isOn;
                gsh.soundToggle();
                break;
            case "key" when Enum.TryParse(rest, out key):
                // The key is pressed and then one 1/60 s frame runs, so GetKeyDown sees the key
                // during exactly that frame.
                Input.Press(key);
                SceneManager.Run(1 / 60f);
                break;
            case "hit" when (collider = Touchable(rest)) != null:
                Car().SendMessage("OnCollisionEnter", new Collision { collider = collider });
                break;
            case "enter" when (collider = Touchable(rest)) != null:
                Car().SendMessage("OnTriggerEnter", collider);
                break;
            case "exit" when (collider = Touchable(rest)) != null:
                Car().SendMessage("OnTriggerExit", collider);
                break;
            // The name is everything before the last space and the seconds are what follows it.
            // "stay Destination Final 2.6" stays on Destination Final for 156 frames, each sending
            // OnTriggerStay and then running one frame.
            case "stay" when (collider = Touchable(rest.Substring(0, Math.Max(0, rest.LastIndexOf(' '))))) != null:
                for (int frame = 0; frame < Math.Round(float.Parse(rest.Split(' ').Last()) * 60); frame++)
                {
                    Car().SendMessage("OnTriggerStay", collider);
                    SceneManager.Run(1 / 60f);
                }
                break;
            case "hit": case "enter": case "exit": case "stay":
                break;
            case "wait":
                SceneManager.Run(float.Parse(rest));
                break;
            // Takes the first active behaviour that has a public field of that name.
            case "set" when (owner = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetField(rest) != null)) != null:
                // A public bool of a script set on, as in the inspector.
                owner.GetType().GetField(rest).SetValue(owner, true);
                break;
            case "show":
                Show();
                break;
            case "pref":
                // A string value wins; otherwise the int is shown, which is 0 for an unknown key.
                Console.WriteLine(rest + " = " + (PlayerPrefs.GetString(rest) != "" ? PlayerPrefs.GetString(rest) : PlayerPrefs.GetInt(rest).ToString()));
                break;
            default:
                // A public method of a script in the scene, called as its UI button would.
                MonoBehaviour target = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(line, Type.EmptyTypes) != null);
                if (target == null)
                {
                    Console.WriteLine("unknown: " + line);
                    return;
                }
                target.GetType().GetMethod(line, Type.EmptyTypes).Invoke(target, null);
                break;
        }
    }

    static GameObject Car()
    {
        // Cars under inactive levels are not seen, so this is a car of an active object.
        return Object.FindObjectOfType<RCC_CarControllerV3>().gameObject;
    }

    // An object that is inactive or whose collider is off can't be touched.
    static Collider Touchable(string name)
    {
        GameObject target = GameObject.Find(name);
        Collider collider = target == null ? null : target.GetComponent<Collider>();
        // A missing object gives the same message as an inactive one or a disabled collider.
        if (collider == null || !collider.enabled)
        {
            Console.WriteLine(name + " can't be touched");
            return null;
        }
        return collider;
    }

    static void Show()
    {
        // Prints one line per active object, naming its text, fill and sprite, and toggle state
        // where present. It then prints the disabled behaviours, the time scale and the camera's
        // target.
        foreach (Transform transform in Object.FindObjectsOfType<Transform>())
        {
            Text text = transform.GetComponent<Text>();
            Image image = transform.GetComponent<Image>();
            Toggle toggle = transform.GetComponent<Toggle>();
            Console.WriteLine("  " + transform.name + (text != null ? " text \"" + text.text + "\"" : "")
                + (image != null ? " fill " + image.fillAmount + (image.sprite != null ? " sprite " + image.sprite.name : "") : "")
                + (toggle != null ? " toggle " + (toggle.isOn ? "on" : "off") : ""));
        }
        Console.WriteLine("off: " + string.Join(", ", Object.FindObjectsOfType<Behaviour>().Where(b => !b.enabled).Select(b => b.name + " " + b.GetType().Name)));
        RCC_Camera camera = Object.FindObjectOfType<RCC_Camera>();
        Console.WriteLine("timeScale " + Time.timeScale + ", camera follows " + (camera == null || camera.playerCar == null ? "nothing" : camera.playerCar.name));
    }
}
