/*
 * Sets an Animator trigger unless the layer's current state is one of the states to skip. The
 * shorter overloads use layer 0 and take the state name from the trigger name with its first
 * letter capitalised.
 */
using System;
using UnityEngine;

namespace DralaTix.GameMisc
{
	public static class AnimatorExt
	{
		public static void SetTriggerSafe(this Animator animator, string triggerName)
		{
			// For "jump" the state checked is "Jump". An empty name throws at triggerName[0].
			animator.SetTriggerSafe(triggerName, 0, char.ToUpper(triggerName[0]) + triggerName.Substring(1, triggerName.Length - 1), null);
		}

		public static void SetTriggerSafe(this Animator animator, string triggerName, string[] moreMask)
		{
			animator.SetTriggerSafe(triggerName, 0, char.ToUpper(triggerName[0]) + triggerName.Substring(1, triggerName.Length - 1), moreMask);
		}

		public static void SetTriggerSafe(this Animator animator, string triggerName, int layer, string animStateNameFalse, string[] moreAnimStateFalse)
		{
			if (moreAnimStateFalse != null)
			{
				foreach (string stateName in moreAnimStateFalse)
				{
					// A match in the extra list returns before the main check, so no trigger is
					// set.
					if (animator.GetCurrentAnimatorStateInfo(layer).IsName(stateName))
					{
						return;
					}
				}
			}
			if (!animator.GetCurrentAnimatorStateInfo(layer).IsName(animStateNameFalse))
			{
				animator.SetTrigger(triggerName);
			}
		}
	}
}
