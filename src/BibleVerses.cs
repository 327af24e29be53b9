/*
 * Asset holding one verse: body text and the headline shown on buttons.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "Bible Verse")]
public class BibleVerses : ScriptableObject
{
    public string Text;
    public string Headline;
}
