using UnityEngine;

public class BarrePivotRotation : MonoBehaviour {

    // Vitesse de rotation en degrés par seconde (+200 ou -200)
    public float speed;

    void Update () {
        // deltaTime is scaled, so the bars stand still while timeScale is 0.
        transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
