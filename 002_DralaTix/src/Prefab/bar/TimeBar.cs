using UnityEngine;
using UnityEngine.Events;

namespace DralaTix.Prefab.bar
{
    /// <summary>
    /// Counts the time down while enabled (StartTimer / StopTimer).
    /// At zero it invokes OnTimeUp, then disables itself unless a handler filled it again.
    /// </summary>
    public class TimeBar : MonoBehaviour
    {
        public ValueBar ValueBar;
        public float MaxTime;
        public UnityEvent OnTimeUp;

        public float CurTime { get; private set; }

        private void Awake()
        {
            enabled = false;
        }

        public void SetMaxTime(float maxTime)
        {
            MaxTime = maxTime;
        }

        public void TweenToFull(float tweenTime)
        {
            ValueBar.TweenToFull(CurTime, MaxTime, tweenTime);
            CurTime = MaxTime;
        }

        public void StartTimer()
        {
            enabled = true;
        }

        public void StopTimer()
        {
            enabled = false;
        }

        public void SetValue(float time)
        {
            CurTime = time;
            ValueBar.UpdateBar(CurTime, MaxTime);
        }

        private void Update()
        {
            SetValue(Mathf.Max(CurTime - Time.deltaTime, 0f));

            if (CurTime <= 0f)
            {
                OnTimeUp.Invoke();
                // still running while its handlers run; stopped unless one of them filled it again
                if (CurTime <= 0f) enabled = false;
            }
        }
    }
}
