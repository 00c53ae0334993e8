/*
 * Shows the player's own score and the team score in one text label, which stays blank until
 * NewScoreInfo is first called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreLabel : MonoBehaviour
{
	public Text scoreLabel;

    void Start()
    {
        scoreLabel.text = string.Empty;
    }

    public void NewScoreInfo(int playerScore, int teamScore)
    {
        // "### ###" splits off the last three digits, e.g. 1234 becomes "1 234".
        scoreLabel.text = "OMAT PISTEET " + playerScore.ToString("### ###") + " MURHARYHMÄ " + teamScore.ToString("### ###");
    }
}
