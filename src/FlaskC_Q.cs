/*
 * Temporary damage boost on a target. For three seconds each frame sets Shoot.damagePercentage to
 * percentageActiveDamageIncrease. When the coroutine finishes, EndEffect calls
 * Shoot.SearchAndAssignInLibraryWeapon before removing this component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

    public class FlaskC_Q : MonoBehaviour
    {
        float timeDuration = 3f;
       [SerializeField] private int percentageActiveDamageIncrease = 10;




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
           
            gameObject.GetComponent<Shoot>().damagePercentage = percentageActiveDamageIncrease;
        }
        private void EndEffect()
        {
            // This runs before Destroy, while the component still exists to make the call.
            gameObject.GetComponent<Shoot>().SearchAndAssignInLibraryWeapon();
            Destroy(this);
        }
        public IEnumerator TimeDurationEffect(float _time)
        {
            yield return new WaitForSeconds(_time);
            EndEffect();
        }
    }
