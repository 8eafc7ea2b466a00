/*
 * Spins its transform by RotationPerSecond degrees each second, independent of frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spinner : MonoBehaviour {
    public Vector3 RotationPerSecond;
	void Update () {
        transform.Rotate(RotationPerSecond*Time.deltaTime);
	}
}
