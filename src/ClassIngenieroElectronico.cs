/*
 * Gives the electronic engineer two abilities: Q throws a grenade and LeftShift launches a drone.
 * Only the local player reads keys. Q and SI check silence and their cooldown flag, clear the
 * flag, start TimeCooldown to set it again after TimeQ or TimeSI seconds, then send a Command. On
 * the server each Command instantiates the prefab at its spawn point, hands it its owner and data,
 * and spawns it on all clients. Remote.Press calls Q directly for a remote client.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class ClassIngenieroElectronico : NetworkBehaviour
{
    private Objects objectWeapons;

    //Habilidad Q
    public bool CooldownQ = true;
    public float TimeQ;
    public GameObject Grenade;
    public Transform SpawnGrenade;
    public float SpeedGrenade = 15.0f;

    //Habilidad SI
    public bool CooldownSI = true;
    public float TimeSI;
    public float TimeDurationSI;
    public GameObject Drone;
    public Transform SpawnDrone;
    public GameObject[] Waypoints;

    void Start()
    {
        objectWeapons = GetComponent<Objects>();
    }

    void Update()
    {
        if (!isLocalPlayer)
        {
            return;
        }

        // If both keys go down in the same frame, Q is handled and LeftShift is ignored.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Q(GetComponent<State>().Silenced);
        }
        else if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            SI(GetComponent<State>().Silenced);
        }
    }

    //Habilidad Q: Se lanza una granada que daña y aturde al jugador enemigo.
    public void Q(bool _silenced)
    {
        if (!_silenced && CooldownQ)
        {
            // The flag is cleared before the Command is sent, so further calls within TimeQ
            // seconds do nothing.
            CooldownQ = false;
            StartCoroutine(TimeCooldown(1, TimeQ));
            // The velocity is computed on the client from the camera's facing: with SpeedGrenade
            // 20 and the camera looking along +z, the grenade gets (0, 0, 20).
            CmdGrenadeServer(objectWeapons.Cam.transform.forward * SpeedGrenade);
        }
    }

    //Habilidad SI: Se lanza el Drone que busca y dispara a los enemigos.
    public void SI(bool _silenced)
    {
        if (!_silenced && CooldownSI)
        {
            CooldownSI = false;
            StartCoroutine(TimeCooldown(4, TimeSI));
            CmdDroneServer();
        }
    }

    [Command]
    void CmdGrenadeServer(Vector3 _velocity)
    {
        GameObject grenade = Instantiate(Grenade, SpawnGrenade.position, Quaternion.identity);
        grenade.GetComponent<Grenade>().player = gameObject;
        // The grenade takes its enemy and friendly layers from the thrower's Identifier.
        grenade.GetComponent<Grenade>().EnemyLayer = gameObject.GetComponent<Identifier>().EnemyLayer();
        grenade.GetComponent<Grenade>().FriendlyLayer = gameObject.GetComponent<Identifier>().FriendlyLayer();
        grenade.GetComponent<Rigidbody>().velocity = _velocity;

        NetworkServer.Spawn(grenade);
    }

    [Command]
    void CmdDroneServer()
    {
        GameObject drone = Instantiate(Drone, SpawnDrone.position, Quaternion.identity);
        RotationTurret turret = drone.GetComponent<RotationTurret>();
        turret.player = gameObject;
        // On the server isLocalPlayer is true only for the host's own player, so a drone launched
        // by a remote client gets false.
        turret.localPlayer = isLocalPlayer;
        turret.pos = Waypoints;
        turret.StartCourutineTimeSI(TimeDurationSI);

        NetworkServer.Spawn(drone);
    }

    public IEnumerator TimeCooldown(int _hability, float _time)
    {
        yield return new WaitForSeconds(_time);
        // 1 means Q; any other number, such as the 4 that SI passes, resets the SI cooldown.
        if (_hability == 1)
        {
            CooldownQ = true;
        }
        else
        {
            CooldownSI = true;
        }
    }
}
