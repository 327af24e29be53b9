/*
 * Turns clicks on the pause menu's four buttons into one static event carrying an index: 0 resume,
 * 1 team, 2 bible, 3 menu. Listeners are added when the panel is enabled and removed when it is
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using EventSystem = UnityEngine.EventSystems.EventSystem;
using UnityEngine.EventSystems;

public class PauseUI : MonoBehaviour
{

    public Button resumeButton;
    public Button teamButton;
    public Button bibleButton;
    public Button menuButton;
    public delegate void pauseMenuClicked(int buttonIndex);
    public static event pauseMenuClicked OnPauseClicked;
    private void OnEnable()
    {
        // Preselecting resume gives keyboard and gamepad navigation a starting button.
        EventSystem.current.SetSelectedGameObject(resumeButton.gameObject);
        resumeButton.onClick.AddListener(resumeButtonScript);
        teamButton.onClick.AddListener(teamButtonScript);
        bibleButton.onClick.AddListener(bibleButtonScript);
        menuButton.onClick.AddListener(menuButtonScript);
    }

    private void OnDisable()
    {
        // Clearing all listeners keeps a later OnEnable from attaching each one twice.
        resumeButton.onClick.RemoveAllListeners();
        teamButton.onClick.RemoveAllListeners();
        bibleButton.onClick.RemoveAllListeners();
        menuButton.onClick.RemoveAllListeners();
    }

    private void resumeButtonScript()
    {
        if (OnPauseClicked != null)
            OnPauseClicked(0);
    }

    private void teamButtonScript()
    {
        if (OnPauseClicked != null)
            OnPauseClicked(1);
    }

    private void bibleButtonScript()
    {
        if (OnPauseClicked != null)
            OnPauseClicked(2);
    }

    private void menuButtonScript()
    {
        if (OnPauseClicked != null)
        {
            OnPauseClicked(3);
            // Quit runs only when the event has a subscriber; with none, the button does nothing.
            Application.Quit();
        }
    }
}
