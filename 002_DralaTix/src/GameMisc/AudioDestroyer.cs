/*
 * Destroys its own GameObject 0.1 seconds after the assigned clip's length has passed since Start,
 * so AudioSource and its clip must be set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DralaTix.GameMisc
{
    public class AudioDestroyer : MonoBehaviour
    {
        public AudioSource AudioSource;

        private void Start()
        {
            StartCoroutine(Coro_Start());
        }

        IEnumerator Coro_Start()
        {
            yield return new WaitForSeconds(AudioSource.clip.length + 0.1f);
            Destroy(gameObject);
        }
    }
}
