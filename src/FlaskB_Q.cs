/*
 * Temporary sprint on a target. Start captures the current PlayerMove.speed and starts a
 * three-second timer. Each frame sets speed to the captured value plus percentageActiveSprint
 * percent, so with 50 a speed of 4 becomes 6. When the timer ends, EndEffect restores the captured
 * speed and removes the component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

    public class FlaskB_Q: MonoBehaviour
    {
        float defaultSpeed;
        float timeDuration = 3f;
        [SerializeField] private int percentageActiveSprint = 50;

        void Start()
        {
            defaultSpeed = gameObject.GetComponent<PlayerMove>().speed;
            StartCoroutine(TimeDurationEffect(timeDuration));
        }

        // Update is called once per frame
        void Update()
        {
            Effect();

        }
        private void Effect()
        {
            gameObject.GetComponent<PlayerMove>().speed = (defaultSpeed * percentageActiveSprint / 100) + defaultSpeed;
        }
        private void EndEffect()
        {
            // The speed must be restored before the component goes away, or the boosted value
            // stays in PlayerMove.
            gameObject.GetComponent<PlayerMove>().speed = defaultSpeed;
            Destroy(this);
        }

        public IEnumerator TimeDurationEffect(float _time)
        {
            yield return new WaitForSeconds(_time);
            EndEffect();
        }
    }
