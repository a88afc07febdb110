/*
 * Moves an Animator to a chosen normalized point of one state, either freezing it there or
 * cross-fading into it and playing on.
 */
using UnityEngine;

public class AnimNormalizedTimeSetter : MonoBehaviour
{

    public Animator Animator;

    public string StateName;

    public int Layer;
    
    public bool SetAnimSpeedToZero = true;

    [Tooltip("Only used if SetAnimSpeedToZero is False")]
    public float TransitionDuration;

    public void SetNormalizedTime(float normalizedTime)
    {
        if (this.SetAnimSpeedToZero)
        {
            // Speed 0 freezes the whole Animator on every layer, and nothing here sets it back.
            this.Animator.speed = 0;
            this.Animator.Play(this.StateName, this.Layer, normalizedTime);
        }
        else
        {
            this.Animator.CrossFade(this.StateName, this.TransitionDuration, this.Layer, normalizedTime);
        }
    }

}
