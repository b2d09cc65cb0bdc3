/*
 * Shared singleton holding per-match counters for both players: wins, round, fight count, ex,
 * anger, points and cloth maps.
 */
using System.Collections.Generic;

public class RoundData : Singleton<RoundData>
{
    public int p1WinCount;

    public int p2WinCount;

    public int round = 1;

    public int fightCount;

    public int p1Ex;

    public int p2Ex;

    public float p1Anger;

    public float p2Anger;

    public int p1point;

    public int p2point;

    public Dictionary<int, float> p1Cloth = new Dictionary<int, float>();

    public Dictionary<int, float> p2Cloth = new Dictionary<int, float>();

    /// <summary>
    /// Returns the counters to a fresh match state with round 1; the two cloth dictionaries are not
    /// cleared.
    /// </summary>
    public void resetRound()
    {
        p1WinCount = 0;
        p2WinCount = 0;
        round = 1;
        fightCount = 0;
        p1Ex = 0;
        p2Ex = 0;
        p1Anger = 0f;
        p2Anger = 0f;
        p1point = 0;
        p2point = 0;
    }
}
