/*
 * Temporary heal added to a target. For three seconds it heals each frame, spreading
 * percentageHealing over the duration. Start begins the coroutine that waits and then calls
 * EndEffect, which removes only this component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

    public class FlaskA_Q: MonoBehaviour
    {
        float timeDuration = 3f;
        [SerializeField] private int percentageHealing = 50;
        void Start()
        {
            StartCoroutine(TimeDurationEffect(timeDuration));
        }

        // Update is called once per frame
        void Update()
        {
            Effect();

        }

        private void Effect()
        {
            // With 50 over 3 s this heals 16.67 per second, about 50 in total.
            float quantityHealing = (percentageHealing * 100) / (100 * timeDuration) * Time.deltaTime;
            GetComponent<Health>().HealLife(quantityHealing);
        }

        private void EndEffect()
        {
            Destroy(this);
        }

        public IEnumerator TimeDurationEffect(float _time)
        {
            yield return new WaitForSeconds(_time);
            EndEffect();
        }

    }
