using UnityEngine;

public class DesactivateAnimator : MonoBehaviour {
    Animator animatorRagdoll;
	// Use this for initialization
	void Start () {
        // Needs an Animator on the same object; it is off from the start.
        animatorRagdoll = GetComponent<Animator>();
        animatorRagdoll.enabled = false;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
