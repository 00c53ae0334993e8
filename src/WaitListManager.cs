/*
 * Keeps a column of name labels in step with the server's player list. It redraws the column at
 * Start and on every join or removal message passed through manager.onPlayerJoin.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaitListManager : MonoBehaviour {
    public GameObject playerLabelGO;
    public TitleScreenMenuManager manager;
    List<Text> labels = new List<Text>();

    void Start() {
        manager.onPlayerJoin.Add(ParsePlayersAndShow);
        // Assumes that manager.latestState has already been set.
        ShowParticipants(manager.latestState.players);
    }

    void ShowParticipants(Player[] players) {
        Debug.Log("ShowParticipants" + players.Length);

        int i = 0;
        for (; i < players.Length; i++) {
            while (labels.Count <= i) {
                var go = GameObject.Instantiate(playerLabelGO);
                go.transform.SetParent(transform);
                go.transform.localScale = Vector3.one;
                labels.Add(go.GetComponent<Text>());
            }
            labels[i].text = players[i].name;
        }
        for (; i < labels.Count; i++) {
            Destroy(labels[i].gameObject);
            // i-- keeps the index on the slot that just moved down, so every trailing label goes;
            // e.g. with 5 labels and 3 players, the labels at 3 and 4 are removed.
            labels.RemoveAt(i--);
        }
    }

    void ParsePlayersAndShow(GameMessage gameMessage) {
        ShowParticipants(gameMessage.game.players);
    }
}
