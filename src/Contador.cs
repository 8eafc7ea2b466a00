/*
 * Runs a cooldown display for the Q key. Update drains a radial fill every frame and refills it
 * when it runs out. A Q press that passes the fireRate gate starts two coroutines: one counts
 * whole seconds down in contadorQ, and the other shows the fill panel for a fixed span.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class Contador : MonoBehaviour
{
    public Text contadorQ;
    private float nextFire;
    public float tiempo;

    public RawImage BasketOn;
    public Image BasketPanelcd;

    // Use this for initialization
    void Start()
    {
        contadorQ.enabled = false;
        BasketPanelcd.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // With tiempo 8, the fill loses one eighth per second, so it goes from full to empty in 8
        // seconds.
        BasketPanelcd.fillAmount -= Time.deltaTime / tiempo;

        if (BasketPanelcd.fillAmount == 0)
        {
            BasketPanelcd.fillAmount = 1;
        }
        if (Input.GetKeyDown(KeyCode.Q) && Time.time > nextFire)
        {
            // The gate uses fireRate, while the number shown uses CooldownTimeQ. The two are
            // separate fields that both start at 8.
            nextFire = Time.time + fireRate;
            contadorQ.text = CooldownTimeQ.ToString("f0");
            StartCoroutine(ContadorOnoff(CooldownTimeQ));
            BasketPanelcd.fillAmount = 1;
            StartCoroutine(PanelQ());
        }
    }

    public float fireRate = 8.0f;
    public float CooldownTimeQ = 8.0f;

    IEnumerator ContadorOnoff(float _tiempo)
    {
        contadorQ.enabled = true;
        // With 8 the label starts at "8", then shows 7, 6 and so on down to 0 at one-second steps,
        // and is hidden after the eighth step.
        for (int x = (int)_tiempo - 1; x >= 0; x--)
        {
            yield return new WaitForSeconds(1);
            contadorQ.text = x.ToString("f0");
        }
        contadorQ.enabled = false;
    }
    IEnumerator PanelQ()
    {
        BasketPanelcd.enabled = true;

        // This wait is a fixed 8 seconds, whatever CooldownTimeQ or tiempo are set to.
        yield return new WaitForSeconds(8);

        BasketPanelcd.enabled = false;
    }
}
