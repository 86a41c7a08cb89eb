// Does Unity's part for the scripts in src/, and no more: builds each scene's objects as the
// editor would, calls Awake/Start, steps frames, feeds touches, keys and taps as the event
// system would, and prints what each job gives back. The tests build their scenes here too.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    // Frames run at 60 a second.
    static Scene()
    {
        Time.deltaTime = 1 / 60f;
    }

    public static void Frame(GameObject gameObject)
    {
        gameObject.SendMessage("Update");
    }

    static RectTransform Ui(string name, Transform parent, Vector2 position, Vector2 size)
    {
        var rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rect.parent = parent;
        rect.position = position;
        rect.sizeDelta = size;
        return rect;
    }

    // An 800 by 600 overlay canvas whose left half is the joystick's touch area; a 200 wide base
    // and an 80 wide thumb rest at (200, 150), so Radius is 60.
    public static JoytickControl Joystick()
    {
        Input.keys.Clear();
        Input.touches = new Touch[0];
        var canvas = Ui("Canvas", null, new Vector2(400, 300), new Vector2(800, 600));
        canvas.gameObject.AddComponent<Canvas>();
        var control = Ui("Joytick area", canvas, new Vector2(200, 300), new Vector2(400, 600)).gameObject.AddComponent<JoytickControl>();
        control.Joytick = Ui("Joytick", control.transform, Vector2.zero, new Vector2(200, 200));
        control.Joytick.anchoredPosition = new Vector2(200, 150);
        control.Thumb = Ui("Thumb", control.Joytick, Vector2.zero, new Vector2(80, 80));
        control.Thumb.anchoredPosition = control.Joytick.anchoredPosition;
        control.gameObject.SendMessage("Start");
        return control;
    }

    // A touch at that screen point handed to the pointer handler, then a frame.
    public static void Touch(JoytickControl control, Vector2 point, Action<PointerEventData> handler)
    {
        Input.touches = new[] { new Touch { position = point } };
        handler(new PointerEventData());
        Frame(control.gameObject);
    }

    // A 100 by 50 image at the screen's centre, its left half opaque and its right half clear.
    public static AlphaRaycastFilter TapFilter()
    {
        var texture = new Texture2D(4, 2);
        for (int i = 0; i < 4; i++)
        {
            texture.SetPixel(i % 2, i / 2, new Color(1, 1, 1, 1));
        }
        var image = Ui("Image", null, new Vector2(400, 300), new Vector2(100, 50)).gameObject;
        image.AddComponent<Image>().sprite = new Sprite { texture = texture };
        return image.AddComponent<AlphaRaycastFilter>();
    }

    // The map (its default layout unless one is given) with blank tile pictures, the player at
    // row 1, column 5 and the monster at row 1, column 1.
    public static AStarMonster Chase(string[] layout = null)
    {
        new GameObject("GameController").AddComponent<GameController>();
        var map = new GameObject("Map").AddComponent<MapController>();
        map.Layout = layout ?? map.Layout;
        map.Tiles.Add(new TileInfor { Name = TileNames.Ground, Img = new Sprite() });
        map.Tiles.Add(new TileInfor { Name = TileNames.Wall, Img = new Sprite() });
        map.gameObject.SendMessage("Start");
        GameController.Instance.Player = new GameObject("Player").AddComponent<PlayerScript>();
        MovePlayer(1, 5);
        var monster = new GameObject("Monster");
        monster.AddComponent<Animator>();
        monster.transform.position = new Vector3(1, -1);
        var chaser = monster.AddComponent<AStarMonster>();
        monster.SendMessage("Start");
        return chaser;
    }

    public static void MovePlayer(int row, int coll)
    {
        var player = GameController.Instance.Player;
        player.Row = row;
        player.Coll = coll;
        player.transform.position = new Vector3(coll, -row);
    }

    public static bool Caught(AStarMonster monster)
    {
        return Vector2.Distance(monster.transform.position, GameController.Instance.Player.transform.position) < 0.01f;
    }
}

public static class Program
{
    static string State(JoytickControl control) => $"base {control.Joytick.anchoredPosition} thumb {control.Thumb.anchoredPosition} Delta {control.Delta}";

    public static void Main()
    {
        Console.WriteLine("Joystick: press at (300, 150), drag to (380, 150) for 30 frames, release");
        foreach (JoytickMode mode in Enum.GetValues(typeof(JoytickMode)))
        {
            PlayerPrefs.SetInt("Joytick", (int)mode); // as a settings screen would
            var control = Scene.Joystick();
            var events = new List<string>();
            control.OnStartMove.AddListener(() => events.Add("start"));
            control.OnMove.AddListener(() => events.Add("move"));
            control.OnEndMove.AddListener(() => events.Add("end"));
            Scene.Touch(control, new Vector2(300, 150), control.OnPointerDown);
            Console.WriteLine($"  {control.JoytickMode} pressed: {State(control)}");
            for (int frame = 0; frame < 30; frame++)
            {
                Scene.Touch(control, new Vector2(380, 150), control.OnDrag);
            }
            Console.WriteLine($"  {control.JoytickMode} dragged: {State(control)}");
            Scene.Touch(control, new Vector2(380, 150), control.OnPointerUp);
            Console.WriteLine("  events: " + string.Join(" ", events.Distinct().Select(e => $"{e} x{events.Count(e.Equals)}")));
        }
        var keyboard = Scene.Joystick();
        Input.keys.Add(KeyCode.LeftArrow);
        Scene.Frame(keyboard.gameObject);
        Console.WriteLine($"Left arrow, no touch: {State(keyboard)}");

        var filter = Scene.TapFilter();
        Console.WriteLine($"Tap on the opaque half accepted: {filter.IsRaycastLocationValid(new Vector2(375, 300), null)}");
        Console.WriteLine($"Tap on the clear half accepted: {filter.IsRaycastLocationValid(new Vector2(425, 300), null)}");

        var monster = Scene.Chase();
        Follow(monster, false);
        Scene.MovePlayer(3, 3);
        Follow(monster, true);
    }

    // Steps frames until the monster stands on the player's cell, printing each path it takes
    // and each cell it reaches; with drawGizmos, OnDrawGizmos is called once on its first path.
    static void Follow(AStarMonster monster, bool drawGizmos)
    {
        var player = GameController.Instance.Player;
        Console.WriteLine($"Monster at ({monster.Row},{monster.Coll}) chases the player at ({player.Row},{player.Coll})");
        List<BlockScript> path = null;
        var reached = "";
        for (int frame = 1; frame < 3000 && !Scene.Caught(monster); frame++)
        {
            Scene.Frame(monster.gameObject);
            if (monster.Paths != path && monster.Paths.Count > 1)
            {
                path = monster.Paths;
                Console.WriteLine($"  frame {frame}: path {string.Join(" ", path.Select(b => $"({b.Row},{b.Coll})"))}");
                if (drawGizmos)
                {
                    drawGizmos = false;
                    monster.gameObject.SendMessage("OnDrawGizmos");
                    Console.WriteLine($"  gizmos: {Gizmos.drawn.Count} spheres of radius 0.1 at {string.Join(" ", Gizmos.drawn.Select(s => s.center))}");
                }
            }
            var position = monster.transform.position;
            var nearest = new Vector2(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.y));
            var cell = $"({-nearest.y},{nearest.x})";
            if (Vector2.Distance(position, nearest) < 0.01f && cell != reached)
            {
                reached = cell;
                Console.WriteLine($"  frame {frame}: reached {reached}");
            }
        }
        Console.WriteLine(Scene.Caught(monster) ? "  caught the player" : "  did not catch the player");
    }
}
