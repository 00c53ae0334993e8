using UnityEngine;

/// <summary>
/// While enabled, eases its object a screen width to the left of where it rests, off the screen.
/// </summary>
public class GoToLeft : MonoBehaviour
{
    public float speed = 0.1f;
    Vector3 koti;

    void Awake()
    {
        koti = transform.localPosition;
    }

    void Update()
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, koti + Vector3.left * Screen.width, speed);
    }
}
