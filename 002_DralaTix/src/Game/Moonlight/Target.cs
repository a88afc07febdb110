using UnityEngine;

namespace DralaTix.Game.Moonlight {
    /// <summary>The mark on the edge cell the player picked as the end of the moonlight.</summary>
    public class Target : MonoBehaviour {
        public Animator Animator;

        public void OnLightHit() {
            Animator.SetTrigger("hit");
        }
    }
}
