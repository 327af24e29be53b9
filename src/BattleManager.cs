using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a battle between the team's fighting follower and one enemy follower; the state decides
/// which buttons act and what follows.
/// </summary>
public class BattleManager : MonoBehaviour
{
    public enum BattleState { PlayerTurn, Throwing, EnemyTurn, Won, Caught, Lost }

    public BattleState State;

    public FollowerData Enemy;
    public FollowerData Ally;
    /// <summary>
    /// A caught follower waiting for a slot while the team is full, null otherwise.
    /// </summary>
    public FollowerData FollowerToAdd;

    public GameObject FixedHatPrefab;
    public GameObject BulletPrefab;
    public GameObject SoundWavePrefab;
    public Thrower Thrower;
    public GameObject AllyObject;
    public GameObject EnemyObject;

    public TextMeshProUGUI BattleText;
    public TextMeshProUGUI AllyStats;
    public TextMeshProUGUI EnemyStats;
    public Button[] PhraseButtons;
    public Button HatButton;
    public Button TeamButton;

    private Phrase _counter;
    private bool _forcedSwitch;

    private void OnEnable()
    {
        for (int i = 0; i < PhraseButtons.Length; i++)
        {
            int index = i;
            PhraseButtons[i].onClick.AddListener(() => phraseButtonClicked(index));
        }
        HatButton.onClick.AddListener(hatButtonClicked);
        TeamButton.onClick.AddListener(teamButtonClicked);
    }

    /// <summary>
    /// Listeners are added on every enable, so all are removed here.
    /// </summary>
    private void OnDisable()
    {
        foreach (var button in PhraseButtons)
        {
            button.onClick.RemoveAllListeners();
        }
        HatButton.onClick.RemoveAllListeners();
        TeamButton.onClick.RemoveAllListeners();
    }

    public void StartBattle(FollowerData enemy)
    {
        Enemy = enemy;
        Ally = GameVars.Instance.getFirstFollowerAlive();
        FollowerToAdd = null;
        var species = enemy.GetSpecies();
        EnemyObject.GetComponent<SpriteRenderer>().sprite = species.EnemySprite;
        EnemyObject.GetComponent<Animator>().runtimeAnimatorController = species.EnemyAnimController;
        showAlly();
        BattleText.text = enemy.Nickname + " wants to argue!";
        SetState(BattleState.PlayerTurn);
    }

    public void SetState(BattleState state)
    {
        State = state;
        if (state == BattleState.Throwing)
        {
            // The swing of the thrower aims the throw.
            Instantiate(BulletPrefab, Thrower._rotateTransform.position, Thrower._rotateTransform.rotation);
        }
        else if (state == BattleState.EnemyTurn)
        {
            StartCoroutine(enemyTurn());
        }
        else if (state == BattleState.Won)
        {
            bool levelUp = Ally.GiveXp(Enemy.GetSpecies().DefeatXP);
            BattleText.text = Enemy.Nickname + " is convinced. " + Ally.Nickname + " gains experience." + levelUpText(levelUp);
            updateStats();
            StartCoroutine(leave());
        }
        else if (state == BattleState.Caught)
        {
            bool levelUp = Ally.GiveXp(Enemy.GetSpecies().CatchXP);
            BattleText.text = Enemy.Nickname + " joins the Flakingo's Witnesses!" + levelUpText(levelUp);
            updateStats();
            if (GameVars.Instance.AddFollower(Enemy))
            {
                StartCoroutine(leave());
            }
            else
            {
                // The team is full: FollowerCount asks which follower to replace.
                FollowerToAdd = Enemy;
                openTeam();
            }
        }
        else if (state == BattleState.Lost)
        {
            GameVars.Instance.healFollowers();
            GameManager.Instance.resetPlayerPosition();
            updateStats();
            BattleText.text = "All your followers lost their faith. They pray themselves back to health at home.";
            // State stays Lost while the battle fades out.
            StartCoroutine(leave());
        }
    }

    /// <summary>
    /// Called when a thrown hat is spent without a catch; the enemy answers.
    /// </summary>
    public void OnBulletDestroyed()
    {
        if (State == BattleState.Throwing)
        {
            SetState(BattleState.EnemyTurn);
        }
    }

    /// <summary>
    /// Called when the enemy's sound wave reaches the ally.
    /// </summary>
    public void ApplyDamageToPlayer()
    {
        Ally.Damage(damage(Enemy, Ally, _counter, Enemy.GetSpecies().EnemyMoveStrengthMultiplicator, out _));
        updateStats();
        if (Ally.CurrentHp > 0)
        {
            SetState(BattleState.PlayerTurn);
        }
        else if (GameVars.Instance.getFirstFollowerAlive() != null)
        {
            // A fallen ally must be replaced before the battle goes on.
            BattleText.text = Ally.Nickname + " lost their faith. Who argues next?";
            _forcedSwitch = true;
            openTeam();
        }
        else
        {
            SetState(BattleState.Lost);
        }
    }

