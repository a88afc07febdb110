/*
 * Keeps changing the emission rate of the ParticleSystem on this GameObject. A new random rate is
 * set every three seconds for as long as the component runs.
 */
using UnityEngine;

namespace DralaTix.Game.CubeMapper
{
    public class BonusTemplateParticle : MonoBehaviour
    {
        private ParticleSystem _particleSystem;

        private void Start()
        {
            _particleSystem = GetComponent<ParticleSystem>();
            StartCoroutine(Coro_Update());
        }

        private System.Collections.IEnumerator Coro_Update()
        {
            while(true)
            {
                SetNewRandomEmmisionRate();
                yield return new WaitForSeconds(3);
            }
            
        }

        private void SetNewRandomEmmisionRate()
        {
            // Because 0.6f is a float, Random.Range uses its float overload here, so the rate
            // falls between 0.6 and 1 inclusive.
            _particleSystem.emissionRate = Random.Range(0.6f, 1);
        }
    }
}
