/*
 * Networked flask that heals its owner in two ways. After active(true), each activeIterative call
 * made on the local player sends a command that heals one frame's share of percentageHealing.
 * pasive compares ShootFlask.DamageAcumulate with the last total it saw, and heals
 * percentageStealHeal percent of the increase. Each command recomputes its amount from server-side
 * fields and Time.deltaTime instead of using the value it receives. The server's damageAcumulate
 * therefore holds its own last-seen total, separate from the client's copy.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

    public class FlaskA : NetworkBehaviour, FlaskInterface
    {
        /// <summary>
        /// Set by active and checked by activeIterative, so healing only runs between active(true)
        /// and active(false).
        /// </summary>
        private bool iterative;
        [SerializeField] private int percentageHealing = 50;
        [SerializeField] private int percentageStealHeal = 10;
        public float TimeDurationActive { get { return 3f; } }
        /// <summary>
        /// Last DamageAcumulate value already converted into healing.
        /// </summary>
        public float damageAcumulate;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void active(bool active)
        {
            iterative = active;
        }

        public void activeIterative()
        {
            if (isLocalPlayer && iterative)
            {
                // This spreads percentageHealing over TimeDurationActive seconds: 50 * 100 / 300 =
                // 16.67 per second, times deltaTime, which adds up to 50 over 3 s.
                float quantityHealing = (percentageHealing * 100) / (100 * TimeDurationActive) * Time.deltaTime;
                CmdactiveIterative(gameObject, quantityHealing);
                Debug.Log("ActiveA");
            }
        }
        public void pasive()
        {
            if (isLocalPlayer)
            {
                // A command is sent only when the running total has changed since the last call.
                if (damageAcumulate != gameObject.GetComponent<ShootFlask>().DamageAcumulate)
                {
                    float different = (gameObject.GetComponent<ShootFlask>().DamageAcumulate - damageAcumulate);
                    // For example, an increase of 40 at 10 percent heals 4.
                    float quantityHealing = (different * percentageStealHeal) / 100;
                    Cmdpasive(gameObject, quantityHealing);
                    damageAcumulate = gameObject.GetComponent<ShootFlask>().DamageAcumulate;
                }
            }

        }


        [Command]
        private void CmdactiveIterative(GameObject _player, float _quantityHealing)
        {

            float quantityHealing = (percentageHealing * 100) / (100 * TimeDurationActive) * Time.deltaTime;
            gameObject.GetComponent<Health>().HealLife(quantityHealing);


        }
        [Command]
        private void Cmdpasive(GameObject _player, float _quantityHealing)
        {

            float quantityHealing = ((gameObject.GetComponent<ShootFlask>().DamageAcumulate - damageAcumulate) * percentageStealHeal) / 100;
            damageAcumulate = gameObject.GetComponent<ShootFlask>().DamageAcumulate;
            // Mathf.Max stops a lower total from producing negative healing.
            gameObject.GetComponent<Health>().HealLife(Mathf.Max(0f, quantityHealing));

        }
        public void changeFlask()
        {

        }

    }
