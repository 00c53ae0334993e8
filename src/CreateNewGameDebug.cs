/*
 * Debug shortcut that asks the server over HTTP for a new game, shows the returned code and puts
 * it in the game field, fills in a test name, and then calls menu.Join to connect.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class CreateNewGameDebug : MonoBehaviour {
    public Button button;
    public Text label;
    public InputField username;
    public InputField gameId;
    public TitleScreenMenuManager menu;

    public void NewGame() {
        button.interactable = false;
        StartCoroutine(StartNewGameCoroutine());
    }

    IEnumerator StartNewGameCoroutine() {
        UnityWebRequest req = new UnityWebRequest("http://" + menu.HOST + ":8080/api/game/new-game/");
        req.downloadHandler = new DownloadHandlerBuffer();
        
        yield return req.SendWebRequest();

        Debug.Log("new game" + req.error);
        // The button is enabled again only on failure; on success it stays disabled while Join
        // takes over.
        if (req.error != null) {
            button.interactable = true;
            yield break;
        }
        label.text = "KOODI: " + req.downloadHandler.text;
        username.text = "Testipelaaja";
        gameId.text = req.downloadHandler.text;

        menu.Join();
    }
}
