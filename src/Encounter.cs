using UnityEngine;

[System.Serializable]
public class Encounter
{
    public Species Species;
    public int LevelMin;
    public int LevelMax;

    public FollowerData GenerateFollower()
    {
        // Unity's int Random.Range excludes its maximum, so one is added to let LevelMax roll.
        return FollowerData.Create(Species, Random.Range(LevelMin, LevelMax + 1));
    }
}
