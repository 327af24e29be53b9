/*
 * Shows collected verses as up to nine buttons and opens an overlay with the chosen verse's
 * headline and text. Each enable hides every button, then reveals and wires as many as
 * GameVars.Instance.versesFound counts, and OnDisable strips those listeners again. Clicks fill
 * the overlay from the verses array and raise the static OnClicked event with a zero-based verse
 * index, or -1 for the back button. Escape only hides the overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
public class BibleUI : MonoBehaviour
{
    /// <summary>
    /// Subscribers receive 0 to 8 for verse buttons 1 to 9 and -1 for the back button.
    /// </summary>
    public delegate void BibleViewClicked(int buttonIndex);
    public static event BibleViewClicked OnClicked;
    public Button verseButton1;
    public Button verseButton2;
    public Button verseButton3;
    public Button verseButton4;
    public Button verseButton5;
    public Button verseButton6;
    public Button verseButton7;
    public Button verseButton8;
    public Button verseButton9;

    public BibleVerses verse1;
    public BibleVerses verse2;
    public BibleVerses verse3;
    public BibleVerses verse4;
    public BibleVerses verse5;
    public BibleVerses verse6;
    public BibleVerses verse7;
    public BibleVerses verse8;
    public BibleVerses verse9;

    /// <summary>
    /// Built in button order, so index 0 belongs to verseButton1 and verse1; overlayBlend indexes
    /// it directly.
    /// </summary>
    private BibleVerses[] verses;

    public TextMeshProUGUI paragraph;
    public TextMeshProUGUI description;
    public GameObject blend;
    public Button backButton;

    // Start is called before the first frame update
    void Start()
    {
        // Unity runs the first OnEnable before Start, but clicks only arrive after Start, so the
        // array is filled before overlayBlend reads it.
        verses = new BibleVerses[]{verse1,verse2,verse3,verse4,verse5,verse6,verse7,verse8,verse9};
    }

    void OnEnable()
    {
        // Each enable starts with the overlay closed and all nine buttons hidden, so reopening the
        // view with a changed count shows no stale buttons.
        blend.SetActive(false);
        verseButton1.gameObject.SetActive(false);
        verseButton2.gameObject.SetActive(false);
        verseButton3.gameObject.SetActive(false);
        verseButton4.gameObject.SetActive(false);
        verseButton5.gameObject.SetActive(false);
        verseButton6.gameObject.SetActive(false);
        verseButton7.gameObject.SetActive(false);
        verseButton8.gameObject.SetActive(false);
        verseButton9.gameObject.SetActive(false);

        // Buttons are revealed from the ninth downward, and each check also passes for every
        // higher count; for example 3 shows buttons 1 to 3 and leaves 4 to 9 hidden, and a count
        // above 9 still shows only the nine.
        var number = GameVars.Instance.versesFound;
        if(number >= 9)
        {
            verseButton9.gameObject.SetActive(true);
            // The label is the first TextMeshProUGUI found under the button.
            verseButton9.GetComponentInChildren<TextMeshProUGUI>().text = verse9.Headline;
            verseButton9.onClick.AddListener(btn9Click);
        }
        if(number >= 8)
        {
            verseButton8.gameObject.SetActive(true);
            verseButton8.GetComponentInChildren<TextMeshProUGUI>().text = verse8.Headline;
            verseButton8.onClick.AddListener(btn8Click);
        }
        if(number >= 7)
        {
            verseButton7.gameObject.SetActive(true);
            verseButton7.GetComponentInChildren<TextMeshProUGUI>().text = verse7.Headline;
            verseButton7.onClick.AddListener(btn7Click);
        }
        if(number >= 6)
        {
            verseButton6.gameObject.SetActive(true);
            verseButton6.GetComponentInChildren<TextMeshProUGUI>().text = verse6.Headline;
            verseButton6.onClick.AddListener(btn6Click);
        }
        if(number >= 5)
        {
            verseButton5.gameObject.SetActive(true);
            verseButton5.GetComponentInChildren<TextMeshProUGUI>().text = verse5.Headline;
            verseButton5.onClick.AddListener(btn5Click);
        }
        if(number >= 4)
        {
            verseButton4.gameObject.SetActive(true);
            verseButton4.GetComponentInChildren<TextMeshProUGUI>().text = verse4.Headline;
            verseButton4.onClick.AddListener(btn4Click);
        }
        if(number >= 3)
        {
            verseButton3.gameObject.SetActive(true);
            verseButton3.GetComponentInChildren<TextMeshProUGUI>().text = verse3.Headline;
            verseButton3.onClick.AddListener(btn3Click);
        }
        if(number >= 2)
        {
            verseButton2.gameObject.SetActive(true);
            verseButton2.GetComponentInChildren<TextMeshProUGUI>().text = verse2.Headline;
            verseButton2.onClick.AddListener(btn2Click);
        }
        if(number >= 1)
        {
            verseButton1.gameObject.SetActive(true);
            verseButton1.GetComponentInChildren<TextMeshProUGUI>().text = verse1.Headline;
            verseButton1.onClick.AddListener(btn1Click);
            // Focus goes to the first verse when at least one is found, otherwise to the back
            // button, so keyboard or gamepad navigation has a starting point.
            EventSystem.current.SetSelectedGameObject(verseButton1.gameObject);
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(backButton.gameObject);
        }
        backButton.onClick.AddListener(backButtonClicked);
    }

    /// <summary>
    /// Listeners are added on every enable, so all are removed on disable to keep one per button.
    /// </summary>
    void OnDisable()
    {
        verseButton1.onClick.RemoveAllListeners();
        verseButton2.onClick.RemoveAllListeners();
        verseButton3.onClick.RemoveAllListeners();
        verseButton4.onClick.RemoveAllListeners();
        verseButton5.onClick.RemoveAllListeners();
        verseButton6.onClick.RemoveAllListeners();
        verseButton7.onClick.RemoveAllListeners();
        verseButton8.onClick.RemoveAllListeners();
        verseButton9.onClick.RemoveAllListeners();
        backButton.onClick.RemoveAllListeners();
    }

    void Update()
    {
        // Escape closes only the overlay; leaving the view is signalled by the back button through
        // OnClicked(-1).
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            blend.SetActive(false);
        }
    }

    /// <summary>
    /// Copies the verse at a zero-based index into the overlay, text into paragraph and headline
    /// into description, then shows it; verseId must be 0 to 8.
    /// </summary>
    void overlayBlend(int verseId)
    {
        paragraph.text = verses[verseId].Text;
        description.text = verses[verseId].Headline;
        blend.SetActive(true);
    }

    void btn1Click()
    {
        overlayBlend(0);
        // The null check skips raising the event when nothing is subscribed, since invoking a null
        // event throws.
        if(OnClicked != null)
        {
            OnClicked(0);
        }
    }

    void btn2Click()
    {
        overlayBlend(1);
        if(OnClicked != null)
        {
            OnClicked(1);
        }
    }
    void btn3Click()
    {
        overlayBlend(2);
        if(OnClicked != null)
        {
            OnClicked(2);
        }
    }
    void btn4Click()
    {
        overlayBlend(3);
        if(OnClicked != null)
        {
            OnClicked(3);
        }
    }
    void btn5Click()
    {
        overlayBlend(4);
        if(OnClicked != null)
        {
            OnClicked(4);
        }
    }
    void btn6Click()
    {
        overlayBlend(5);
        if(OnClicked != null)
        {
            OnClicked(5);
        }
    }
    void btn7Click()
    {
        overlayBlend(6);
        if(OnClicked != null)
        {
            OnClicked(6);
        }
    }
    void btn8Click()
    {
        overlayBlend(7);
        if(OnClicked != null)
        {
            OnClicked(7);
        }
    }
    void btn9Click()
    {
        overlayBlend(8);
        if(OnClicked != null)
        {
            OnClicked(8);
        }
    }

    void backButtonClicked()
    {
        if(OnClicked != null)
        {
            // -1 marks the back button rather than a verse, and no overlay is opened.
            OnClicked(-1);
        }
    }
}
