/*
 * Holds the exchange a character plays; other code can swap it.
 */
using UnityEngine;

public class DialogueScript : MonoBehaviour
{
    public DialogueExchange exchange;
}
