/*
 * Shapes of messages received from the game server: GameMessage carries a type, its eventData text
 * and a full GameState snapshot, read with Unity's JsonUtility.
 */
using System;

[Serializable]
public class GameState {
    public string state;
    public string joinCode;
    public Player[] players;
    public float score;
    public float round;
    public float timeLeft;
    public RoundScore[] roundScores;
}
public class GameMessage {

    public string status;
    public string type;
    public string eventData;
    public GameState game;

    public GameMessage(string status, string type, string eventData)
    {
    }
}
