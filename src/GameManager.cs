/*
 * Acts as the scene's central controller. It shows and hides the menu, dialogue and battle panels,
 * switches player movement on and off to match, runs the transitions into and out of battles, and
 * picks the music. Other scripts reach it through the static Instance set in Awake. Menu panels
 * report clicks through static events on their UI classes. Each handler here is attached when its
 * menu opens and detaches itself when a close index arrives, so it is only live while that menu is
 * up.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.U2D;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in every Awake with no check for an existing value, so the last GameManager to wake
    /// is the one other scripts reach.
    /// </summary>
    public static GameManager Instance;
    public GameObject BattleScene;
    public BattleManager BattleManager;
    public GameObject MemberScreen;
    public GameObject DialogueUI;
    public DialogueHandler DialogueHandler;
    public GameObject PauseScreen;
    public GameObject StartMenuUI;

    /// <summary>
    /// This is the team menu reached from pause, unlike MemberScreen above, which OpenSelectScreen
    /// shows.
    /// </summary>
    public GameObject memberScreen;
    public GameObject bibleScreen;

    public Animator Transition;

    public GameObject character;
    private Vector3 _characterPosition;

    public Image Fader;

    public AudioSource AudioSource;
    public AudioClip OwTheme;
    public AudioClip BattleTheme;
    public AudioClip BossTheme;

    private void Awake()
    {
        Instance = this;
        _characterPosition = character.transform.position;
    }

    public void resetPlayerPosition()
    {
        character.transform.position = _characterPosition;
    }

    /// <summary>
    /// Index -1 closes the bible panel. Pause was never hidden when the panel opened, so it is
    /// visible again, and the handler detaches so reopening does not subscribe it twice.
    /// </summary>
    void doBibleButton(int idx)
    {
        if (idx == -1)
        {
            bibleScreen.SetActive(false);
            BibleUI.OnClicked -= doBibleButton;
        }
    }
    /// <summary>
    /// Index -1 returns to pause, which was hidden when the team menu opened.
    /// </summary>
    void doTeamMenuButton(int idx)
    {
        if (idx == -1)
        {
            memberScreen.SetActive(false);
            PauseScreen.SetActive(true);
            TeamUI.OnTeamClicked -= doTeamMenuButton;
        }
    }

    /// <summary>
    /// Only index 0 closes the menu. Detaching first keeps a single subscription, since both Start
    /// and pause index 3 attach it again.
    /// </summary>
    void doStartMenuButton(int idx)
    {
        if (idx == 0)
        {
            StartUI.OnMenuClicked -= doStartMenuButton;
            CloseStartMenu();
        }
    }

    /// <summary>
    /// Indices follow PauseUI: 0 resume, 1 team, 2 bible, 3 menu. Cases 1 and 2 keep this handler
    /// attached so pause still works after returning.
    /// </summary>
    void doPauseButton(int idx)
    {
        if (idx == 0)
        {
            ClosePauseScreen();
            PauseUI.OnPauseClicked -= doPauseButton;
        }
        else if (idx == 1)
        {
            memberScreen.SetActive(true);
            PauseScreen.SetActive(false);
            TeamUI.OnTeamClicked += doTeamMenuButton;
        }
        else if (idx == 2)
        {
            bibleScreen.SetActive(true);
            BibleUI.OnClicked += doBibleButton;
        }
        else if (idx == 3)
        {
            ClosePauseScreen();
            PauseUI.OnPauseClicked -= doPauseButton;
            OpenStartMenu();
            StartUI.OnMenuClicked += doStartMenuButton;
        }

    }

    private void Start()
    {
        BattleScene.SetActive(false);
        OpenStartMenu();
        StartUI.OnMenuClicked += doStartMenuButton;

    }

    private void Update()
    {
        // Escape opens pause only when the start menu, pause and team menu are all closed. Each
        // opening subscribes once, and the resume and menu paths unsubscribe again.
        if( !StartMenuUI.active && !PauseScreen.active && !memberScreen.active && Input.GetKeyDown(KeyCode.Escape))
        {
            OpenPauseScreen();
            PauseUI.OnPauseClicked += doPauseButton;
        }
    }

    public void StartDialogue(DialogueExchange dialogue)
    {
        DialogueUI.SetActive(true);
        DialogueHandler.Open(dialogue);
        // Clearing the walking flag stops the walk animation from looping through the
        // conversation.
        FindObjectOfType<PlayerMovement>().enabled = false;
        FindObjectOfType<PlayerMovement>().GetComponent<Animator>().SetBool("isWalking", false);
    }

    public void EndDialogue()
    {
        DialogueUI.SetActive(false);
        FindObjectOfType<PlayerMovement>().enabled = true;
    }

    public bool IsInDialogue()
    {
        // Dialogue state is the panel's visibility, which callers poll to learn when a
        // conversation ends.
        return DialogueUI.activeInHierarchy;
    }


    public void OpenPauseScreen()
    {

        PauseScreen.SetActive(true);
        FindObjectOfType<PlayerMovement>().enabled = false;
    }

    public void ClosePauseScreen()
    {
        PauseScreen.SetActive(false);
        // A battle or dialogue paused behind the menu keeps the player still.
        FindObjectOfType<PlayerMovement>().enabled = !IsInBattle() && !IsInDialogue();
    }
    
    
    public void OpenStartMenu()
    {
        StartMenuUI.SetActive(true);
        FindObjectOfType<PlayerMovement>().enabled = false;
    }

    public void CloseStartMenu()
    {
        StartMenuUI.SetActive(false);
        FindObjectOfType<PlayerMovement>().enabled = true;
    }
    
    public void OpenSelectScreen()
    {
        MemberScreen.SetActive(true);
        FindObjectOfType<PlayerMovement>().enabled = false;
    }

    public void CloseSelectScreen()
    {
        MemberScreen.SetActive(false);
        FindObjectOfType<PlayerMovement>().enabled = true;
    }

    public void StartBattle(FollowerData enemy)
    {
        StartCoroutine(DoStartBattle(enemy));
    }

    public IEnumerator DoStartBattle(FollowerData enemy)
    {
        FindObjectOfType<PlayerMovement>().GetComponent<Animator>().SetBool("isWalking", false);
        FindObjectOfType<PlayerMovement>().enabled = false;
        Transition.gameObject.SetActive(true);
        Transition.SetTrigger("Transition");
        float oldSize = Camera.main.orthographicSize;
        // PixelPerfectCamera is turned off so the size can be tweened. The size read beforehand is
        // written back so the zoom starts from it.
        Camera.main.GetComponent<PixelPerfectCamera>().enabled = false;
        Camera.main.orthographicSize = oldSize;
        // Zooms to 0.5 over 0.6 s, finishing inside the one-second wait below. The old size is
        // restored afterwards so the overworld view is unchanged when the battle ends.
        Camera.main.DOOrthoSize(0.5f, 0.6f);
        // Any enemy whose species' friendly name contains "god" in any case gets the boss theme;
        // "Sun God" lowers to "sun god" and matches.
        if(enemy.GetSpecies().FriendlyName.ToLower().Contains("god"))
        {
            PlayBossTheme();
        }
        else
        {
            PlayBattleTheme();
        }
        yield return new WaitForSeconds(1f);
        Camera.main.orthographicSize = oldSize;
        Camera.main.GetComponent<PixelPerfectCamera>().enabled = true;
        BattleScene.SetActive(true);
        BattleManager.StartBattle(enemy);
        FindObjectOfType<PlayerMovement>().enabled = false;
        Transition.gameObject.SetActive(false);
    }

    public void LeaveBattle()
    {
        StartCoroutine(DoLeaveBattle());
    }

    /// <summary>
    /// Fades to black in 0.5 s, swaps the battle scene for the overworld theme while covered, then
    /// fades back over 1 s before returning control.
    /// </summary>
    public IEnumerator DoLeaveBattle()
    {

        Fader.gameObject.SetActive(true);
        yield return Fader.DOFade(1, 0.5f).WaitForCompletion();
        BattleScene.SetActive(false);
        PlayOwTheme();
        yield return Fader.DOFade(0, 1f).WaitForCompletion();
        Fader.gameObject.SetActive(false);
        FindObjectOfType<PlayerMovement>().enabled = true;
        // Resets the encounter counter and threshold so a new battle cannot fire the moment the
        // player is back in grass.
        FindObjectOfType<PlayerMovement>().ResetEncounters();
    }

    public bool IsInBattle()
    {
        return BattleScene.activeInHierarchy;
    }

    public void PlayOwTheme()
    {
        AudioSource.clip = OwTheme;
        AudioSource.Play();
    }

    public void PlayBattleTheme()
    {
        AudioSource.clip = BattleTheme;
        AudioSource.Play();
    }
    public void PlayBossTheme()
    {
        AudioSource.clip = BossTheme;
        AudioSource.Play();
    }

    public void StopMusic()
    {
        AudioSource.Stop();
    }
}
