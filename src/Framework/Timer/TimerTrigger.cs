using System;
using System.Collections;
using Framework.Tools;
using UnityEngine;

namespace Framework.Timer
{
    /// <summary>
    /// Calls an action once after a delay, on the owner's coroutines.
    /// </summary>
    public class TimerTrigger
    {
        private readonly float seconds;
        private readonly Action action;
        private MonoBehaviour owner;
        private Coroutine coroutine;

        /// <summary>
        /// A null owner runs on a shared runner that outlives any panel.
        /// </summary>
        public TimerTrigger(float InSeconds, Action InAction, MonoBehaviour InOwner)
        {
            seconds = InSeconds;
            action = InAction;
            owner = InOwner;
        }

        /// <summary>
        /// Starts the delay.
        /// </summary>
        public void Run()
        {
            if (owner == null)
            {
                owner = TimerRunner.Instance;
            }
            coroutine = owner.StartCoroutine(Wait());
        }

        /// <summary>
        /// Stops the delay; the action is not called.
        /// </summary>
        public void Cancel()
        {
            if (coroutine != null && owner != null)
            {
                owner.StopCoroutine(coroutine);
            }
            coroutine = null;
        }

        private IEnumerator Wait()
        {
            yield return new WaitForSeconds(seconds);
            coroutine = null;
            action();
        }
    }

    /// <summary>
    /// Runs the timers that have no owner.
    /// </summary>
    public class TimerRunner : MonoSingleton<TimerRunner>
    {
    }
}
