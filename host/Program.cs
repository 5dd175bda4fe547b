// The start program. It does the engine's part that the engine stand-in (stubs/UnityEngine) leaves to
// a host: it places the few objects each scene holds, runs the frames, and turns typed commands into
// clicks, drags and touches, with a text view of the screen. README.md lists the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Program
{
    GameObject pressed;

    public static void Main()
    {
        Program host = new Program();
        host.Boot(Environment.TickCount);
        string line;
        while ((line = Console.ReadLine()) != null && host.Run(line))
        {
        }
    }

    // Loads the first scene, as the player does at start.
    public void Boot(int seed)
    {
        Engine.Reset(seed);
        SceneManager.sceneLoaded += PlaceScene;
        SceneManager.LoadScene("Loading");
        Engine.Frame();
    }

    // The objects of each scene, in place of the engine's scene files.
    static void PlaceScene(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Loading")
        {
            GameObject canvas = new GameObject("LoadongCanvas");
            new GameObject("Slider").AddComponent<Slider>().transform.SetParent(canvas.transform);
            canvas.AddComponent<LoadongCanvas>();
        }
        else if (scene.name == "Main")
        {
            new GameObject("Main").AddComponent<GameManager>();
        }
        else if (scene.name == "Saidao")
        {
            new GameObject("Main Camera").AddComponent<Camera>();
            GameObject manager = new GameObject("SaiDaoManager");
            manager.AddComponent<AudioSource>();
            manager.AddComponent<SaiDaoManager>();
        }
    }

    // Runs one typed command and then one frame; false once the game should end.
    public bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string command = words[0], path = words.Length > 1 ? words[1] : null;
        switch (command)
        {
            case "quit":
                return false;
            case "wait":
                Engine.Run(float.Parse(path, CultureInfo.InvariantCulture));
                break;
            case "show":
                Show(path);
                break;
            case "click":
                GameObject button = Find(path);
                if (button != null) Engine.Invoke(() => button.GetComponent<Button>().onClick.Invoke());
                break;
            case "drag":
                GameObject dragged = Find(path);
                PointerEventData drop = new PointerEventData { pointerEnter = words.Length > 2 && words[2] != "-" ? Find(words[2]) : null };
                if (dragged == null || (drop.pointerEnter == null && words.Length > 2 && words[2] != "-")) break;
                Engine.Invoke(() => dragged.GetComponent<IBeginDragHandler>().OnBeginDrag(drop));
                Engine.Invoke(() => dragged.GetComponent<IDragHandler>().OnDrag(drop));
                Engine.Invoke(() => dragged.GetComponent<IEndDragHandler>().OnEndDrag(drop));
                break;
            case "press":
                pressed = Find(path);
                if (pressed == null) break;
                Engine.Invoke(() => pressed.GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData()));
                break;
            case "move":
                float x = float.Parse(path, CultureInfo.InvariantCulture);
                PointerEventData move = new PointerEventData { delta = new Vector2(x - Input.mousePosition.x, 0) };
                Input.mousePosition = new Vector3(x, 0, 0);
                if (pressed == null) break;
                Engine.Invoke(() => pressed.GetComponent<IDragHandler>().OnDrag(move));
                break;
            case "release":
                if (pressed == null) break;
                Engine.Invoke(() => pressed.GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData()));
                pressed = null;
                break;
            default:
                Console.WriteLine("unknown command: " + command + " (wait, click, drag, press, move, release, show, quit)");
                return true;
        }
        Engine.Frame();
        return true;
    }

    // Object names from a root joined by '/'; where several share a name, the active one, and
    // among those the one the rest of the path goes on from.
    static GameObject Find(string path)
    {
        GameObject found = Find(Engine.Roots, (path ?? "").Split('/'), 0);
        if (found == null) Console.WriteLine("no active object at " + path);
        return found;
    }

    static GameObject Find(IEnumerable<GameObject> candidates, string[] names, int depth)
    {
        foreach (GameObject go in candidates.Where(go => go.name == names[depth] && go.activeInHierarchy))
        {
            GameObject found = depth == names.Length - 1 ? go : Find(Children(go), names, depth + 1);
            if (found != null) return found;
        }
        return null;
    }

    static IEnumerable<GameObject> Children(GameObject go)
    {
        for (int i = 0; i < go.transform.childCount; i++) yield return go.transform.GetChild(i).gameObject;
    }

    // Each active Text as "path: text" and each active Image with a sprite as "path: [sprite]".
    static void Show(string path)
    {
        if (path == null)
        {
            foreach (GameObject root in Engine.Roots) Show(root, root.name);
            return;
        }
        GameObject go = Find(path);
        if (go != null) Show(go, path);
    }

    static void Show(GameObject go, string path)
    {
        if (!go.activeInHierarchy) return;
        Text text = go.GetComponent<Text>();
        if (text != null && text.text != "") Console.WriteLine(path + ": " + text.text);
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null) Console.WriteLine(path + ": [" + image.sprite.name + "]");
        foreach (GameObject child in Children(go)) Show(child, path + "/" + child.name);
    }
}
