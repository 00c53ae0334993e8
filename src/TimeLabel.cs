/*
 * Shows the round time left in the latest game state as minutes and seconds, and shows nothing
 * once the time is up.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeLabel : MonoBehaviour
{
    public Text label;
    public int lastValue = -1338;

    // Start is called before the first frame update
    void Start()
    {
        label.text = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        if (BlackBoard.TitleScreenMenuManager != null && BlackBoard.TitleScreenMenuManager.latestState != null)
        {
            int seconds = Mathf.RoundToInt(BlackBoard.TitleScreenMenuManager.latestState.timeLeft);

            // The text is rebuilt only when the rounded second changes, not on every frame.
            if (seconds != lastValue) {
                lastValue = seconds;
                if (seconds <= 0) {
                    label.text = string.Empty;
                } else  {
                    int minutes = seconds / 60;
                    int secondsLeft = seconds % 60;
                    // Seconds are zero-padded, e.g. 125 becomes 2:05.
                    label.text = "" + minutes + ":" + (secondsLeft < 10 ? "0" : string.Empty) + secondsLeft;
                }
            }
        }
    }
}
