/*
 * Runs the final encounter when the player interacts: a dialogue, then a battle built from the
 * "god" species resource. A win plays an ending that clears game state and reloads the scene. A
 * loss restores the interaction so it can be tried again.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PopeInteraction : MonoBehaviour
{
    public DialogueExchange BeforeBattle;
    public DialogueExchange AfterBattle;

    public GameObject EarthAnimation;
    public Sprite EarthCrack1;
    public Sprite EarthCrack2;

    public Image Fader;
    public TextMeshProUGUI EndText;

    public void Init()
    {
        StartCoroutine(Run());
    }

    public IEnumerator Run ()
    {
        // Disabling the component and collider keeps a second interaction from starting the
        // sequence twice.
        enabled = false;
        GetComponent<Collider2D>().enabled = false;
        
        GameManager.Instance.StartDialogue(BeforeBattle);
        yield return new WaitWhile(() => GameManager.Instance.IsInDialogue());
        
        GameManager.Instance.StartBattle(FollowerData.Create(Resources.Load<Species>("god"), 13));
        // Waits past the one-second battle transition. IsInBattle stays false until the battle
        // scene appears, so without this wait the loop below would end at once.
        yield return new WaitForSeconds(3);
        while (GameManager.Instance.IsInBattle())
        {
            if (GameManager.Instance.BattleManager.State == BattleManager.BattleState.Lost)
            {
                enabled = true;
                GetComponent<Collider2D>().enabled = true;
                yield break;
            }
            yield return null;
        }
        
        FindObjectOfType<PlayerMovement>().enabled = false;
        // AbleToMove stays false after EndDialogue re-enables the component, so the player cannot
        // move during the ending.
        FindObjectOfType<PlayerMovement>().AbleToMove = false;
        GameManager.Instance.StartDialogue(AfterBattle);
        GameManager.Instance.StopMusic();
        yield return new WaitWhile(() => GameManager.Instance.IsInDialogue());
        
        EarthAnimation.SetActive(true);
        
        yield return new WaitForSeconds(8);
        EarthAnimation.GetComponent<SpriteRenderer>().sprite = EarthCrack1;
        yield return new WaitForSeconds(0.2f);
        EarthAnimation.GetComponent<SpriteRenderer>().sprite = EarthCrack2;
        yield return new WaitForSeconds(0.3f);
        GetComponent<AudioSource>().Play();
        
        Fader.gameObject.SetActive(true);
        Fader.color = Color.black;
        yield return new WaitForSeconds(4);
        EndText.color = Color.white;
        EndText.gameObject.SetActive(true);
        EndText.text = "The End";
        yield return new WaitForSeconds(8);
        // Game state is cleared before the scene reloads.
        GameVars.Reset();
        SceneManager.LoadScene("MainScene");
    }
}
