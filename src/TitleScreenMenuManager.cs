/*
 * Runs the client side of a game session. Join opens a WebSocket to HOST with the typed game code,
 * and Update drains incoming messages each frame. HandleMessageFromServer stores each message's
 * snapshot in latestState, then switches menus, score or the Peli view by message type. Outgoing
 * actions go out as JSON through SendPlayerMessage. Players form a ring in array order, so GetLeft
 * and GetRight wrap at the ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class TitleScreenMenuManager : MonoBehaviour {

    public static TitleScreenMenuManager ainoa = null;

    public GameObject joinMenuGO;
    public GameObject waitMenuGO;
    public GameObject theGame;
    public GameObject lookTVGO;
    public GameObject mainMenu;
    public GameObject waitListGO;
    public ScoreLabel score;
    public Text playerLabelGO;
    public InputField gameIndexInput;
    public InputField nameInput;
    public Text errorLabel;

    /// <summary>
    /// Used for both the WebSocket in Join and the HTTP request in CreateNewGameDebug.
    /// </summary>
    public string HOST =>
        useDebugHost ? hostDebug : host;

    public string host = "203.0.113.10";
    public string hostDebug = "localhost";

    /// <summary>
    /// Null until Join, and set back to null after a socket error, which stops Update from reading
    /// it.
    /// </summary>
    public WebSocket ws;
    public bool useDebugHost;

    public List<System.Action<GameMessage>> onPlayerJoin = new List<System.Action<GameMessage>>();

    /// <summary>
    /// Set from you-joined; currentPlayer looks it up again in each snapshot, so it always returns
    /// the newest Player object.
    /// </summary>
    public string currentPlayerIndex;
    public Player currentPlayer {
        get {
            if (latestState == null || latestState.players == null) {
                return null;
            }
            for (int i = 0; i < latestState.players.Length; i++) {
                if (latestState.players[i].index == currentPlayerIndex) {
                    return latestState.players[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Replaced by every server message, since each one carries a full snapshot; previousState
    /// keeps the one before it.
    /// </summary>
    public GameState latestState;
    public GameState previousState; 

    /// <summary>
    /// Index 0 wraps to the last entry, e.g. with 4 players the one at 0 gets the one at 3; a p not
    /// in the array also gets the last.
    /// </summary>
    public Player GetLeft(Player p) {
        int leftIndex = -1;
        if (latestState == null)
        {
            Debug.LogError("No last state");
            return null;
        }
        if(latestState.players == null)
        {
            Debug.LogError("last state has no players");
            return null;
        }
        for (int i = 0; i < latestState.players.Length; i++)
        {

            if (latestState.players[i].index == p.index) {
                leftIndex = i - 1;
                break;
            }
        }
        if (leftIndex < 0) {
            leftIndex = latestState.players.Length - 1;
        }
        return latestState.players[leftIndex];
    }

    /// <summary>
    /// The last entry wraps to 0, so with unique indexes GetRight(GetLeft(p)) is p again.
    /// </summary>
    public Player GetRight(Player p) {
        int rightIndex = -1;
        for (int i = 0; i < latestState.players.Length; i++) {
            if (latestState.players[i].index == p.index) {
                rightIndex = i + 1;
                break;
            }
        }
        if (rightIndex >= latestState.players.Length) {
            rightIndex = 0;
        }
        return latestState.players[rightIndex];
    }

    void Awake() {
        Application.targetFrameRate = 60;
        BlackBoard.TitleScreenMenuManager = this;
    }

    void Start() {
        errorLabel.text = string.Empty;
        theGame.SetActive(false);
        mainMenu.SetActive(true);
        lookTVGO.SetActive(false);
        joinMenuGO.SetActive(true);
        waitMenuGO.SetActive(false);

        ainoa = this;
    }

    void Update() {
        // A socket error sends the user back to the join menu with the message shown; clearing ws
        // makes this run once, and Join is needed to reconnect.
        if (ws != null && !string.IsNullOrEmpty(ws.error)){
            errorLabel.text = ws.error;
            joinMenuGO.SetActive(true);
            joinMenuGO.GetComponent<GoToLeft>().enabled = false;
            joinMenuGO.GetComponent<ComeFromRight>().Start();
            waitMenuGO.SetActive(false);
            ws = null;
        }

        if(ws != null && ws.IsConnected()) {
            // Reads until RecvString returns null, so every queued message is handled this frame
            // in order of arrival.
            string message = ws.RecvString();
            while (message != null) {
                HandleMessageFromServer(message);
                message = ws.RecvString();
            }
        }
    }

    public void HandleMessageFromServer(string message) {
        GameMessage parsed = JsonUtility.FromJson<GameMessage>(message);

        previousState = latestState;
        latestState = parsed.game;
        // On the first message there is no earlier state, so both fields hold the same snapshot.
        if (previousState == null) { previousState = latestState; }

        // Read after latestState is replaced, so it matches this message; it stays null until
        // you-joined sets currentPlayerIndex.
        Player cp = currentPlayer;

        switch (parsed.type) {
            case "player-joined":
            case "player-removed":
                print("player-joined or removed message");
                foreach (var a in onPlayerJoin) {
                    if (a != null) {
                        a(parsed);
                    }
                }
                break;

            case "you-joined":
                print("you-joined message");
                Player newPlayer = JsonUtility.FromJson<Player>(parsed.eventData);
                currentPlayerIndex = newPlayer.index;
                waitMenuGO.SetActive(true);
                NamePlayer(nameInput.text);
                break;

            case "all-players-connected":
                // these messages probably don't need an action from the player-terminal
                print("you-joined connected");
                break;

            case "new-state":
                // The state is chosen by its suffix: cutscene and resolving show lookTVGO, trading
                // shows the game, and any other only logs.
                if (parsed.eventData.EndsWith("-cutscene") || parsed.eventData.EndsWith("-resolving") ) {
                    theGame.SetActive(false);
                    mainMenu.SetActive(false);
                    lookTVGO.SetActive(true);
                }
                else if (parsed.eventData.EndsWith("-trading")) {
                    theGame.SetActive(true);
                    mainMenu.SetActive(false);
                    lookTVGO.SetActive(false);
                    Peli.ainoa.Vaihe1Alkaa(cp, GetLeft(cp), GetRight(cp));
                    // The last two are the left neighbour's right offer and the right neighbour's
                    // left offer, the sides that face this player in the ring.
                    Peli.ainoa.UpdateKorttiTilanne(cp.cardsInHand, cp.cardOfferLeft, cp.cardOfferRight, GetLeft(cp).cardOfferRight, GetRight(cp).cardOfferLeft);
                }
                else {
                    Debug.LogWarning("What to do if state is: "+parsed.eventData);
                }
                break;
            
            case "new-card-offer":
                Peli.ainoa.UpdateKorttiTilanne(cp.cardsInHand, cp.cardOfferLeft, cp.cardOfferRight, GetLeft(cp).cardOfferRight, GetRight(cp).cardOfferLeft);
                break;

            case "new-score":
                // Scores arrive as floats and are rounded up, e.g. 12.1 shows as 13.
                score.NewScoreInfo(Mathf.CeilToInt(cp.score), Mathf.CeilToInt(latestState.score));
                break;
            
            case "new-time":
                // TimeLabel reads timeLeft from latestState, which is already updated above.
                break;

            default:
                Debug.LogWarning("What to do if message is: " + parsed.type);
                break;
        }
    }

    public void Join() {
        errorLabel.text = string.Empty;

        joinMenuGO.GetComponent<GoToLeft>().enabled = true;
        
        ws = new WebSocket(new Uri("ws://" + HOST + ":8080/" + gameIndexInput.text));
        StartCoroutine(ws.Connect());
    }

    public void AllPlayersJoined() {
        SendPlayerMessage(new PlayerMessage() {
            eventData = "{}",
            status = "1",
            type = "all-players-connected",
        });
    }

    public void NamePlayer(string name) {
        SendPlayerMessage(new PlayerMessage("1", "name-player", name));
    }

    public void Skip() {
        SendPlayerMessage(new PlayerMessage("ok", "cutscene-ended", string.Empty));
    }

    public void SendPlayerMessage(PlayerMessage message) {
        // ws must be set, so sending only works after Join and before an error clears it.
        string converted = JsonUtility.ToJson(message);
        Debug.Log("Sending string to server: " + converted);
        ws.SendString(converted);
    }

    public void CurrentPlayerMakesOfferToRight(Card card) {
        // The card is serialised on its own, so eventData holds JSON nested as a string.
        SendPlayerMessage(new PlayerMessage("ok", "trade-offer-right", JsonUtility.ToJson(card)));
    }

    public void CurrentPlayerMakesOfferToLeft(Card card) {
        SendPlayerMessage(new PlayerMessage("ok", "trade-offer-left", JsonUtility.ToJson(card)));
    }
}
