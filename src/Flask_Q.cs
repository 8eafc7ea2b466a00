/*
 * Thrown flask whose outcome is decided on the server. FixedUpdate adds extra downward
 * acceleration. When the flask hits a friendly object that has Health and is not the thrower, it
 * adds the temporary effect picked by FlaskToPass, spawns a short particle and removes itself. Any
 * other hit that is not on EnemyLayer, not the thrower and not on layer 12 spawns a longer
 * particle and removes the flask. Hits on enemies, the thrower or layer 12 leave it flying.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

    public class Flask_Q : NetworkBehaviour
    {
        
        Rigidbody myrigidbody;
        public GameObject player;
        public float Damage;
        public int EnemyLayer;
        public int FriendlyLayer;
        public GameObject Particle;
        /// <summary>
        /// Picks the effect added to a friendly target: 1 FlaskA_Q, 2 FlaskB_Q, 3 FlaskC_Q.
        /// </summary>
        public int FlaskToPass = 1;
        // Use this for initialization

        void Start()
        {
            myrigidbody = GetComponent<Rigidbody>();

          

        }

        // FixedUpdate is called once per physics step
        void FixedUpdate()
        {
            // ForceMode.Acceleration ignores mass, so the added acceleration is gravity times mass
            // times GlobalVariables.multiplier.
            myrigidbody.AddForce(Physics.gravity*myrigidbody.mass * GlobalVariables.multiplier, ForceMode.Acceleration);

        }
        void OnCollisionEnter(Collision collision)
        {

            // Collisions on clients do nothing; only the server applies effects and destroys the
            // flask.
            if (isServer)
            { 
                Health health = collision.gameObject.GetComponent<Health>();
                if (health != null && collision.gameObject.layer == FriendlyLayer && collision.gameObject != player)
                {
                    
                    Debug.Log("hola");
                    // Values other than 1 to 3 add no effect, but the particle and destroy below
                    // still run.
                    switch (FlaskToPass)
                    {
                        case 1:
                            Debug.Log("1");
                            collision.gameObject.AddComponent<FlaskA_Q>();
                            break;
                        case 2:
                            Debug.Log("1");
                            collision.gameObject.AddComponent<FlaskB_Q>();
                            break;
                        case 3:
                            Debug.Log("1");
                            collision.gameObject.AddComponent<FlaskC_Q>();
                            break;
                    }
                    
                    
                    GameObject particle = Instantiate(Particle, gameObject.transform.position, Quaternion.identity);
                    // The lifetime is set before NetworkServer.Spawn, so the spawned particle
                    // starts with 0.5 s.
                    particle.GetComponent<Destroy>().DestroyAfterTime = 0.5f;
                    NetworkServer.Spawn(particle);
                    Destroy(gameObject);
                }
                else if (collision.gameObject.layer != EnemyLayer && collision.gameObject != player && collision.gameObject.layer != 12)
                {
                    
                    // This is the miss case, such as hitting the ground: the particle lives 1 s
                    // and the flask is removed.
                    GameObject particle = Instantiate(Particle, gameObject.transform.position, Quaternion.identity);
                    particle.GetComponent<Destroy>().DestroyAfterTime = 1f;
                    NetworkServer.Spawn(particle);
                    Destroy(gameObject);
                }
            }
        }

        
    }
