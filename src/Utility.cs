/*
 * Frame-rate scaled factors for Lerp calls. With a 0.02 s frame, Smoothing gives 0.1 and the other
 * two give 0.4.
 */
using UnityEngine;

public static class Utility
{
    public static float Smoothing
    {
        get
        {
            return 5 * Time.deltaTime;
        }
    }

    public static float ShakeSmoothing
    {
        get
        {
            return 20 * Time.deltaTime;
        }
    }

    public static float BounceSmoothing
    {
        get
        {
            return 20 * Time.deltaTime;
        }
    }
}
