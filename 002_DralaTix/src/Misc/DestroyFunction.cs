/*
 * Destroys the GameObject this component sits on when DestroyNow is called.
 */
using UnityEngine;

namespace DralaTix.Misc
{
    public class DestroyFunction : MonoBehaviour
    {
        public void DestroyNow()
        {
            Destroy(gameObject);
        }
    }
}
