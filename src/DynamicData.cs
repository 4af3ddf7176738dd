/*
 * Global mutable game values shared across scripts: current level, colour palette index with its
 * range, and colour-change durations.
 */
using UnityEngine;

public static class DynamicData
{
    public static int Col_Index = 0;
    public static int LEVEL = 0;

    public static void Init(int level) { 
        LEVEL = level;
    }

    public static float Col_Dur_BG = 3f;
    public static float Col_Dur = 1f;
    public static int Col_Max = 10;
}
