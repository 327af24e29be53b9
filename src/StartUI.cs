/*
 * Runs the title screen. On enable it shows a disclaimer over a black fader, fades both out,
 * selects the start button and only then attaches the listeners. Start plays the audio, fades to
 * black and raises the static OnMenuClicked event with 0. OnDisable strips the listeners so each
 * enable adds them once.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StartUI : MonoBehaviour
{
    public delegate void startMenuClicked(int buttonIndex);
    public static event startMenuClicked OnMenuClicked;

    public Button startButton;
    public Button endButton;
    public AudioSource FlakingoAudio;
    public UnityEngine.UI.Image Fader;
    public TMPro.TextMeshProUGUI Text;

    private void OnEnable()
    {
        StartCoroutine(EnableCoroutine());
    }

    void OnDisable()
    {
        endButton.onClick.RemoveAllListeners();
        startButton.onClick.RemoveAllListeners();

    }

    private void endButtonScript()
    {
        Application.Quit();
    }

    private void startButtonScript()
    {
        StartCoroutine(StartGame());
    }

    public IEnumerator StartGame()
    {
        // Disabled first so repeated clicks during the fade cannot start another StartGame
        // coroutine.
        startButton.interactable = false;
        FlakingoAudio.Play();
        Fader.gameObject.SetActive(true);
        Fader.DOFade(1, 0.5f);
        // The wait matches the 0.5 s fade, so subscribers run once the screen is black; a null
        // event means nobody subscribed.
        yield return new WaitForSeconds(0.5f);
        if (OnMenuClicked != null)
        {
            OnMenuClicked(0);
        }
    }

    IEnumerator EnableCoroutine()
    {
        Fader.gameObject.SetActive(true);
        Text.gameObject.SetActive(true);
        Fader.color = Color.black;
        // A zero-length fade hides the text before the disclaimer is assigned; the whole sequence
        // then takes about 1 + 10 + 1 + 0.5 = 12.5 seconds.
        yield return Text.DOFade(0, 0).WaitForCompletion();
        Text.text = "All characters and beliefs of any kind depicted in this game are not to be taken seriously. This game moves somewhere between satire and brainless writing. Please have fun with this little creation of ours or feel free to quit if you can’t bring yourself to enjoy its (sometimes very dark) humour. Thank you!";
        yield return Text.DOFade(1, 1).WaitForCompletion();
        yield return new WaitForSeconds(10);
        yield return Text.DOFade(0, 1).WaitForCompletion();
        yield return Fader.DOFade(0, 0.5f).WaitForCompletion();
        Fader.gameObject.SetActive(false);
        Text.gameObject.SetActive(false);
        EventSystem.current.SetSelectedGameObject(startButton.gameObject);
        endButton.onClick.AddListener(endButtonScript);
        startButton.onClick.AddListener(startButtonScript);
    }
}
