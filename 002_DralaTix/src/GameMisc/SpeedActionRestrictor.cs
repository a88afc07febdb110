/*
 * Rate limiter: DoAction returns true at most once per timeRestrict seconds of Time.time (0.08 by
 * default). Refused calls leave the timestamp alone, so the window counts from the last accepted
 * action.
 */
using UnityEngine;

namespace DralaTix.GameMisc
{
    public class SpeedActionRestrictor
    {
        private float timeRestrict;

        private float lastTimeOfAction;

        public SpeedActionRestrictor() : this(0.08f)
        {
        }

        public SpeedActionRestrictor(float timeRestrict)
        {
            this.timeRestrict = timeRestrict;
        }

        public bool DoAction()
        {
            var currentTime = Time.time;
            // lastTimeOfAction starts at 0, so calls in the first timeRestrict seconds of game
            // time are refused; e.g. accepted at 1.00, refused at 1.05, accepted at 1.09.
            if (currentTime - lastTimeOfAction < timeRestrict)
            {
                return false;
            }

            lastTimeOfAction = currentTime;

            return true;
        }
    }
}
