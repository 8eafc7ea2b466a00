/*
 * Speed flask that overwrites PlayerMove.speed from a baseline cached in Start. activeIterative
 * raises speed by percentageActiveSprint only while active and only on the local player. pasive
 * raises it by percentagePasiveSprint, and changeFlask restores the baseline. Every value is
 * computed from defaultSpeed rather than from the current speed, so repeated calls don't compound.
 * For example, a baseline of 6 gives 9 while active and 6.6 passively.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

    public class FlaskB : NetworkBehaviour, FlaskInterface
    {
        private bool iterative;




        /// <summary>
        /// Captured once in Start. All boosts and the reset in changeFlask are based on it.
        /// </summary>
        private float defaultSpeed;

        [SerializeField] private int percentageActiveSprint = 50;

        [SerializeField] private int percentagePasiveSprint = 10;



        public float TimeDurationActive { get { return 3f; } }
        // Use this for initialization
        void Start()
        {
            defaultSpeed = gameObject.GetComponent<PlayerMove>().speed;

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
            if (iterative && isLocalPlayer)
            {
                gameObject.GetComponent<PlayerMove>().speed = (defaultSpeed * percentageActiveSprint / 100) + defaultSpeed;
            }
        }
        public void changeFlask()
        {
            gameObject.GetComponent<PlayerMove>().speed = defaultSpeed;
        }
        public void pasive()
        {
            if (isLocalPlayer)
            {
                // Assigns rather than adds, so calling this every frame keeps the same value.
                gameObject.GetComponent<PlayerMove>().speed = (defaultSpeed * percentagePasiveSprint / 100) + defaultSpeed;
                Debug.Log(gameObject.GetComponent<PlayerMove>().speed);
            }
        }
    }
