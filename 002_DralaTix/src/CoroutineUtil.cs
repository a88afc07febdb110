/*
 * Provides a coroutine that waits a given number of unscaled, real-time seconds, checking once per
 * frame.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public static class CoroutineUtil
{
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        // Uses realtimeSinceStartup, so pausing or scaling Time.timeScale does not stretch the
        // wait; a time of zero or less finishes without yielding.
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
