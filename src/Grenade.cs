/*
 * A thrown grenade that adds scaled extra gravity each physics step; on the server, hitting an
 * enemy-layer object with Health damages and stuns it, and any other qualifying collision only
 * explodes. Each explosion spawns a networked particle effect and destroys the grenade.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Grenade : NetworkBehaviour
{

    Rigidbody myrigidbody;

    public GameObject player;

    public int DamagePercentage;

    public int EnemyLayer;
    public int FriendlyLayer;

    public float TimeStunQ;

    public GameObject Particle;

    void Start()
    {

        myrigidbody = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {


        // ForceMode.Acceleration ignores mass, so a 2 kg body gains gravity × 2 × multiplier each
        // step.
        myrigidbody.AddForce(Physics.gravity * myrigidbody.mass * GlobalVariables.multiplier, ForceMode.Acceleration);

    }


    void OnCollisionEnter(Collision collision)
    {
        // Clients run no hit logic, so damage, stun and effect spawning happen once.
        if (isServer)
        {
            Health target = collision.gameObject.GetComponent<Health>();

            if (target != null && collision.gameObject.layer == EnemyLayer)
            {

                // Damage is a share of current health, not max health, so repeated hits shrink: 25
                // percent of 80 removes 20.
                target.TakeDamage(DamagePercentage * target.CurrentHealth / 100.0f, player);

                collision.gameObject.GetComponent<State>().Stun(true, TimeStunQ);

                GameObject instantiatedEx = Instantiate(Particle, gameObject.transform.position, Quaternion.identity);
                instantiatedEx.GetComponent<Destroy>().DestroyAfterTime = 1.0f;
                NetworkServer.Spawn(instantiatedEx);
                Destroy(gameObject);
            }
            else if (collision.gameObject.layer != FriendlyLayer && collision.gameObject != player && collision.gameObject.layer != 12)
            {
                GameObject instantiatedEx = Instantiate(Particle, gameObject.transform.position, Quaternion.identity);
                instantiatedEx.GetComponent<Destroy>().DestroyAfterTime = 2.2f;
                NetworkServer.Spawn(instantiatedEx);
                Destroy(gameObject);
            }


        }
    }
}
