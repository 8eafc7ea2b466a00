using UnityEngine;

public class Crosshair : MonoBehaviour {
    public Texture2D crosshairt;
    public int scale = 5;

	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnGUI()
    {
        int size_x = crosshairt.width / scale;
        int size_y = crosshairt.height / scale;

        // Centres the texture shrunk by scale (a 100 px texture at scale 5 draws 20 px); scale
        // must not be zero.
        Rect position = new Rect((Screen.width - size_x) / 2, (Screen.height - size_y) / 2, size_x, size_y);
        GUI.DrawTexture(position, crosshairt);
    }
}
