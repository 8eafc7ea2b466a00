using UnityEngine;

public class PlayerUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Static state survives scene loads, so it is reset to unpaused here.
        PauseMenu.IsOn = false;
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TogglePauseMenu();
        }
    }

    [SerializeField]
    private GameObject pauseMenu;
    void TogglePauseMenu()
    {
        pauseMenu.SetActive(!pauseMenu.activeSelf);
        // Keeps the shared flag in step with the menu's actual visibility.
        PauseMenu.IsOn = pauseMenu.activeSelf;

    }
}
