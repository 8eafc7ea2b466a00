using UnityEngine;

public class rotateturret : MonoBehaviour {

    public float Speed;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Spins around the local Y axis at Speed degrees per second, frame-rate independent
        // through deltaTime.
        transform.Rotate(Vector3.up * Time.deltaTime * Speed);
    
	}
}
