// The host's part of the example: the objects that the Unity scene would hold, built in code and
// wired as the scripts expect, the frame loop, typed commands as taps and finger drags, and the
// screen printed as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the parts that Command, Tap, Drag and Show reach after construction; everything else stays
/// reachable only through Engine.Roots.
/// </summary>
public class ExampleScene
{
    public TitleScreenMenuManager menu;
    public CreateNewGameDebug newGame;
    public Button joinButton, readyButton, skipButton;
    public Peli peli;
    public Hiiri hiiri;
    public TehtavaSelit tehtava;
    public Camera camera;
    public GameObject lookTV, waitList;

    /// <summary>Builds the scene on an empty engine; its first frame loads it.</summary>
    public ExampleScene()
    {
        // Empties the engine's roots, destroy queue and load flag, so the first Frame loads only
        // what is built below.
        Engine.Reset();
        // Static fields of game classes lie outside Engine.Reset, so they are cleared here to keep
        // an earlier scene's entries out.
        HilluvaKortti.kaikkiHilluvatKortit.Clear();
        Hiiri.raahattuKortti = null;

        camera = Node("Main Camera", null).AddComponent<Camera>();
        camera.gameObject.AddComponent<CameraSizer>();

        // Prefabs are not in the scene: they hang under an inactive holder that nothing runs.
        GameObject prefabs = Node("Prefabs", null);
        // Frame wakes and runs nothing in an inactive hierarchy, so components under this holder
        // never get Awake or Update; Instantiate copies the card node alone, whose own flag is
        // active, so its copy becomes an active root and wakes.
        prefabs.SetActive(false);
        GameObject label = Node("PlayerLabel", prefabs);
        label.AddComponent<Text>();
        GameObject card = Node("HilluvaKortti", prefabs);
        card.AddComponent<HilluvaKortti>();
        KorttiVisu visu = card.AddComponent<KorttiVisu>();
        visu.failsafe = new Texture { name = "failsafe" };
        visu.text = card.AddComponent<TextMesh>();
        card.AddComponent<MeshRenderer>().material = new Material { name = "kortti" };

        GameObject menuGO = Node("Menu", null);
        menu = menuGO.AddComponent<TitleScreenMenuManager>();
        menu.useDebugHost = true;
        Kombot kombot = menuGO.AddComponent<Kombot>();
        // One entry per Tavara value except fail, each with a single texture named after the
        // value, so printing that texture gives the value's name.
        kombot.korttienKuvat = Enum.GetValues<Tavara>().Where(t => t != Tavara.fail)
            .Select(t => new KortinKuva { kortti = t, nimi = t.ToString(), kuvat = new[] { new Texture { name = t.ToString() } } }).ToList();
        kombot.hilluvaKorttiPrefab = card;

        menu.mainMenu = Node("MainMenu", menuGO);
        menu.joinMenuGO = Node("JoinMenu", menu.mainMenu);
        // Added disabled: ComeFromRight finds it in Awake and eases the join menu in only while it
        // stays disabled; both components exist before the first Frame runs Awake.
        menu.joinMenuGO.AddComponent<GoToLeft>().enabled = false;
        menu.joinMenuGO.AddComponent<ComeFromRight>();
        menu.nameInput = Node("Name", menu.joinMenuGO).AddComponent<InputField>();
        menu.gameIndexInput = Node("Code", menu.joinMenuGO).AddComponent<InputField>();
        menu.errorLabel = Node("Error", menu.joinMenuGO).AddComponent<Text>();
        joinButton = Node("JoinButton", menu.joinMenuGO).AddComponent<Button>();
        GameObject newGameGO = Node("NewGameDebug", menu.joinMenuGO);
        newGame = newGameGO.AddComponent<CreateNewGameDebug>();
        newGame.button = newGameGO.AddComponent<Button>();
        newGame.label = newGameGO.AddComponent<Text>();
        // Shares the menu's name and code fields, so the name and code commands set both.
        newGame.username = menu.nameInput;
        newGame.gameId = menu.gameIndexInput;
        newGame.menu = menu;

        menu.waitMenuGO = Node("WaitMenu", menu.mainMenu);
        // Starts inactive, so nothing under it wakes until SetActive(true) wakes the subtree.
        menu.waitMenuGO.SetActive(false);
        GameObject gameCode = Node("GameCode", menu.waitMenuGO);
        gameCode.AddComponent<GameCodeLabel>().label = gameCode.AddComponent<Text>();
        waitList = menu.waitListGO = Node("WaitList", menu.waitMenuGO);
        WaitListManager waitListManager = waitList.AddComponent<WaitListManager>();
        waitListManager.playerLabelGO = label;
        waitListManager.manager = menu;
        readyButton = Node("ReadyButton", menu.waitMenuGO).AddComponent<Button>();

        // A root of its own, so its activity does not depend on MainMenu's.
        lookTV = menu.lookTVGO = Node("LookTV", null);
        lookTV.AddComponent<Pulse>();
        lookTV.AddComponent<Text>().text = "KATSO TELEVISIOTA";
        skipButton = Node("SkipButton", lookTV).AddComponent<Button>();

        GameObject game = menu.theGame = Node("Game", null);
        peli = game.AddComponent<Peli>();
        peli.hilluvaKorttiPrefab = card;
        hiiri = game.AddComponent<Hiiri>();
        menu.score = game.AddComponent<ScoreLabel>();
        menu.score.scoreLabel = Node("Score", game).AddComponent<Text>();
        game.AddComponent<TimeLabel>().label = Node("Time", game).AddComponent<Text>();
        GameObject tehtavaGO = Node("Tehtava", game);
        tehtava = tehtavaGO.AddComponent<TehtavaSelit>();
        tehtavaGO.AddComponent<Text>();
        foreach (Rooli rooli in Enum.GetValues<Rooli>())
        {
            tehtava.rooliTekstit.Add(new RooliTeksti
            {
                rooli = rooli,
                selite = "Tehtävä: " + rooli,
                kuva = new Sprite { name = rooli.ToString() },
                miniKuva = new Sprite { name = rooli + "-mini" },
            });
        }
        foreach (string kuva in new[] { "RooliKuva", "VasenKaveri", "OikeaKaveri" })
        {
            Node(kuva, tehtavaGO).AddComponent<Image>();
        }
    }

