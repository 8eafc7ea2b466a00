using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

    public class FlaskA : NetworkBehaviour, FlaskInterface
    {
        private bool iterative;
        [SerializeField] private int percentageHealing = 50;
        [SerializeField] private int percentageStealHeal = 10;
        public float TimeDurationActive { get { return 3f; } }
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
                float quantityHealing = (percentageHealing * 100) / (100 * TimeDurationActive * 60);
                CmdactiveIterative(gameObject, quantityHealing);
                Debug.Log("ActiveA");
            }
        }
        public void pasive()
        {
            if (isLocalPlayer)
            {
                if (damageAcumulate != gameObject.GetComponent<ShootFlask>().DamageAcumulate)
                {
                    float different = (gameObject.GetComponent<ShootFlask>().DamageAcumulate - damageAcumulate);
                    float quantityHealing = (different * percentageStealHeal) / 100;
                    Cmdpasive(gameObject, quantityHealing);
                    damageAcumulate = gameObject.GetComponent<ShootFlask>().DamageAcumulate;
                }
            }

        }


        [Command]
        private void CmdactiveIterative(GameObject _player, float _quantityHealing)
        {

            float quantityHealing = (percentageHealing * 100) / (100 * TimeDurationActive * 60);
            gameObject.GetComponent<Health>().HealLife(quantityHealing);


        }
        [Command]
        private void Cmdpasive(GameObject _player, float _quantityHealing)
        {

            gameObject.GetComponent<Health>().HealLife(Mathf.Max(0f, _quantityHealing));

        }
        public void changeFlask()
        {

        }

    }
