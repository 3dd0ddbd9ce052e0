/*
 * Holds a container's point value (10 by default), read through getPoints by Balle and
 * CollisionAvecRecipient.
 */
using UnityEngine;

public class PointsRecipient : MonoBehaviour {

    public int points = 10;

    public int getPoints()
    {
        return points;
    }
}
