/*
 * Runs a summoned drone turret that only the owner's client steers, as marked by localPlayer.
 * While the owner lives, Update moves the drone between random waypoints, then either aims and
 * fires at ActualEnemy or searches for a new target. Aim is sent to the server after a short delay
 * and relayed to every client by ClientRpc. Firing is a server Command that raycasts, applies
 * damage and tells clients to show a bullet. The drone removes itself after a time set through
 * StartCourutineTimeSI or when its owner dies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class RotationTurret : NetworkBehaviour {

    public Transform SpawnBullet;
    public GameObject[] pos;
    public Transform auxiliar;
    public GameObject RotatePivot;
    public int positionRnd;
    public float cadency;
    public float nextFire;
    public int  rangeBullet;
    public float damageBullet;
    public bool localPlayer;
    public GameObject player;
    public GameObject Bullet;
    public float speedBullet;
    public float speed;
    public GameObject ActualEnemy;
    public float RadiusDetection;
    private bool EndCourutine = true;
    RaycastHit hit;
    GameObject objectivePlayer;
    public AudioClip AudioDron;
    public AudioClip ShootDron;

	// Use this for initialization
	void Start () {
        gameObject.GetComponent<AudioSource>().PlayOneShot(AudioDron);
	}
	
	// Update is called once per frame
	[ClientCallback]
	void Update () {
		//Verifica que sea verificada la opción de usar el Networking
		if (!NetworkClient.active)
			return;
		
		//Verifica que el jugador local fue quien lo invocó
		if (!localPlayer)
			return;


        
        // If the owner is at zero health or below, destruction is requested and nothing else runs
        // this frame.
        if (MyplayerisAlife(player))
        {
            MoveDrone();

            // ConfirmActualEnemy returns true when a new target is needed, so the false branch is
            // the one that keeps firing.
            if (!ConfirmActualEnemy(ActualEnemy))
            {
                RotateTurret(ActualEnemy);
                Shoot();
            }
            else
                IdentifierEnemy(player);
        }
        
    }
    //Movemos el Drone por la habitación
    void MoveDrone()
    {
        // Within 0.1 units of the waypoint, a new index in 0..pos.Length-1 is drawn. It can be the
        // same index, in which case the drone stays put and draws again next frame.
        if ( Vector3.Distance(gameObject.transform.position, pos[positionRnd].transform.position)>0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, pos[positionRnd].transform.position, speed * Time.deltaTime);
        }
        else
        {
            System.Random rnd = new System.Random();
            positionRnd = rnd.Next(0, pos.Length);
        }
    }

    //Rotamos la torreta hacia el enemigo
    //El jugador que crea el enemigo manda la rotación que va a tener la torreta, la torreta pequeña es la que tiene
    //esa rotación
    void RotateTurret(GameObject _enemy)
    {
        RotatePivot.transform.LookAt(_enemy.transform.position);
        // A coroutine starts on every frame that has a target, so the server receives one rotation
        // per frame, each 0.1 seconds late.
        StartCoroutine(SendRotation(0.1f));

    }

    public IEnumerator SendRotation(float _time)
    {
        yield return new WaitForSeconds(_time);

        CmdRotateTurretInServer(RotatePivot.transform.rotation);
    }

    [Command]
    void CmdRotateTurretInServer(Quaternion _torRotate)
    {
        // The Command sets nothing itself; every client applies the rotation in the ClientRpc.
        RpcRotateTurretInServer(_torRotate);
    }

    
    //Función padre de disparo de la torreta
    void Shoot()
    {
        // Limits the fire rate: with cadency 0.5, at most two shots a second reach the server.
        if (Time.time > nextFire)
        {
            nextFire = Time.time + cadency;
            CmdBulletServer();
        }
    }


    [Command]
    public void CmdBulletServer()
    {
        // Layer 11 is added to the shoot mask so that hits on it block the ray, but they never
        // deal damage.
        int _mask = ((1 << 11));

        if (Physics.Raycast(SpawnBullet.transform.position, SpawnBullet.transform.forward, out hit, rangeBullet, player.GetComponent<Identifier>().LayerMaskShoot()|_mask))
        {
            if (hit.collider.gameObject.tag == "Player" && hit.transform.gameObject.layer != 11)
            {
                // The victim is looked up through RegisterPlayers by the hit object's name. The
                // visual bullet is only sent on such a hit, so a miss shows nothing.
                objectivePlayer = RegisterPlayers.GetPlayer(hit.transform.name);

                Health _health;
                _health = objectivePlayer.GetComponent<Health>();

                if (_health != null)
                {
                    _health.TakeDamage(damageBullet, player);
                }
                RpcBulletClient(SpawnBullet.transform.forward);
            }
        }
    }

    [ClientRpc]
    public void RpcRotateTurretInServer(Quaternion _torRotate)
    {
        // The ShootDron clip plays here, with every relayed rotation, not when a bullet is fired.
        RotatePivot.gameObject.GetComponent<AudioSource>().PlayOneShot(ShootDron);
        RotatePivot.transform.rotation =  _torRotate;
    }
    [ClientRpc]
    void RpcBulletClient(Vector3 _directionBullet)
    {
        GameObject bullet;
        bullet = Instantiate(Bullet, SpawnBullet.position, Quaternion.identity);
        // The client bullet is only a visual, because the server raycast has already applied the
        // damage. It is removed after one second.
        bullet.GetComponent<Rigidbody>().velocity = _directionBullet.normalized * speedBullet;
        Destroy(bullet, 1.0f);
    }

    //Detecta el enemigo, por Layer, más cercano al Drone.
    void IdentifierEnemy(GameObject _player)
    {
        // Both branches do the same work for enemy layer 9 or 8; any other value leaves
        // ActualEnemy unchanged. Matches are packed at the front of AllObjectsEnemies, and the
        // first one inside RadiusDetection, in FindGameObjectsWithTag order, becomes the target.
        // If none is in range, the old target stays.
        if (player.GetComponent<Identifier>().EnemyLayer() == 9)
        {
            GameObject[] allObjectsTag = GameObject.FindGameObjectsWithTag("Player");
            GameObject[] AllObjectsEnemies = new GameObject[allObjectsTag.Length];

            int countEnemies = 0;
            for (int i = 0; i < allObjectsTag.Length; i++)
            {
               if(allObjectsTag[i].layer == 9 && allObjectsTag[i] != null)
                {
                    AllObjectsEnemies[countEnemies] = allObjectsTag[i];
                    countEnemies++;
                }
            }


            if (countEnemies > 0)
            {
                for (int i = 0; i < AllObjectsEnemies.Length; i++)
                {
                    if (AllObjectsEnemies[i] != null && Vector3.Distance(AllObjectsEnemies[i].transform.position, gameObject.transform.position) < RadiusDetection)
                    {
                        ActualEnemy = AllObjectsEnemies[i];
                        break;
                    }
                }

            }
        }
        else if (player.GetComponent<Identifier>().EnemyLayer() == 8)
        {
            GameObject[] allObjectsTag = GameObject.FindGameObjectsWithTag("Player");
            GameObject[] AllObjectsEnemies = new GameObject[allObjectsTag.Length];

            int countEnemies = 0;
            for (int i = 0; i < allObjectsTag.Length; i++)
            {
                if (allObjectsTag[i].layer == 8 && allObjectsTag[i] != null)
                {
                    AllObjectsEnemies[countEnemies] = allObjectsTag[i];
                    countEnemies++;
                }
            }


            if (countEnemies >0)
            {
                for (int i = 0; i < AllObjectsEnemies.Length; i++)
                {
                    if (AllObjectsEnemies[i] != null && Vector3.Distance(AllObjectsEnemies[i].transform.position, gameObject.transform.position) < RadiusDetection)
                    {
                        ActualEnemy = AllObjectsEnemies[i];
                        break;
                    }

                }

            }
        }
    }

    //Confirma si el enemigo está dentro del rango de disparo, confirma si el enemigo está vivo.
    //Elimina o asigna enemigo.
    bool ConfirmActualEnemy(GameObject _enemy)
    {
        // Returns true when there is no target, the target's health is exactly 0, or the target is
        // outside RadiusDetection. Returning false keeps the current target.
        if (ActualEnemy == null)
            return true;

        if (ActualEnemy.GetComponent<Health>().CurrentHealth == 0)
        {
            return true;
        }

        if (Vector3.Distance(ActualEnemy.transform.position, gameObject.transform.position) < RadiusDetection)
        {
            return false;
        }
        else
            return true;
    }

    //Dispara hacia un enemigo en especifico estando dentro de su radio de disparo 
    void ShootingActuallyEnemy(GameObject _enemy)
    {
        RotateTurret(_enemy);

        if (SeeEnemy(ActualEnemy))
        {
            Shoot();
        }
    }

    bool SeeEnemy(GameObject _enemy)
    {
        // Returns true only when the forward ray from the muzzle reaches _enemy itself first; a
        // layer-11 hit blocks the view.
        int _mask = ((1 << 11));

        if (Physics.Raycast(SpawnBullet.transform.position, SpawnBullet.transform.forward, out hit, rangeBullet, player.GetComponent<Identifier>().LayerMaskShoot()|_mask))
        {
            if(hit.transform.gameObject.layer != 11)
            {
                objectivePlayer = RegisterPlayers.GetPlayer(hit.transform.name);
                if (objectivePlayer == _enemy)
                {
                    return true;
                }
            }
        }
        return false;
    }

    void DetectWallInfront()
    {
        int _mask = ((1 << 11));

        // A layer-11 hit straight ahead snaps the drone to the auxiliar point instead of moving
        // it.
        if (Physics.Raycast(SpawnBullet.transform.position, gameObject.transform.forward, out hit, rangeBullet, _mask))
        {
            transform.position = auxiliar.position;
        }
        else
        {
            MoveDrone();
        }
    }

    /// <summary>
    /// Public entry point that sets the drone's lifetime; after _time seconds the drone asks the
    /// server to destroy it.
    /// </summary>
    public void StartCourutineTimeSI(float _time)
    {
        StartCoroutine(TimeToDestroyDrone(_time));
    }

    //Destruye el Drone después de X segundos
    IEnumerator TimeToDestroyDrone(float _time)
    {
        yield return new WaitForSeconds(_time);
        CmdDestroyDrone();
    }


    bool MyplayerisAlife(GameObject _player)
    {
        if (_player.GetComponent<Health>().CurrentHealth <= 0)
        {
            // Update calls this every frame, so the request is sent each frame while the owner
            // stays dead, until the drone is gone.
            CmdDestroyDrone();
            return false;
        }
        else
            return true;
    }

    [Command]
    void CmdDestroyDrone()
    {
            Destroy(gameObject);
    }

    IEnumerator Translation(float _tiempo)
    {
        yield return new WaitForSeconds(3);
    }
}
