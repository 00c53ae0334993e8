using UnityEngine;


/// <summary>
/// Unused here: both Unity callbacks are empty.
/// </summary>
public class RaahattuKortti : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

}
