/*
 * Drives four cooldown-gated abilities of a networked player class and their on-screen cooldown
 * panels, and only on the local player. Update maps keys to Q, E, D and SI, and each call passes
 * the State silence flag. Every ability first calls Cooldown, which claims the ability and primes
 * its panel; coroutines later restore the flag. Q computes a throw velocity and sends it, with
 * CurrentFlask, to a server Command that spawns the projectile. E, D and SI act on a three-slot
 * array of flask components that Update ticks every frame, and CurrentFlask is the index all of
 * them share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class ClassIngenieroQuimico : NetworkBehaviour, BaseClass
{
    private Objects objectWeapons;

    //Panel Variables
    //Habilidad Q
    public bool CooldownQ = true;
    public float TimeQ;
    public Text contadorQ;
    public Image PanelCdQ;

    //Habilidad E
    public bool CooldownE = true;
    public float TimeE;
    public Text contadorE;
    public Image PanelCdE;
    public RawImage ImagenE;
    private bool activeE = false;
    public AudioClip DrinkFlask;

    //Habilidad D
    public bool CooldownD = true;
    public float TimeD;
    public Text contadorD;
    public Image PanelCdD;
    public RawImage ImagenD;

    //Habilidad SI
    public bool CooldownSI = true;
    public float TimeSI;
    public Text contadorSI;
    public Image PanelCdSI;
    public RawImage ImagenSI;
    private bool activeSI = false;

    public GameObject PanelDescriptionHabilities;

    public GameObject Flask;
    public Transform SpawnFlask;

    //Habilidad Q variables
    public float Angle = 30.0f;                     //El angulo en el que se lanza la parábola
    public float SpeedFlask = 15.0f;                //La velocidad con la que sale el frasco

    //Habilidad D Variables
    public int CurrentFlask;

    //Habilidad SI Variables
    public float TimeDurationSI;




    /// <summary>
    /// Start fills slots 0 to 2 from FlaskA, FlaskB and FlaskC on this object. CurrentFlask indexes
    /// both this array and colorFlask, so it must stay within 0..2.
    /// </summary>
    private FlaskInterface[] threeFlask = new FlaskInterface[3];
    private Color[] colorFlask = new Color[] { Color.green, Color.yellow, Color.red };

    // Use this for initialization
    void Start()
    {
        threeFlask[0] = gameObject.GetComponent<FlaskA>();
        threeFlask[1] = gameObject.GetComponent<FlaskB>();
        threeFlask[2] = gameObject.GetComponent<FlaskC>();

        objectWeapons = GetComponent<Objects>();

        // ImagenD only needs its starting colour on the owning client, where the ability UI is
        // driven.
        if (isLocalPlayer)
        {
            ImagenD.color = colorFlask[0];
        }
    }

    void Update()
    {
        // Remote copies of the player skip all input, UI updates and flask ticking; only the owner
        // runs the rest of Update.
        if (!isLocalPlayer)
        {
            return;
        }

        //Private functions quien me llama a las Public Functions bajo los distintos botones
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Because this is an else-if chain, at most one ability fires per frame, and Q wins
            // when several keys go down in the same frame.
            Q(GetComponent<State>().Silenced);
        }
        else if (Input.GetKeyDown(KeyCode.E))
        {
            E(GetComponent<State>().Silenced);
        }
        else if (Input.GetButtonDown("Fire2"))
        {
            D(GetComponent<State>().Silenced);
        }
        else if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            SI(GetComponent<State>().Silenced);
        }
        else
        {
            PanelDescriptionHabilities.SetActive(false);
        }




        if (Input.GetKey(KeyCode.I))
        {
            PanelDescriptionHabilities.SetActive(true);
        }

        functionDrecementPanel();

        // Only the selected flask runs its passive each frame, while all three get
        // activeIterative.
        threeFlask[CurrentFlask].pasive();

        foreach (FlaskInterface flask in threeFlask)
        {
            flask.activeIterative();
        }
    }

    //Codigo que decrementa el slider de los cooldown de las habilidades
    private void functionDrecementPanel()
    {
        if (CooldownQ == false)
        {
            // Drains the fill at 1/TimeQ per second, so it empties over exactly the cooldown: with
            // TimeQ 5 it loses 0.2 each second and reaches 0 after 5 seconds.
            PanelCdQ.fillAmount -= 1 / TimeQ * Time.deltaTime;
        }

        // E and SI drain only once activeE or activeSI is set, which happens when the effect
        // duration ends, so their panels stay full while the effect lasts.
        if (CooldownE == false && activeE == true)
        {
            PanelCdE.fillAmount -= 1 / TimeE * Time.deltaTime;
        }

        if (CooldownD == false)
        {
            PanelCdD.fillAmount -= 1 / TimeD * Time.deltaTime;
        }

        if (CooldownSI == false && activeSI == true)
        {
            PanelCdSI.fillAmount -= 1 / TimeSI * Time.deltaTime;
        }

    }

    //Habilidad Q: Se lanza un frasco que cuando entra en contacto con el jugador enemigo le hace daño.
    public void Q(bool _silenced)
    {
        if (!_silenced)
        if (Cooldown(1))
        {
            float angleFlex;
            Vector3 vec1 = objectWeapons.Cam.transform.forward;
            Vector3 vec2 = objectWeapons.Player.transform.forward;
            Vector3 aux = vec1 - vec2;

            // aux.y compares the vertical parts of the camera and body forward vectors. A
            // non-negative value means the camera looks level or upward relative to the body, so
            // the angle between them is added; otherwise it is subtracted.
            if (aux.y >= 0)
            {
                // Dot product over magnitudes gives the cosine; Acos returns radians and dividing
                // by Deg2Rad yields degrees, e.g. a camera pitched 20 degrees up gives angleFlex
                // 20.
                angleFlex = (Mathf.Acos(Mathf.Min(((vec1.x * vec2.x) + (vec1.y * vec2.y) + (vec1.z * vec2.z)) / (vec1.magnitude * vec2.magnitude), 1f))) / Mathf.Deg2Rad;
            }
            else
            {
                // Same angle as the branch above, negated for a downward look. Mathf.Min caps the
                // cosine at 1 so that rounding slightly above 1 cannot make Acos return NaN.
                angleFlex = -((Mathf.Acos(Mathf.Min(((vec1.x * vec2.x) + (vec1.y * vec2.y) + (vec1.z * vec2.z)) / (vec1.magnitude * vec2.magnitude), 1f))) / Mathf.Deg2Rad);
            }
            // Builds a camera-space velocity with pitch Angle plus angleFlex and length
            // SpeedFlask, then turns it into world space. With Angle 30, angleFlex 0 and
            // SpeedFlask 15, the local vector is (0, 7.5, about 13). The client does this maths
            // and the server only applies the result.
            CmdFlaskServer(objectWeapons.Cam.gameObject.transform.TransformDirection(new Vector3(0, Mathf.Sin((Angle + angleFlex) * Mathf.Deg2Rad) * SpeedFlask, Mathf.Cos((Angle + angleFlex) * Mathf.Deg2Rad) * SpeedFlask)), CurrentFlask);
        }
    }
    //Habilidad E: Se toma un frasco de pasivas que cuando entra en contacto con el jugandor le dan pasivas
    public void E(bool _silenced)
    {
        if (!_silenced)
            if (Cooldown(2))
            {
                gameObject.GetComponent<AudioSource>().PlayOneShot(DrinkFlask);
                // Cooldown(2) has already locked E. TimeFlasks ends the effect after the flask's
                // own TimeDurationActive and only then starts E's visible cooldown, so E stays
                // unavailable for that duration plus TimeE.
                threeFlask[CurrentFlask].active(true);
                StartCoroutine(TimeFlasks(threeFlask[CurrentFlask].TimeDurationActive));
            }
    }
    //Habilidad D: Se cambia el tipo de frasco a pasivas diferentes
    public void D(bool _silenced)
    {
        if (!_silenced)
            if (Cooldown(3))
            {
                threeFlask[CurrentFlask].changeFlask();
                // Cycles 0, 1, 2, 0 in step with the three slots and their colours.
                CurrentFlask = CurrentFlask == 2 ? 0 : CurrentFlask + 1;
                ImagenD.color = colorFlask[CurrentFlask];

            }
    }
    //Habilidad SI: Se activan las tres pasivas durante un tiempo
    public void SI(bool _silenced)
    {
        if (!_silenced)
            if (Cooldown(4))
            {
                // All three flasks are switched on together, whatever CurrentFlask is.
                foreach (FlaskInterface flask in threeFlask)
                {
                    flask.active(true);
                }
                StartCoroutine(TimeDurationSIFlasksCombination(TimeDurationSI));


            }
    }

    //Spawnea el frasco y le indica cual será su objetivo
    [Command]
    void CmdFlaskServer(Vector3 _velocityIncremental, int _currentFlask)
    {
        GameObject Frasco;
        // Runs on the server with the velocity and slot the client computed. The projectile takes
        // its enemy and friendly layers from this player's Identifier.
        Frasco = Instantiate(Flask, SpawnFlask.transform.position, Quaternion.identity);
        Frasco.GetComponent<Flask_Q>().player = gameObject;
        Frasco.GetComponent<Flask_Q>().EnemyLayer = gameObject.GetComponent<Identifier>().EnemyLayer();
        Frasco.GetComponent<Flask_Q>().FriendlyLayer = gameObject.GetComponent<Identifier>().FriendlyLayer();
        // Stored 1-based, so slot 0 becomes 1 and slot 2 becomes 3.
        Frasco.GetComponent<Flask_Q>().FlaskToPass = (_currentFlask + 1);
        Frasco.GetComponent<Rigidbody>().velocity = _velocityIncremental;

        // Spawning only after every field and the velocity are set makes the configured server
        // object appear on clients.
        NetworkServer.Spawn(Frasco);
    }

    //El tiempo que durarán los frascos
    public IEnumerator TimeFlasks(float _time)
    {
        // The slot is captured before the wait because D can change CurrentFlask during the
        // effect; without this, the wrong flask would be switched off.
        FlaskInterface drunkFlask = threeFlask[CurrentFlask];
        yield return new WaitForSeconds(_time);
        drunkFlask.active(false);
        drunkFlask.changeFlask();

        // Setting activeE lets the panel start draining now. TimeCooldown later clears activeE
        // together with CooldownE, so the drain and the lock end at the same time.
        activeE = true;
        ImagenE.color = Color.white;
        StartCoroutine(ContadorOnoffE(TimeE));
        StartCoroutine(TimeCooldown(2, TimeE));
    }

    //El tiempo que durarán los tres frascos activos
    public IEnumerator TimeDurationSIFlasksCombination(float _time)
    {

        yield return new WaitForSeconds(_time);
        foreach (FlaskInterface flask in threeFlask)
        {
            flask.active(false);
            flask.changeFlask();
        }


        // Mirrors the E path: after the combined effect, SI's drain, countdown and release timer
        // all start together.
        activeSI = true;
        ImagenSI.color = Color.white;
        StartCoroutine(ContadorOnoffSI(TimeSI));
        StartCoroutine(TimeCooldown(4, TimeSI));

    }

    //Función de la cooldown de cada habilidad
    public IEnumerator TimeCooldown(int _hability, float _time)
    {
        // Each case waits and then releases its ability. An unknown id finishes at once and
        // changes nothing.
        switch (_hability)
        {
            case 1:
                yield return new WaitForSeconds(_time);
                CooldownQ = true;
                break;
            case 2:
                yield return new WaitForSeconds(_time);
                activeE = false;
                CooldownE = true;
                break;
            case 3:
                yield return new WaitForSeconds(_time);
                CooldownD = true;
                break;
            case 4:
                yield return new WaitForSeconds(_time);
                activeSI = false;
                CooldownSI = true;
                break;
        }

    }

    /// <summary>
    /// Claims an ability: it returns true and clears the ability's flag only if the ability was
    /// ready, otherwise it returns false, so a press during cooldown does nothing. Q and D start
    /// their countdown and release timer here. E and SI only turn their icon green, because their
    /// timers start when the effect ends. Any id outside 1..4 returns false.
    /// </summary>
    public bool Cooldown(int _hability)
    {
        switch (_hability)
        {
            //Hability (Q)
            case 1:
                if (CooldownQ)
                {
                    CooldownQ = false;
                    PanelCdQ.fillAmount = 1.0f;
                    contadorQ.text = TimeQ.ToString("f0");
                    StartCoroutine(ContadorOnoffQ(TimeQ));
                    StartCoroutine(TimeCooldown(1, TimeQ));

                    return true;

                }
                else
                    return false;
            //Hability (E)
            case 2:
                if (CooldownE)
                {
                    CooldownE = false;
                    ImagenE.color = Color.green;
                    PanelCdE.fillAmount = 1.0f;
                    contadorE.text = TimeE.ToString("f0");
                    return true;
                }
                else
                    return false;
            //Hability (D)
            case 3:
                if (CooldownD)
                {
                    CooldownD = false;
                    PanelCdD.fillAmount = 1.0f;
                    contadorD.text = TimeD.ToString("f0");
                    StartCoroutine(ContadorOnoffD(TimeD));
                    StartCoroutine(TimeCooldown(3, TimeD));
                    return true;

                }
                else
                    return false;
            //Hability (SI)
            case 4:
                if (CooldownSI)
                {
                    CooldownSI = false;
                    ImagenSI.color = Color.green;
                    PanelCdSI.fillAmount = 1.0f;
                    contadorSI.text = TimeSI.ToString("f0");

                    return true;
                }
                else
                    return false;
            default:
                return false;
        }

    }

    private IEnumerator ContadorOnoffQ(float _tiempo)
    {
        contadorQ.enabled = true;
        PanelCdQ.enabled = true;
        // The label shows the full time at once, then ticks down once per second. With 5 it reads
        // 5, then 4, 3, 2, 1 a second apart, and it is hidden at the fifth second.
        for (int i = (int)_tiempo - 1; i >= 0; --i)
        {
            yield return new WaitForSeconds(1);
            contadorQ.text = i.ToString("f0");
        }

        PanelCdQ.enabled = false;
        contadorQ.enabled = false;
    }

    private IEnumerator ContadorOnoffE(float _tiempo)
    {
        contadorE.enabled = true;
        PanelCdE.enabled = true;
        // Same per-second countdown as for Q, run for E's cooldown after the effect wears off.
        for (int i = (int)_tiempo - 1; i >= 0; --i)
        {
            yield return new WaitForSeconds(1);
            contadorE.text = i.ToString("f0");
        }

        PanelCdE.enabled = false;
        contadorE.enabled = false;
    }

    private IEnumerator ContadorOnoffD(float _tiempo)
    {
        contadorD.enabled = true;
        PanelCdD.enabled = true;
        // Same countdown for D, started directly by Cooldown(3).
        for (int i = (int)_tiempo - 1; i >= 0; --i)
        {
            yield return new WaitForSeconds(1);
            contadorD.text = i.ToString("f0");
        }

        PanelCdD.enabled = false;
        contadorD.enabled = false;
    }

    private IEnumerator ContadorOnoffSI(float _tiempo)
    {
        contadorSI.enabled = true;
        PanelCdSI.enabled = true;
        // Same countdown for SI, started when the combined effect ends.
        for (int i = (int)_tiempo - 1; i >= 0; --i)
        {
            yield return new WaitForSeconds(1);
            contadorSI.text = i.ToString("f0");
        }

        PanelCdSI.enabled = false;
        contadorSI.enabled = false;
    }
}
