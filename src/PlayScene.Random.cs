/*
 * Supplies the scene's random numbers: each call bumps randomSeed and reseeds Unity's shared
 * generator with it, so results follow from the seed Awake picked.
 */
using UnityEngine;
using System;
using System.Linq;
using DG.Tweening;

public partial class PlayScene
{
    //===============================================================
    // PlayRandom
    //===============================================================
    public int PlayRandom (int from, int to)
    {
        randomSeed++;
        UnityEngine.Random.seed = randomSeed;
        // Range's int form excludes its maximum, so passing to + 1 makes the bound inclusive:
        // PlayRandom(1, 100) returns 1 through 100.
        return UnityEngine.Random.Range (from, to + 1);
    }

    //===============================================================
    // PlayRandom
    //===============================================================
    public float PlayRandom (float from, float to)
    {
        randomSeed++;
        UnityEngine.Random.seed = randomSeed;
        // The float form of Range includes both ends.
        return UnityEngine.Random.Range (from, to);
    }
}
