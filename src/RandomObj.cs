/*
 * Pairs an index with an integer weight for GetRandomObj's pick.
 */
using UnityEngine;

public class RandomObj
{
    public int ID;
    public int Weight;
    public RandomObj(int id, int weight)
    {
        ID = id;
        Weight = weight;
    }
}
