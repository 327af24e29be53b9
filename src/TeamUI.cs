/*
 * Shows the six follower slots of GameVars.Instance.Followers as buttons next to a stat and sprite
 * preview, and reports the player's choice through the static OnTeamClicked event. OnEnable labels
 * and colours each button from its slot, wires the click handlers and previews the first living
 * follower. OnDisable removes the listeners so the next enable does not stack them. Each frame
 * Update reads the static selectedButton, which TeamUIButton sets on hover or selection, and
 * previews that slot. Clicks pass the slot index 0–5, or -1 for the back button.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TeamUI : MonoBehaviour
{
    public delegate void teamViewClicked(int buttonIndex);
    public static event teamViewClicked OnTeamClicked;

    public TextMeshProUGUI hpDisplay;
    public TextMeshProUGUI atkDisplay;
    public TextMeshProUGUI defDisplay;
    public Image spritePreview;

    public Button button1;
    public Button button2;
    public Button button3;
    public Button button4;
    public Button button5;
    public Button button6;

    /// <summary>
    /// Built in Awake in slot order, so a button's index equals its follower slot; Update relies on
    /// this.
    /// </summary>
    private Button[] teamButtons;

    public Button backButton;

    private Color deadColor = new Color(1, 0.2616359f, 0.2122642f);
    private Color greyedOut = new Color(0.5660378f, 0.5660378f, 0.5660378f);
    private Color activeColor = new Color(0.2028302f, 0.7832516f, 1);

    [HideInInspector]
    public static Button selectedButton = null;

    private void Awake()
    {
        teamButtons = new Button[] { button1, button2, button3, button4, button5, button6, };
    }

    /// <summary>
    /// Empty slots get a grey, disabled button with no text and return early. Occupied slots turn
    /// red when HP is 0 or less and blue otherwise. Copying normalColor into disabledColor keeps
    /// that tint when a button is disabled.
    /// </summary>
    private void fillButton(Button btn, int memberId)
    {
        FollowerData follower = GameVars.Instance.Followers[memberId];
        TextMeshProUGUI btnText = btn.GetComponentInChildren<TextMeshProUGUI>();
        var colors = btn.colors;

        if (follower == null)
        {
            colors.normalColor = greyedOut;
            colors.disabledColor = colors.normalColor;
            btn.colors = colors;
            btn.interactable = false;
            btnText.text = string.Empty;
            return;
        }

        if (follower.CurrentHp <= 0)
        {
            colors.normalColor = deadColor;
            btn.interactable = false;
        }
        else
        {
            colors.normalColor = activeColor;
        }
        // Occupied slots, dead or alive, end up interactable here; the click handlers apply the HP
        // check.
        btn.interactable = true;

        colors.disabledColor = colors.normalColor;
        btn.colors = colors;

        Religion religion = follower.GetSpecies().Religion;
        // FlakingosWitness gets a spelled-out label; any other religion shows as its enum name
        // with an Ex- prefix, so Christian becomes Ex-Christian.
        string religionFriendlyName = religion == Religion.FlakingosWitness ? "Flakingo's Witness" : $"Ex-{religion}";

        // Case-insensitive match anywhere in the name, so a FriendlyName like Sun God or Goddess
        // overrides the religion label.
        if (follower.GetSpecies().FriendlyName.ToLower().Contains("god"))
        {
            religionFriendlyName = "Almighty Being";
        }

        // Two lines: bold nickname, then level and label, e.g. Lvl.5 Ex-Satanist.
        btnText.text = $"<b>{follower.Nickname}\n</b>Lvl.{follower.GetLevel()} {religionFriendlyName}";
    }

    void OnEnable()
    {
        fillButton(button1, 0);
        fillButton(button2, 1);
        fillButton(button3, 2);
        fillButton(button4, 3);
        fillButton(button5, 4);
        fillButton(button6, 5);
        backButton.interactable = true;

        button1.onClick.AddListener(button1Clicked);
        button2.onClick.AddListener(button2Clicked);
        button3.onClick.AddListener(button3Clicked);
        button4.onClick.AddListener(button4Clicked);
        button5.onClick.AddListener(button5Clicked);
        button6.onClick.AddListener(button6Clicked);
        backButton.onClick.AddListener(backButtonClicked);

        updatePreview(GameVars.Instance.getFirstFollowerAlive());
        EventSystem.current.SetSelectedGameObject(button1.gameObject);
    }

    void OnDisable()
    {
        button1.onClick.RemoveAllListeners();
        button2.onClick.RemoveAllListeners();
        button3.onClick.RemoveAllListeners();
        button4.onClick.RemoveAllListeners();
        button5.onClick.RemoveAllListeners();
        button6.onClick.RemoveAllListeners();
        backButton.onClick.RemoveAllListeners();
    }

    private void Update()
    {
        if (selectedButton != null)
        {
            // IndexOf gives -1 for buttons outside the slot array, such as the back button; those
            // buttons and empty slots leave the preview as it was.
            int arraySelectedIndex = System.Array.IndexOf(teamButtons, selectedButton);
            if(arraySelectedIndex != -1)
            {
                if(GameVars.Instance.Followers[arraySelectedIndex] != null)
                {
                    updatePreview(GameVars.Instance.Followers[arraySelectedIndex]);
                }
            }
        }
    }

    /// <summary>
    /// Needs a non-null follower; the image is resized to the sprite texture's pixel size, so a
    /// 64×96 texture gives a 64×96 rect.
    /// </summary>
    private void updatePreview(FollowerData follower)
    {
        Sprite followerCard = follower.GetSpecies().AllySprite;
        hpDisplay.text = "HP: " + follower.CurrentHp + "/" + follower.Hp;
        atkDisplay.text = "ATK: " + follower.Attack;
        defDisplay.text = "DEF: " + follower.Defense;
        spritePreview.sprite = followerCard;
        spritePreview.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2Int(followerCard.texture.width, followerCard.texture.height);

    }

    /// <summary>
    /// With BattleManager.FollowerToAdd set, any slot can be chosen regardless of HP; otherwise the
    /// follower must have HP above 0. Nothing is raised when no one subscribes. The other five
    /// handlers repeat this for slots 1–5.
    /// </summary>
    private void button1Clicked()
    {
        if (OnTeamClicked != null)
        {
            if(GameManager.Instance.BattleManager.FollowerToAdd != null || GameVars.Instance.Followers[0].CurrentHp > 0)
            {
                OnTeamClicked(0);
            }
        }
    }

    private void button2Clicked()
    {
        if (OnTeamClicked != null)
        {
            if (GameManager.Instance.BattleManager.FollowerToAdd != null || GameVars.Instance.Followers[1].CurrentHp > 0)
            {
                OnTeamClicked(1);
            } 
        }
    }

    private void button3Clicked()
    {
        if (OnTeamClicked != null)
        {
            if (GameManager.Instance.BattleManager.FollowerToAdd != null || GameVars.Instance.Followers[2].CurrentHp > 0)
            {
                OnTeamClicked(2);
            } 
        }
    }

    private void button4Clicked()
    {
        if (OnTeamClicked != null)
        {
            if (GameManager.Instance.BattleManager.FollowerToAdd != null || GameVars.Instance.Followers[3].CurrentHp > 0)
            {
                OnTeamClicked(3);
            } 
        }
    }

    private void button5Clicked()
    {
        if (OnTeamClicked != null)
        {
            if (GameManager.Instance.BattleManager.FollowerToAdd != null || GameVars.Instance.Followers[4].CurrentHp > 0)
            {
                OnTeamClicked(4);
            } 
        }
    }

    private void button6Clicked()
    {
        if (OnTeamClicked != null)
        {
            if (GameManager.Instance.BattleManager.FollowerToAdd != null || GameVars.Instance.Followers[5].CurrentHp > 0)
            {
                OnTeamClicked(5);
            } 
        }
    }

    private void backButtonClicked()
    {
        if (OnTeamClicked != null)
        {
            OnTeamClicked(-1);
        }
    }
}
