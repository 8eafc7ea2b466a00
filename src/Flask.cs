/*
 * Server-side behaviour of a thrown flask projectile. It gets extra downward pull every physics
 * step. On its first qualifying hit it either deals damage and credits the thrower or just bursts,
 * and then it is destroyed. Whoever spawns it sets its public fields.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Flask : NetworkBehaviour {
    Rigidbody myrigidbody;
    public  GameObject player;
    public float Damage;
    public int EnemyLayer;
    public int FriendlyLayer;
    public GameObject Particle;
    // Use this for initialization
    void Start()
    {
        myrigidbody = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        // ForceMode.Acceleration ignores mass, so the added acceleration is gravity times mass
        // times multiplier, on top of any gravity the body applies itself.
        myrigidbody.AddForce(Physics.gravity * myrigidbody.mass * GlobalVariables.multiplier, ForceMode.Acceleration);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (isServer)
        {
            Health HealthTarget;

            HealthTarget = collision.gameObject.GetComponent<Health>();

            //Un frasco no se daña a si mismo
            if (HealthTarget != null && collision.gameObject.layer == EnemyLayer)
            {
               
                HealthTarget.TakeDamage(Damage, player);
                // The thrower's ShootFlask tally grows only if the target survives the hit. It
                // grows by Damage plus damagePercentage percent of Damage: Damage 20 at 50 adds
                // 30.
                if(HealthTarget.CurrentHealth > 0)
                    player.GetComponent<ShootFlask>().DamageAcumulate = player.GetComponent<ShootFlask>().DamageAcumulate + ((Damage)+((player.GetComponent<ShootFlask>().damagePercentage)*(Damage) / 100));


                
                GameObject explota;
                explota = Instantiate(Particle, gameObject.transform.position, Quaternion.identity);
                explota.GetComponent<Destroy>().DestroyAfterTime = 0.8f;

                //Destruimos el objeto
                NetworkServer.Spawn(explota);
                Destroy(gameObject);
            }
            else if(collision.gameObject.layer != FriendlyLayer && collision.gameObject != player && collision.gameObject.layer != 12)
            {
                GameObject explota;
                explota = Instantiate(Particle, gameObject.transform.position, Quaternion.identity);
                explota.GetComponent<Destroy>().DestroyAfterTime = 1.2f;

                NetworkServer.Spawn(explota);
                Destroy(gameObject);
            }
        }
    }

    
}
