using UnityEngine;

/// <summary>
/// Holds inspector-assigned references to the camera, player and arsenal; has no behaviour.
/// </summary>
public class Objects : MonoBehaviour
{


    public GameObject Cam;

    public GameObject Player;

    public ArsenalWeapons arsenal;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
