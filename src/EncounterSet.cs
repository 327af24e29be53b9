/*
 * Picks a random encounter by first rolling a rarity tier, then a uniform entry within that tier's
 * array.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EncounterSet")]
public class EncounterSet : ScriptableObject
{
    [Header("60% Chance (pls no null thx)")]
    public Encounter[] CommonEncounters;
    [Header("30% Chance")]
    public Encounter[] UncommonEncounters;
    [Header("10% Chance")]
    public Encounter[] RareEncounters;

    /// <summary>
    /// 60% chance to receive commont encounters, 30% to receive uncommen and 10% to receive rare encounters
    /// </summary>
    public Encounter GetEncounter()
    {
        float chance = Random.value;

        // Random.value lies in 0 to 1, so below 0.60 is common, 0.60 up to 0.90 uncommon and the
        // rest rare; 0.75 picks uncommon. The chosen array must not be empty, since
        // Random.Range(0, 0) returns 0 and indexing an empty array throws.
        if (chance < 0.60)
        {
            Debug.Log("Common Encounter");
            var index = Random.Range(0, CommonEncounters.Length);
            return CommonEncounters[index];

        }
        if (chance < 0.90)
        {
            Debug.Log("Uncommon Encounter");
            var index = Random.Range(0, UncommonEncounters.Length);
            return UncommonEncounters[index];
        }
        else
        {
            Debug.Log("Rare Encounter");
            var index = Random.Range(0, RareEncounters.Length);
            return RareEncounters[index];
        }
    }
}
