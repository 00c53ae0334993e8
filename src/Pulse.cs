using UnityEngine;

public class Pulse : MonoBehaviour {
    public float deltaSize = 0.1f;
    public float originalSize = 0.9f;
    public float speed = 5.0f;
    // Update is called once per frame
    void Update() {
        // With the defaults the scale swings between 0.8 and 1.0, about 0.8 full cycles per
        // second.
        transform.localScale = Vector3.one * (originalSize + Mathf.Sin(Time.time * speed) * deltaSize);
    }
}
