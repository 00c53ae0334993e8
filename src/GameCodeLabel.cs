/*
 * Fills the label with a fixed prefix and the latest join code each time the object is enabled;
 * without a manager or state the text stays unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCodeLabel : MonoBehaviour {

    public Text label;

    private void OnEnable()
    {
        if (BlackBoard.TitleScreenMenuManager != null && BlackBoard.TitleScreenMenuManager.latestState != null)
        {
            label.text = "MUUT PELAAJAT VOIVAT LIITTYÄ KOODILLA " + BlackBoard.TitleScreenMenuManager.latestState.joinCode;
        }
    }

}
