/*
 * Destroys its GameObject whenever the component is disabled, including when the object is
 * deactivated.
 */
using UnityEngine;

namespace DralaTix.SimpleComponent
{
    public class DestroyOnDisable : MonoBehaviour
    {
        private void OnDisable()
        {
            Destroy(gameObject);
        }
    }
}