    /// <summary>
    /// Every GameObject starts as a root; SetParent with worldPositionStays false moves it under
    /// parent with its local position still zero.
    /// </summary>
    static GameObject Node(string name, GameObject parent)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>One frame, then a wait for the rest of it at Application.targetFrameRate.</summary>
    public void Frame()
    {
        Engine.Frame();
        // Sleeps one full period after the frame's work: 1000/60 = 16 ms at the default
        // targetFrameRate of -1, and 33 ms at 30.
        Thread.Sleep(1000 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60));
    }

    /// <summary>Carries out one typed command; false on quit.</summary>
    public bool Command(string line, TextWriter output)
    {
        // At most two parts: the first word picks the command and the rest stays whole, so "name A
        // B" sets the name field to "A B".
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : string.Empty;
        // A blank line trims to "", which Split returns as one empty word for the empty case.
        switch (words[0])
        {
            case "name": menu.nameInput.text = rest; break;
            case "code": menu.gameIndexInput.text = rest; break;
            // The Button stub holds no click handlers, so each button is paired here with the
            // method a tap calls.
            case "new": Tap(newGame.button, newGame.NewGame, output); break;
            case "join": Tap(joinButton, menu.Join, output); break;
            case "ready": Tap(readyButton, menu.AllPlayersJoined, output); break;
            case "skip": Tap(skipButton, menu.Skip, output); break;
            case "drag":
                // Start x and y, then end x and y: "drag 100 200 100 800" moves the finger from
                // (100, 200) to (100, 800).
                float[] p = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(float.Parse).ToArray();
                Drag(new Vector3(p[0], p[1]), new Vector3(p[2], p[3]));
                break;
            case "show": Show(output); break;
            case "quit": return false;
            case "": break;
            default:
                output.WriteLine("commands: name TEXT, code TEXT, new, join, ready, skip, drag X1 Y1 X2 Y2, show, quit");
                break;
        }
        return true;
    }

    /// <summary>A tap reaches a button only while it is shown and interactable.</summary>
    static void Tap(Button button, Action onClick, TextWriter output)
    {
        // A button under the inactive wait menu, or one made non-interactable, is reported and its
        // handler is not called.
        if (!button.gameObject.activeInHierarchy || !button.interactable)
        {
            output.WriteLine(button.gameObject.name + " is not there to tap");
            return;
        }
        try
        {
            onClick();
        }
        catch (Exception e)
        {
            // Logged instead of thrown, so the command loop keeps running.
            Debug.LogError(e.GetType().Name + ": " + e.Message);
        }
    }

    /// <summary>A finger pressed at from, moved to to over a few frames, and lifted.</summary>
    public void Drag(Vector3 from, Vector3 to)
    {
        Input.buttonHeld = true;
        // Eleven held frames at t = 0, 0.1 … 1, then one with the button up; only the first sees
        // GetMouseButtonDown. From (0, 0) to (100, 0), x goes 0, 10 … 100.
        for (int i = 0; i <= 10; i++)
        {
            Input.mousePosition = Vector3.Lerp(from, to, i / 10f);
            Frame();
        }
        Input.buttonHeld = false;
        Frame();
    }

    public void Show(TextWriter output)
    {
        output.WriteLine("camera size " + camera.orthographicSize.ToString("0.###"));
        foreach (GameObject root in Engine.Roots) Show(root.transform, 0, output);
        // Labels from the last frame's OnGUI; Frame clears them just before calling OnGUI.
        foreach (string label in GUI.labels) output.WriteLine("GUI: " + label);
    }

    static void Show(Transform t, int depth, TextWriter output)
    {
        // An inactive object is left out with all its children.
        if (!t.gameObject.activeSelf) return;
        var parts = new List<string> { new string(' ', depth * 2) + t.gameObject.name };
        // Printed only when they differ from the defaults, within Vector3's 1e-5 equality.
        if (t.localPosition != Vector3.zero) parts.Add("at " + t.localPosition);
        if (t.localScale != Vector3.one) parts.Add("scale " + t.localScale);
        // Listed in the order added; Transform, Camera and the game's scripts match no case and
        // add nothing.
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            switch (c)
            {
                case Text text: parts.Add("\"" + text.text + "\""); break;
                case TextMesh text: parts.Add("\"" + text.text + "\""); break;
                case InputField input: parts.Add("[" + input.text + "]"); break;
                case Image image: parts.Add("sprite " + image.sprite); break;
                case Button button: parts.Add(button.interactable ? "button" : "button (not interactable)"); break;
                // An instantiated card does not carry over the renderer's private material copy,
                // so its first read builds a fresh material from sharedMaterial.
                case MeshRenderer renderer: parts.Add("picture " + renderer.material.mainTexture); break;
            }
        }
        output.WriteLine(string.Join("  ", parts));
        foreach (Transform child in t) Show(child, depth + 1, output);
    }
}