    private void phraseButtonClicked(int index)
    {
        if (State != BattleState.PlayerTurn)
            return;

        var phrase = Ally.GetPhrases()[index];
        Enemy.Damage(damage(Ally, Enemy, phrase, 1, out int matchup));
        EnemyObject.GetComponent<Enemy>().TakeDamage();
        BattleText.text = Ally.Nickname + ": " + phrase.Text;
        if (matchup > 0)
        {
            BattleText.text += " It's very convincing!";
        }
        else if (matchup < 0)
        {
            BattleText.text += " It's not very convincing...";
        }
        updateStats();

        SetState(Enemy.CurrentHp <= 0 ? BattleState.Won : BattleState.EnemyTurn);
    }

    private void hatButtonClicked()
    {
        if (State == BattleState.PlayerTurn)
        {
            SetState(BattleState.Throwing);
        }
    }

    private void teamButtonClicked()
    {
        if (State == BattleState.PlayerTurn)
        {
            _forcedSwitch = false;
            openTeam();
        }
    }

    private void openTeam()
    {
        GameManager.Instance.OpenSelectScreen();
        TeamUI.OnTeamClicked += teamClicked;
    }

    private void closeTeam()
    {
        TeamUI.OnTeamClicked -= teamClicked;
        GameManager.Instance.CloseSelectScreen();
    }

    /// <summary>
    /// A slot index picks that follower, -1 is back. While a caught follower waits, the slot is
    /// replaced by it, and -1 lets it go.
    /// </summary>
    private void teamClicked(int index)
    {
        if (FollowerToAdd != null)
        {
            if (index != -1)
            {
                GameVars.Instance.Followers[index] = FollowerToAdd;
            }
            FollowerToAdd = null;
            closeTeam();
            StartCoroutine(leave());
            return;
        }

        if (index == -1)
        {
            // A fallen ally cannot stay in the fight.
            if (!_forcedSwitch)
            {
                closeTeam();
                SetState(BattleState.PlayerTurn);
            }
            return;
        }

        Ally = GameVars.Instance.Followers[index];
        showAlly();
        BattleText.text = "Go, " + Ally.Nickname + "!";
        closeTeam();
        // Switching costs the turn, unless the last ally fell.
        SetState(_forcedSwitch ? BattleState.PlayerTurn : BattleState.EnemyTurn);
    }

    private IEnumerator enemyTurn()
    {
        yield return new WaitForSeconds(1);
        var counters = Enemy.GetCounters();
        _counter = counters[Random.Range(0, counters.Length)];
        BattleText.text = Enemy.Nickname + ": " + _counter.Text;
        // The wave travels to the ally; ApplyDamageToPlayer follows when it hits.
        Instantiate(SoundWavePrefab, EnemyObject.transform.position, Quaternion.identity);
    }

    private IEnumerator leave()
    {
        yield return new WaitForSeconds(2);
        GameManager.Instance.LeaveBattle();
    }

    /// <summary>
    /// The matchup adds the phrase's faith against both faiths of the defender; each point is worth
    /// half the attack.
    /// </summary>
    private int damage(FollowerData attacker, FollowerData defender, Phrase phrase, float strength, out int matchup)
    {
        var species = defender.GetSpecies();
        matchup = phrase.Religion.GetComparison(species.Religion) + phrase.Religion.GetComparison(species.Religion2);
        return Mathf.Max(1, Mathf.RoundToInt(attacker.Attack * phrase.PowerMultiplicator * strength * (1 + 0.5f * matchup) - defender.Defense / 2f));
    }

    private void showAlly()
    {
        var species = Ally.GetSpecies();
        AllyObject.GetComponent<SpriteRenderer>().sprite = species.AllySprite;
        AllyObject.GetComponent<Animator>().runtimeAnimatorController = species.AllyAnimController;
        var phrases = Ally.GetPhrases();
        // Buttons without a phrase are hidden.
        for (int i = 0; i < PhraseButtons.Length; i++)
        {
            PhraseButtons[i].gameObject.SetActive(i < phrases.Length);
            if (i < phrases.Length)
            {
                PhraseButtons[i].GetComponentInChildren<TextMeshProUGUI>().text = phrases[i].Text;
            }
        }
        updateStats();
    }

    private void updateStats()
    {
        AllyStats.text = stats(Ally);
        EnemyStats.text = stats(Enemy);
    }

    private string stats(FollowerData follower)
    {
        return follower.Nickname + "\nLvl." + follower.GetLevel() + "\nHP: " + follower.CurrentHp + "/" + follower.Hp;
    }

    private string levelUpText(bool levelUp)
    {
        return levelUp ? " " + Ally.Nickname + " reached Lvl." + Ally.GetLevel() + "!" : string.Empty;
    }
}
