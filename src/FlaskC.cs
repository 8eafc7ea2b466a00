/*
 * Damage flask that sets ShootFlask.damagePercentage. While active, activeIterative assigns 10;
 * pasive assigns 2. Both act only on the local player, and the value is assigned rather than
 * added, so per-frame calls keep it stable. changeFlask calls SearchAndAssignInLibraryWeapon on
 * ShootFlask. TimeDurationActive is 4 s, one second longer than the other flasks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

    public class FlaskC : NetworkBehaviour, FlaskInterface
    {

        private bool iterative;

        [SerializeField] private int percentageActiveDamageIncrease = 10;
        [SerializeField] private int percentagePasiveDamageIncrease = 2;


        public float TimeDurationActive { get { return 4f; } }
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        public void active(bool _active)
        {
            iterative = _active;
        }
        public void activeIterative()
        {
            if (iterative && isLocalPlayer)
            {
                gameObject.GetComponent<ShootFlask>().damagePercentage = percentageActiveDamageIncrease;
            }
        }
        public void changeFlask()
        {
            gameObject.GetComponent<ShootFlask>().SearchAndAssignInLibraryWeapon();
        }
        public void pasive()
        {
            if (isLocalPlayer)
            {
                gameObject.GetComponent<ShootFlask>().damagePercentage = percentagePasiveDamageIncrease;
            }
        }
    }
