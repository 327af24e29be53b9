/*
 * Component that only carries an EncounterSet reference, with no behaviour.
 */
using UnityEngine;

public class TallGrass : MonoBehaviour
{
    public EncounterSet EncounterSet;
}
