/*
 * Shoot subclass that throws flasks in an arc. shootFire reads input: R reloads when charger()
 * passes and the weapon is rechargeable; otherwise Fire1, limited by cadency, calls ShooterFlask.
 * ShooterFlask measures how far the camera pitches from the body's forward and builds a launch
 * velocity from Angle plus that pitch. It sends CmdFlaskServer, alternating between two spawn
 * points, then changeFlask moves the active weapon to the next numbered variant, 1 to 2 to 3 to 1.
 * The server loads the prefab by name, sets up its Flask component and spawns it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

    public class ShootFlask : Shoot
    {
        public Transform SpawnBulletSecondary;
        /// <summary>
        /// Toggled after every throw, so spawn index and Matraz animation value alternate 0, 1, 0,
        /// 1.
        /// </summary>
        bool binarySpawnFlask = false;
        public Transform spwanFlask;
        public float Angle = 30;
        /// <summary>
        /// Digit suffix of the current flask weapon, kept between 1 and 3 by changeFlask.
        /// </summary>
        int incrementalNameFlask = 1;

        public override void shootFire(bool _silenced)
        {

            // Cleared on every call, so Disparar is true only on the frame a throw happens.
            anim.SetBool(Animator.StringToHash("Disparar"), false);
            if (!_silenced)
            {
                if (charger())
                {
                    if (Input.GetKeyDown(KeyCode.R) && rechargeable == true)
                    {


                        counterBullet = numberBullets;
                        charger();
                    }
                    else
                    {

                        if (Input.GetButtonDown("Fire1") && Time.time > nextFire)
                        {

                            // With a cadency of 0.5, the next throw is allowed half a second after
                            // this one.
                            nextFire = Time.time + cadency;
                            anim.SetFloat("SpeedDispRetroceso", 10);
                            ShooterFlask();
                            // ChangeCanvasWeapon runs after the counter is updated, so it sees the
                            // new count.
                            counterBullet = counterBullet + 1;
                            ChangeCanvasWeapon();
                            anim.SetBool(Animator.StringToHash("Disparar"), true);
                             

                        }
                    }
                }
            }
        }

        void ShooterFlask()
        {
            float angle;
            Vector3 HolderPlayerL = objectWeapons.Cam.transform.forward;
            Vector3 HolderPlayer = this.gameObject.transform.forward;
            Vector3 forwardPlayer = (HolderPlayerL - HolderPlayer);
            // The sign of the vertical difference decides the sign: the angle is positive when the
            // camera looks above the body's forward.
            if ((forwardPlayer).y >= 0)
            {
                // The dot product divided by both magnitudes is the cosine. Min keeps rounding
                // above 1 from making Acos return NaN, and dividing by Deg2Rad turns radians into
                // degrees. A camera pitched 30 degrees up from a level body gives cos 0.866, which
                // is 30.
                angle = (Mathf.Acos(Mathf.Min((((HolderPlayerL.x * HolderPlayer.x) + (HolderPlayerL.y * HolderPlayer.y) + (HolderPlayerL.z * HolderPlayer.z)) / (HolderPlayerL.magnitude * HolderPlayer.magnitude)), 1f))) / Mathf.Deg2Rad;
            }
            else
            {
                angle = (-Mathf.Acos(Mathf.Min((((HolderPlayerL.x * HolderPlayer.x) + (HolderPlayerL.y * HolderPlayer.y) + (HolderPlayerL.z * HolderPlayer.z)) / (HolderPlayerL.magnitude * HolderPlayer.magnitude)), 1f))) / Mathf.Deg2Rad;
            }
          
            if (binarySpawnFlask)
            {
                anim.SetInteger("Matraz", 1);
                // The velocity is built in camera space and turned to world space. With Angle 30,
                // angle 0 and speedBullet 10, the local vector is (0, 5, 8.66).
                CmdFlaskServer(Bullet.name, angle, 1, objectWeapons.Cam.transform.TransformDirection(new Vector3(0, (Mathf.Sin((Angle + angle) * Mathf.Deg2Rad)) * speedBullet, (Mathf.Cos((Angle + angle) * Mathf.Deg2Rad)) * speedBullet)));
                binarySpawnFlask = !binarySpawnFlask;
                // Runs after the command is sent, so the next throw uses the next flask variant.
                changeFlask();



            }
            else
            {
                anim.SetInteger("Matraz", 0);
                CmdFlaskServer(Bullet.name, angle, 0, objectWeapons.Cam.transform.TransformDirection(new Vector3(0, (Mathf.Sin((Angle + angle) * Mathf.Deg2Rad)) * speedBullet, (Mathf.Cos((Angle + angle) * Mathf.Deg2Rad)) * speedBullet)));
                binarySpawnFlask = !binarySpawnFlask;
                changeFlask();




            }
        }
        /// <summary>
        /// Finds the weapon whose key equals ConfigurationActive and marks it unused. It strips the
        /// name at the current digit and marks the weapon named prefix plus next digit as in use.
        /// For example, with the counter at 1, a name X1 gives prefix X, and then X2 is chosen. If
        /// no name matches, no weapon is marked in use.
        /// </summary>
        void changeFlask()
        {
            int KeySelect = ConfigurationActive;
            foreach (KeyValuePair<int, PropertiesWeapon> Weapon in objectWeapons.arsenal.Weapons)
            {
                if (Weapon.Key == KeySelect)
                {
                    Weapon.Value.IsUsing = false;
                    // Captured before the counter advances, so the split uses the old digit.
                    string incrementalNameFlaskt = incrementalNameFlask.ToString();
                    if (incrementalNameFlask == 3)
                    {
                        incrementalNameFlask = 1;
                    }
                    else
                    {
                        incrementalNameFlask++;
                    }
                    // Split cuts at the first occurrence of the digit, so a name with that digit
                    // earlier gives a shorter prefix.
                    string[] currentWeaponCharacters = Weapon.Value.Name.Split(new char[] { incrementalNameFlaskt[0] });

                    foreach (KeyValuePair<int, PropertiesWeapon> PreWeapon in objectWeapons.arsenal.Weapons)
                    {
                        if (PreWeapon.Value.Name == (currentWeaponCharacters[0] + incrementalNameFlask.ToString()))
                        {
                            PreWeapon.Value.IsUsing = true;
                            SearchAndAssignInLibraryWeapon();                           

                        }
                    }
                }
            }
        }


        [Command]
        void CmdFlaskServer(string _nameBullet, float _angleincremental, byte _index, Vector3 _velocityInCameraCoordinates)
        {
            // Index 0 uses SpawnBullet and 1 uses SpawnBulletSecondary; any other byte is out of
            // range.
            Transform[] SpawnBullets = new Transform[] { SpawnBullet, SpawnBulletSecondary };
            spwanFlask = SpawnBullets[_index];
            // Resources.Load needs a prefab with the Bullet's name inside a Resources folder.
            GameObject resource = (GameObject)Resources.Load(_nameBullet);
            GameObject bullet = Instantiate(resource, spwanFlask.transform.position, Quaternion.identity);
            // Owner, layers and damage are set before NetworkServer.Spawn, so the spawned flask
            // starts with them.
            bullet.GetComponent<Flask>().player = gameObject;
            bullet.GetComponent<Flask>().EnemyLayer = gameObject.GetComponent<Identifier>().EnemyLayer();
            bullet.GetComponent<Flask>().FriendlyLayer = gameObject.GetComponent<Identifier>().FriendlyLayer();
            // The velocity comes from the client's camera in ShooterFlask; the server does not
            // recompute it.
            bullet.GetComponent<Rigidbody>().velocity = _velocityInCameraCoordinates;
            bullet.GetComponent<Flask>().Damage = damageBullet;


            NetworkServer.Spawn(bullet);
        }
        [ClientRpc]
        void RpcFlaskClient(float _angleincremental)
        {
            // Skipped on the server. Other clients make a local, unspawned bullet with the same
            // velocity formula as ShooterFlask.
            if (!isServer)
            {
                GameObject bullet = Instantiate(Bullet, spwanFlask.transform.position, Quaternion.identity);
                bullet.GetComponent<Rigidbody>().velocity = objectWeapons.Cam.transform.TransformDirection(new Vector3(0, (Mathf.Sin((Angle + _angleincremental) * Mathf.Deg2Rad)) * speedBullet, (Mathf.Cos((Angle + _angleincremental) * Mathf.Deg2Rad)) * speedBullet));
            }
        }
        
    }
