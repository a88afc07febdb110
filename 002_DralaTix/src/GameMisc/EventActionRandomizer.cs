/*
 * Calls a callback from Update at random intervals drawn between MinDeltaTime and MaxDeltaTime
 * while the component is enabled. StartEventAction enables it and Stop disables it.
 */
using System;
using UnityEngine;

namespace DralaTix.GameMisc
{
	public class EventActionRandomizer : MonoBehaviour
	{

        public System.Action OnEvent;
        
        public float MaxDeltaTime
        {
            get;
            private set;
        }

        public float MinDeltaTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Starts at 0, so the first Update after the first start fires immediately.
        /// </summary>
        public float EventTime
        {
            get;
            private set;
        }

        public float CurTime;

        /// <summary>
        /// The maximum comes before the minimum in the arguments. CurTime and EventTime are not
        /// reset, so a restart continues the earlier countdown.
        /// </summary>
        public void StartEventAction(float maxDeltaTime, float minDeltaTime, System.Action onEvent)
        {
            this.MaxDeltaTime = maxDeltaTime;
            this.MinDeltaTime = minDeltaTime;
            this.OnEvent = onEvent;
            base.enabled = true;
        }

        public void Stop()
        {
            base.enabled = false;
        }

        private void Update()
        {
            this.CurTime += Time.deltaTime;
            if (this.CurTime >= this.EventTime)
            {
                this.OnEvent();
                // Subtracting keeps the overshoot. With EventTime 1.0 and CurTime 1.2, the next
                // interval starts at 0.2.
                this.CurTime -= this.EventTime;
                // Random.Range with floats can return either bound.
                this.EventTime = UnityEngine.Random.Range(this.MinDeltaTime, this.MaxDeltaTime);
            }
        }
    }
}
