/*
 * Asset holding a phrase's text, its religion and a power multiplier, 1 by default.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Phrase")]
public class Phrase : ScriptableObject
{
    public string Text;
    public Religion Religion;
    public float PowerMultiplicator = 1;
}
