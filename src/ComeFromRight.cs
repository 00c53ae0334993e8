using UnityEngine;

/// <summary>
/// Start places its object a screen width to the right of where it rests, and it then eases back;
/// it does not move the object while GoToLeft is enabled.
/// </summary>
public class ComeFromRight : MonoBehaviour
{
    public float speed = 0.1f;
    Vector3 koti;
    GoToLeft lahto;

    void Awake()
    {
        koti = transform.localPosition;
        lahto = GetComponent<GoToLeft>();
    }

    public void Start()
    {
        transform.localPosition = koti + Vector3.right * Screen.width;
    }

    void Update()
    {
        if (lahto != null && lahto.enabled)
        {
            return;
        }
        transform.localPosition = Vector3.Lerp(transform.localPosition, koti, speed);
    }
}
