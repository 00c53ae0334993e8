/*
 * Sizes the orthographic camera so the screen's width spans exactly one world unit.
 */
using UnityEngine;

public class CameraSizer : MonoBehaviour {

    void Start()
    {
        GetComponent<Camera>().orthographicSize = (float)Screen.height / Screen.width / 2f;
    }

}
