/*
 * Shows lives as a row of animators, one per life slot, driven by the "empty", "filled" and
 * "blink" triggers. Awake sets every slot to empty and then fills the first StartingLives slots.
 * SetLives triggers only the slots whose state changes. Going from 3 to 1 triggers slots 2 and 1
 * with "empty" (or "blink"); going from 1 to 3 triggers slots 1 and 2 with "filled".
 */
using UnityEngine;

namespace DralaTix.Prefab
{
    public class LifeSpriteBar : MonoBehaviour
    {
        [SerializeField]
        Animator[] Animator_Lives;

        public int StartingLives;
        int lives;

        void Awake()
        {
            lives = StartingLives;
            for (int i = 0; i < Animator_Lives.Length; i++)
            {
                Animator_Lives[i].SetTrigger("empty");
            }
            // StartingLives must not exceed Animator_Lives.Length, or the indexing throws.
            for (int i = 0; i < StartingLives; i++)
            {
                Animator_Lives[i].SetTrigger("filled");
            }
        }

        public int GetLives()
        {
            return lives;
        }
        public void SetLives(int lives, bool blink = false)
        {
            int oldLives = this.lives;
            this.lives = lives;
            // Losses walk downward from the old top slot; gains walk upward from the first
            // unfilled slot. A new count equal to the old one makes livesDif 0 and triggers
            // nothing.
            if (lives < oldLives)
            {
                int livesDif = oldLives - lives;
                int animatorCursor = oldLives - 1;
                for (int i = 0; i < livesDif; i++)
                {
                    if (blink) Animator_Lives[animatorCursor].SetTrigger("blink");
                    else Animator_Lives[animatorCursor].SetTrigger("empty");
                    animatorCursor--;
                }
            }
            else
            {
                int livesDif = lives - oldLives;
                int animatorCursor = oldLives;
                for (int i = 0; i < livesDif; i++)
                {
                    Animator_Lives[animatorCursor].SetTrigger("filled");
                    animatorCursor++;
                }
            }
        }
    }
}
