/*
 * Holds one public rotationSpeed value, set in the Inspector.
 */
using UnityEngine;

public class RotationSpeed : MonoBehaviour {

    public float rotationSpeed;
}
