/*
 * Steps through a DialogueExchange one statement per Submit press, writing each statement's text
 * and speaker into the two text boxes. Open starts an exchange; when its statements run out,
 * dialogueAction picks a follow-up by comparing the finished exchange with the assigned assets by
 * reference. A follow-up ends the dialogue through GameManager, runs a side effect first, or
 * chains into receiveVerse, whose end grants a verse. Enabling clears the exchange, so nothing
 * advances until Open is called.
 */
using UnityEngine;
using TMPro;

public class DialogueHandler : MonoBehaviour {
    public TextMeshProUGUI TextBox;
    public TextMeshProUGUI NameBox;
    public GameObject timDrift;
    public DialogueExchange timDriftAlt;
    public DialogueExchange timDriftExchange;
    public DialogueExchange crabStandExchange;
    public DialogueExchange timDriftBattleExchange;
    public DialogueExchange popeBattleExchange;
    public DialogueExchange receiveVerse;
    public DialogueExchange pastaRasta;
    public DialogueExchange exbible1;
    public DialogueExchange exbible2;
    public DialogueExchange exbible3;
    public DialogueExchange exbible4;
    public DialogueExchange exbible5;
    public DialogueExchange exbible6;
    public DialogueExchange exbible7;
    public DialogueExchange exbible8;
    /// <summary>
    /// One-time flags: each verse-giving exchange chains into receiveVerse only the first time it
    /// finishes on this instance, and OnEnable does not reset them.
    /// </summary>
    private bool pastaRastaRec = false;
    private bool bible1 = false;
    private bool bible2 = false;
    private bool bible3 = false;
    private bool bible4 = false;
    private bool bible5 = false;
    private bool bible6 = false;
    private bool bible7 = false;
    private bool bible8 = false;
    private bool bible9 = false;
    private DialogueExchange exchange;
    private int currentStatement;

    public void Open(DialogueExchange receivedExchange) {
        exchange = receivedExchange;
        currentStatement = 0;
    }

    public static void Close() {
        GameManager.Instance.EndDialogue();
    }

    void OnEnable() {
        exchange = null;
        currentStatement = 0;
        GetComponent<AudioSource>().Play();
    }

    void Update() {
        if (exchange == null) {
            return;
        }

        // The index moves before the bounds check, so the Submit press on the last statement runs
        // the follow-up in the same frame; with two statements, the second press reaches index 2
        // and ends it.
        if (Input.GetButtonDown("Submit")) {
            GetComponent<AudioSource>().Play();
            currentStatement++;
        }

        if (currentStatement >= exchange.Statements.Length) {
            dialogueAction();
        } else {
            TextBox.text = exchange.Statements[currentStatement].text;
            NameBox.text = exchange.Statements[currentStatement].speaker;
        }
    }

    private void dialogueAction() {
        if (exchange == timDriftExchange) {
            // Swaps the exchange on the timDrift object's DialogueScript, so talking to it again
            // plays timDriftAlt.
            timDrift.GetComponent<DialogueScript>().exchange = timDriftAlt;
            Close();
            return;
        }
        if (exchange == crabStandExchange) {
            GameVars.Instance.healFollowers();
            // Records the player's current position in GameVars after healing the followers.
            GameVars.Instance.Position = FindObjectOfType<PlayerMovement>().transform.position;
            Close();
            return;
        }
        if (exchange == timDriftBattleExchange) {
            // Starts a battle against a freshly rolled tim_drift follower at level 11, loaded from
            // Resources.
            GameManager.Instance.StartBattle(FollowerData.Create(Resources.Load<Species>("tim_drift"), 11));
            Close();
            return;
        }

        if (exchange == pastaRasta && !pastaRastaRec) {
            pastaRastaRec = true;
            // Open resets the statement index, so the next Update shows receiveVerse from its
            // start instead of closing.
            Open(receiveVerse);
            return;
        }

        if (exchange == exbible1 && !bible1) {
            bible1 = true;
            Open(receiveVerse);
            return;
        }

        if (exchange == exbible2 && !bible2) {
            bible2 = true;
            Open(receiveVerse);
            return;
        }

        if (exchange == exbible3 && !bible3) {
            bible3 = true;
            Open(receiveVerse);
            return;
        }

        if (exchange == exbible4 && !bible4) {
            bible4 = true;
            Open(receiveVerse);
            return;
        }

        if (exchange == exbible5 && !bible5) {
            bible5 = true;
            Open(receiveVerse);
            return;
        }

        if (exchange == exbible6 && !bible6) {
            bible6 = true;
            Open(receiveVerse);
            return;
        }

        if (exchange == exbible7 && !bible7) {
            bible7 = true;
            Open(receiveVerse);
            return;
        }

        if (exchange == exbible8 && !bible8) {
            bible8 = true;
            Open(receiveVerse);
            return;
        }

        // Reached after a first-time chain above; this is the one place here that grants a verse.
        if (exchange == receiveVerse) {
            GameVars.Instance.addVerse();
            Close();
            return;
        }

        // Any other exchange, including a verse exchange already rewarded, just ends the dialogue.
        Close();
    }
}
