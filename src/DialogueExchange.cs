/*
 * Asset holding the ordered statements that one conversation steps through.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Dialogue Exchange")]
public class DialogueExchange : ScriptableObject {
    public Statement[] Statements;
}
