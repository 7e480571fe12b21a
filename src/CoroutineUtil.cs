/*
 * Waits on unscaled real time, so the wait still ends while Time.timeScale is 0.
 */
using UnityEngine;
using System.Collections;

public static class CoroutineUtil
{
    public static IEnumerator WaitForRealSeconds(float time)
    {

        float start = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup < start + time)

        {

            yield return null;

        }

    }
}
