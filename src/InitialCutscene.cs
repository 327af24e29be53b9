/*
 * Plays the opening sequence once: timed captions over black, a camera pan, then three scripted
 * dialogues with the player walking and characters moved behind fades. Each step waits on the
 * previous tween, timer or dialogue. Dialogue ends are found by polling GameManager.IsInDialogue
 * each frame. Setting WatchedInitialCutscene at the end is what lets PlayerMovement read input and
 * trigger encounters.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InitialCutscene : MonoBehaviour
{
    public Image Fader;
    public TextMeshProUGUI Text;

    public DialogueExchange WhoThatDialogue;
    public DialogueExchange StartDialogue;
    public DialogueExchange NumberTwoDialogue;

    public GameObject TimDrift;
    public GameObject NumberTwo;

    public Transform TimDriftTargetPos;
    
    /// <summary>
    /// Start as a coroutine lets the sequence be written as ordered waits. It exits at once if the
    /// flag is already set.
    /// </summary>
    private IEnumerator Start()
    {
        if (GameVars.Instance.WatchedInitialCutscene)
            yield break;
        
        Fader.gameObject.SetActive(false);
        Text.gameObject.SetActive(false);
        Fader.color = Color.black;
        // A zero-length fade makes the caption transparent before its object is shown, so it does
        // not flash at full opacity.
        yield return Text.DOFade(0, 0).WaitForCompletion();
        Fader.gameObject.SetActive(true);
        Text.gameObject.SetActive(true);
        Text.text = "It's time for the yearly Religion Con...";
        yield return Text.DOFade(1, 1f).WaitForCompletion();
        yield return new WaitForSeconds(2);
        yield return Text.DOFade(0, 1f).WaitForCompletion();
        Text.text = "Believers from all over the world are gathering here to celebrate their religion.";
        yield return Text.DOFade(1, 1f).WaitForCompletion();
        yield return new WaitForSeconds(3);
        yield return Text.DOFade(0, 1f).WaitForCompletion();
        Text.text = "I'm here to show the world the only true religion: The Flakingo's Witnesses, where we pray to our lord and saviour Flakingo.";
        yield return Text.DOFade(1, 1f).WaitForCompletion();
        yield return new WaitForSeconds(4);
        yield return Text.DOFade(0, 1f).WaitForCompletion();
        Text.text = "We're still small, but we have a goal:\nTo be the very sect, like no one ever was!";
        yield return Text.DOFade(1, 1f).WaitForCompletion();
        yield return new WaitForSeconds(4);
        yield return Text.DOFade(0, 1f).WaitForCompletion();
        // These tweens are not awaited: the screen clears over 5 s while the camera pans for 15 s,
        // overlapping the title captions.
        Fader.DOFade(0, 5f);
        // Assigning a Vector2 sets z to 0, and the pan then moves z to -9 along with x and y.
        Camera.main.transform.localPosition = new Vector2(3.5f, -5f);
        Camera.main.transform.DOLocalMove(new Vector3(0, 0, -9), 15);
        yield return new WaitForSeconds(1f);
        Text.text = "Lantern Owl Studio\nPresents";
        yield return Text.DOFade(1, 1f).WaitForCompletion();
        yield return new WaitForSeconds(3);
        yield return Text.DOFade(0, 1f).WaitForCompletion();
        Text.text = "Flakingo's Witnesses";
        yield return Text.DOFade(1, 1f).WaitForCompletion();
        yield return new WaitForSeconds(3);
        yield return Text.DOFade(0, 1f).WaitForCompletion();
        yield return new WaitForSeconds(3);
        
        GameManager.Instance.StartDialogue(WhoThatDialogue);
        // Input is still ignored even after EndDialogue re-enables movement, because
        // PlayerMovement.Update returns early until the cutscene flag is set.
        while (GameManager.Instance.IsInDialogue())
        {
            yield return null;
        }

        var player = FindObjectOfType<PlayerMovement>();
        var playerAnim = player.GetComponent<Animator>();
        playerAnim.SetFloat("Vertical", 1);
        playerAnim.SetBool("isWalking", true);
        // Walks the player to local y 0.001 at constant speed over one second, with the walk
        // animation on.
        yield return player.transform.DOLocalMoveY(0.001f, 1).SetEase(Ease.Linear).WaitForCompletion();
        
        GameManager.Instance.PlayBattleTheme();
        GameManager.Instance.StartDialogue(StartDialogue);
        while (GameManager.Instance.IsInDialogue())
        {
            yield return null;
            // Set on every frame of this dialogue so the player stays idle and facing up.
            playerAnim.SetBool("isWalking", false);
            playerAnim.SetFloat("Vertical", 1);
        }
        playerAnim.SetFloat("Vertical", 1);
        yield return Fader.DOFade(1, 1f).WaitForCompletion();
        // Characters are repositioned while the screen is fully black, so the jump is hidden.
        TimDrift.transform.position = TimDriftTargetPos.position;
        player.transform.position = new Vector3(-0.232f, -0.262f, -1);
        yield return Fader.DOFade(0, 1f).WaitForCompletion();
        GameManager.Instance.PlayOwTheme();
        
        GameManager.Instance.StartDialogue(NumberTwoDialogue);
        while (GameManager.Instance.IsInDialogue())
        {
            yield return null;
        }

        yield return Fader.DOFade(1, 1f).WaitForCompletion();
        NumberTwo.gameObject.SetActive(false);
        yield return Fader.DOFade(0, 1f).WaitForCompletion();
        Fader.gameObject.SetActive(false);
        Text.gameObject.SetActive(false);
        
        GameVars.Instance.WatchedInitialCutscene = true;
    }
}
