/*
 * Sizes and places the left, right and top borders from the camera's orthographic size at start.
 * The side walls are 0.4 wide and twice the size tall, at x = ±0.6 × size, the same as limiteX in
 * NouvellePartieAleatoire. The top bar spans twice the size at y = size; for size 10, the walls
 * sit at ±6 and the top at 10.
 */
using UnityEngine;

public class RedimensionneBords : MonoBehaviour {

    public GameObject bordGauche;
    public GameObject bordDroit;
    public GameObject bordHaut;

    float sizeCamera;

    void Start () {
        sizeCamera = Camera.main.orthographicSize;

        bordGauche.transform.localScale = new Vector3(0.4f, sizeCamera * 2, 0f);
        bordDroit.transform.localScale = new Vector3(0.4f, sizeCamera * 2, 0f);
        bordHaut.transform.localScale = new Vector3(sizeCamera * 2, 0.4f, 0f);

        bordGauche.transform.position = new Vector3(-sizeCamera * 6/10, 0, 0);
        bordDroit.transform.position = new Vector3(sizeCamera * 6 / 10, 0, 0);
        bordHaut.transform.position = new Vector3(0, sizeCamera, 0);
    }
}
