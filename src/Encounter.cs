using UnityEngine;

[System.Serializable]
public class Encounter
{
    public Species Species;
    public int LevelMin;
    public int LevelMax;

    public FollowerData GenerateFollower()
    {
        // Unity's int Random.Range excludes the maximum, so LevelMax itself never rolls unless it
        // equals LevelMin.
        return FollowerData.Create(Species, Random.Range(LevelMin, LevelMax));
    }
}
