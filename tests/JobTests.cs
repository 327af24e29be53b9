/*
 * Plays MainScene end to end through the shared Play helpers, one test per job. Each test starts
 * from Load or Intro, which reset GameVars and load the scene, then feeds text commands (wait,
 * click, press, move) to Do. It then checks objects shown by name, their text, the player's
 * position and GameVars state. Do fails the test as soon as any command returns a non-null result
 * from Program.Execute. Tests never run in parallel because the engine and GameVars are static,
 * and the fixed wait lengths are sized so that timed scenes have finished before the next command.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// One test a job, played through MainScene as the start builds it.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartMenuOpensAfterTheDisclaimerAndQuits()
    {
        Load();
        Do("wait 5", "click startButton", "wait 1");
        // The start menu is checked a second after the click.
        Assert.True(Shown("StartMenuUI"));

        Do("wait 8", "click endButton");
        Assert.True(Host.QuitRequested);
        // Once quit has been requested, the start button is still on screen but disabled;
        // Program.Screen lists it with the can't-be-clicked marker, and Do shows the refused click
        // is not an error.
        Do("click startButton");
        Assert.Contains("[startButton] Start (can't be clicked)", Program.Screen());
        Do("wait 1");
        Assert.False(Shown("StartMenuUI"));
    }

    [Fact]
    public void IntroPlaysToItsEnd()
    {
        Intro();
        // NumberTwo is hidden after the intro; the boss test expects it shown again once the game
        // ends and WatchedInitialCutscene is cleared.
        Assert.False(Shown("NumberTwo"));
        // This is the spot WalkTo measures reaches from: x -0.232 on MainScene.Row, with z -1 on
        // this row.
        Assert.Equal(new Vector3(-0.232f, MainScene.Row, -1), Player);
        Assert.True(GameVars.Instance.WatchedInitialCutscene);
    }

    [Fact]
    public void TalkingShowsTheExchangeThenTheAlternative()
    {
        Intro();
        Do("press Submit");
        Assert.Equal(Line("TimDrift", 0), Text("TextBox"));
        // Pausing and resuming mid-exchange leaves the dialogue open, so the half-unit move is
        // blocked and x stays at -0.232.
        Do("press Escape", "click resumeButton", "move 1 0 0.5");
        Assert.Equal(-0.232f, Player.x, 3);
        Do("press Submit");
        Assert.Equal(Line("TimDrift", 1), Text("TextBox"));
        Do("press Submit");
        Assert.False(Shown("DialogueUI"));

        // Talking a second time gives the TimDriftAlt line instead of replaying the exchange.
        Do("press Submit");
        Assert.Equal(Line("TimDriftAlt"), Text("TextBox"));
    }

    [Fact]
    public void CrabStandHealsTheTeam()
    {
        Intro();
        Encounter();
        Argue();
        var starter = GameVars.Instance.Followers[0];
        // The starter must be hurt after Argue, or the heal below could not be observed.
        Assert.True(starter.CurrentHp < starter.Hp);

        // WalkTo only moves along x, so the step up and the step back down leave the player on
        // MainScene.Row before WalkTo(1).
        Do("move 0 1 0.5");
        WalkTo(0);
        Do("move 0 -1 0.5");
        WalkTo(1);
        Do("press Submit", "press Submit");
        Assert.Equal(starter.Hp, starter.CurrentHp);
    }

    [Fact]
    public void VerseCountsOnceAndShowsInTheBible()
    {
        Intro();
        WalkTo(2);
        Do("press Submit", "press Submit");
        Assert.Equal(Line("ReceiveVerse"), Text("TextBox"));
        Do("press Submit");
        // The verse is counted on the Submit after the ReceiveVerse line, and finishing the
        // dialogue does not count it again.
        Assert.Equal(1, GameVars.Instance.versesFound);
        Do("press Submit", "press Submit");
        Assert.False(Shown("DialogueUI"));
        Assert.Equal(1, GameVars.Instance.versesFound);

        // Backing out and reopening the bible shows that the verse list is rebuilt the same way.
        Do("press Escape", "click bibleButton", "click backButton", "click bibleButton");
        Assert.True(Shown("verseButton1"));
        // Only one verse button appears because only one verse has been found.
        Assert.False(Shown("verseButton2"));
        int clicks = 0;
        // The handler is removed again after the clicks so that the static event does not keep it
        // after the test.
        BibleUI.BibleViewClicked count = index => clicks++;
        BibleUI.OnClicked += count;
        Do("click verseButton1");
        Assert.Equal(1, clicks);
        Assert.Equal(Resources.Load<BibleVerses>("Verses/1").Text, Text("paragraph"));
        Do("press Escape");
        Assert.False(Shown("paragraph"));
        Do("click backButton");
        BibleUI.OnClicked -= count;
        // A count of 2 shows that the back button raises OnClicked as well as the verse button.
        Assert.Equal(2, clicks);
        Assert.False(Shown("bibleScreen"));
        Do("click resumeButton");
    }

    [Fact]
    public void TeamScreenLabelsSlotsAndShowsStats()
    {
        Intro();
        GameVars.Instance.AddFollower(FollowerData.Create(Resources.Load<Species>("metalhead"), 3));
        var god = FollowerData.Create(Resources.Load<Species>("god"), 13);
        GameVars.Instance.AddFollower(god);
        Do("press Escape", "click teamButton");
        Assert.Contains("Flakingo's Witness", Text("button1"));
        Assert.Contains("Ex-Satanist", Text("button2"));
        Assert.Contains("Almighty Being", Text("button3"));
        // The team has three followers, so the fourth slot's label is empty.
        Assert.Equal("", Text("button4"));

        Do("click button3");
        Assert.Equal("HP: " + god.CurrentHp + "/" + god.Hp, Text("hpDisplay"));
        Do("click backButton");
        Assert.True(Shown("PauseScreen"));
        Assert.False(Shown("memberScreen"));

        Do("click resumeButton", "move 1 0 0.5");
        Assert.False(Shown("PauseScreen"));
        // The move's third argument is a distance: 0.5 to the right takes x from -0.232 to 0.268.
        Assert.Equal(0.268f, Player.x, 3);
    }

    [Fact]
    public void TallGrassStartsABattleFromTheEncounterSet()
    {
        Intro();
        Encounter();
        Assert.True(Shown("BattleScene"));
        var set = Resources.Load<EncounterSet>("EncounterSets/TallGrass");
        var species = set.CommonEncounters.Concat(set.UncommonEncounters).Concat(set.RareEncounters).Select(e => e.Species.name);
        // The enemy's species must come from one of the three rarity lists of the TallGrass set.
        Assert.Contains(Battle.Enemy.SpeciesIdentifier, species);
        Assert.Contains(Battle.Enemy.Nickname, Text("BattleText"));
    }

    [Fact]
    public void BattleWonWithPhrases()
    {
        Intro();
        Encounter();
        FollowerData ally = Battle.Ally, enemy = Battle.Enemy;
        var phrase = ally.GetPhrases()[0];
        var species = enemy.GetSpecies();
        // The matchup adds the phrase religion's comparison against each of the enemy's two
        // religions, and it is asserted non-zero so the religion term changes the damage.
        int matchup = phrase.Religion.GetComparison(species.Religion) + phrase.Religion.GetComparison(species.Religion2);
        // Expected hit: attack times phrase power times (1 + 0.5 × matchup), minus half the
        // defense, rounded, with a floor of 1. For example, attack 10, power 1, matchup 1 and
        // defense 4 give 15 - 2 = 13. With matchup -2 the same values give -2, so the floor makes
        // it 1.
        int damage = Math.Max(1, (int)Math.Round(ally.Attack * phrase.PowerMultiplicator * (1 + 0.5f * matchup) - enemy.Defense / 2f));
        int enemyHp = enemy.CurrentHp, allyHp = ally.CurrentHp, xp = ally.Xp;
        Assert.NotEqual(0, matchup);

        Do("click PhraseButton1");
        Assert.Equal(enemyHp - damage, enemy.CurrentHp);
        Assert.Contains(phrase.Text, Text("BattleText"));
        // Two seconds let the enemy take its turn, which must hurt the ally.
        Do("wait 2");
        Assert.True(ally.CurrentHp < allyHp);

        Argue();
        Assert.Equal(BattleManager.BattleState.Won, Battle.State);
        // Winning adds exactly the defeated species' DefeatXP, and the music returns to the
        // overworld theme.
        Assert.Equal(xp + species.DefeatXP, ally.Xp);
        Assert.Equal("OwTheme", GameManager.Instance.AudioSource.clip.name);
    }

    [Fact]
    public void HatCatchesIntoAFreeSlotThenReplacesTheChosenOne()
    {
        Intro();
        // A CatchRate of 5 on every tall-grass species is what lets the hat throw succeed here.
        ChangeWildSpecies(s => s.CatchRate = 5);
        Encounter();
        var caught = Battle.Enemy;
        Do("click HatButton", "wait 6");
        Assert.Equal(BattleManager.BattleState.Caught, Battle.State);
        Assert.Equal(2, GameVars.Instance.totalFollowers);
        // The first catch goes into the first free slot, index 1, right after the starter.
        Assert.Same(caught, GameVars.Instance.Followers[1]);

        Do("wait 4");
        // Four more followers fill slots 2 to 5, so the next catch finds the team full.
        for (int i = 0; i < 4; i++)
        {
            GameVars.Instance.AddFollower(FollowerData.Create(Resources.Load<Species>("Starter"), 2));
        }
        Encounter();
        caught = Battle.Enemy;
        Do("click HatButton", "wait 6");
        Assert.Equal("Which follower do you want to replace?", Text("FollowerCount"));
        Do("click button3");
        // Button labels count from 1 and slots from 0, so button3 replaces Followers[2].
        Assert.Same(caught, GameVars.Instance.Followers[2]);
        Assert.Null(Battle.FollowerToAdd);
        Assert.False(Shown("MemberScreen"));
    }

    [Fact]
    public void LosingHealsTheTeamAndSendsThePlayerBack()
    {
        Intro();
        var start = GameManager.Instance.character.transform.position;
        // Multiplying the enemy's move strength by 100 knocks the ally out with the enemy's first
        // reply.
        ChangeWildSpecies(s => s.EnemyMoveStrengthMultiplicator = 100);
        Encounter();
        Do("click PhraseButton1", "wait 2");
        Assert.Equal(BattleManager.BattleState.Lost, Battle.State);
        var starter = GameVars.Instance.Followers[0];
        // The team is healed as soon as the battle is lost, before the scene has left the battle.
        Assert.Equal(starter.Hp, starter.CurrentHp);

        Do("wait 4");
        Assert.False(GameManager.Instance.IsInBattle());
        Assert.Equal(BattleManager.BattleState.Lost, Battle.State);
        // The player is sent back 0.74 below MainScene.Row, not to the spot where the battle
        // began.
        Assert.Equal(new Vector3(-0.232f, MainScene.Row - 0.74f, -1), Player);
        Assert.NotEqual(start, Player);
    }

    [Fact]
    public void TeamButtonSwitchesTheAlly()
    {
        Intro();
        GameVars.Instance.AddFollower(FollowerData.Create(Resources.Load<Species>("tim_drift"), 5));
        Encounter();
        Do("click TeamButton", "click backButton");
        Assert.Equal(BattleManager.BattleState.PlayerTurn, Battle.State);

        Do("click TeamButton", "click button2");
        Assert.Same(GameVars.Instance.Followers[1], Battle.Ally);
        Assert.Contains("Tim Drift", Text("AllyStats"));
        // Switching the ally uses up the player's turn, while backing out of the team screen does
        // not.
        Assert.Equal(BattleManager.BattleState.EnemyTurn, Battle.State);
        Assert.False(Shown("MemberScreen"));
    }

    [Fact]
    public void GateWantsSixFollowers()
    {
        Intro();
        WalkTo(11);
        Do("press Submit");
        // With only the starter in the team, the gate answers with the NotEnough line.
        Assert.Equal(Line("NotEnough"), Text("TextBox"));
        Do("press Submit");

        for (int i = 0; i < 5; i++)
        {
            GameVars.Instance.AddFollower(FollowerData.Create(Resources.Load<Species>("Starter"), 2));
        }
        // Five added followers make six, and after a short wait the gate starts the TimDrift
        // battle at level 11.
        Do("wait 0.1", "press Submit");
        Assert.Equal(Line("TimDriftBattle"), Text("TextBox"));
        Do("press Submit", "wait 1.5");
        Assert.Equal("tim_drift", Battle.Enemy.SpeciesIdentifier);
        Assert.Equal(11, Battle.Enemy.GetLevel());
    }

    [Fact]
    public void WarpAndUndrifter()
    {
        Intro();
        WalkTo(11);
        Do("move 1 0 1");
        Assert.False(Shown("TimDriftGate"));
        // Walking one unit right from the gate puts the player at x 19.868 with z 0, while the
        // first row uses z -1.
        Assert.Equal(new Vector3(20 - 0.132f, MainScene.Row, 0), Player);
    }

    [Fact]
    public void BossLossAllowsARetryAndAWinEndsTheGame()
    {
        Intro();
        WalkTo(11);
        Do("move 1 0 1", "press Submit", "press Submit", "press Submit", "wait 1.5");
        Assert.Equal("god", Battle.Enemy.SpeciesIdentifier);
        Assert.Equal("BossTheme", GameManager.Instance.AudioSource.clip.name);
        Do("click PhraseButton1", "wait 2");
        Assert.Equal(BattleManager.BattleState.Lost, Battle.State);
        Do("wait 4");
        // After the boss loss the pope's collider is enabled again, so he can be talked to for a
        // retry.
        Assert.True(UnityEngine.Object.FindObjectOfType<PopeInteraction>().GetComponent<Collider2D>().enabled);

        var god = Resources.Load<Species>("god");
        // Each HP range of the boss species is narrowed to a single value: base 1 with no increase
        // or EV. After this, one phrase ends the next fight.
        god.BaseHPMin = god.BaseHPMax = 1;
        god.HpIncreaseMin = god.HpIncreaseMax = god.HpEvMin = god.HpEvMax = 0;
        // The step up of 0.74 undoes the respawn drop below the row, and the walk right then
        // reaches the pope.
        Do("move 0 1 0.74", "move 1 0 6.5", "press Submit");
        Assert.Equal(Line("PopeBefore"), Text("TextBox"));
        Do("press Submit", "press Submit", "wait 1.5", "click PhraseButton1", "wait 5");
        Assert.Equal(Line("PopeAfter"), Text("TextBox"));
        Do("press Submit", "press Submit", "wait 13");
        Assert.Equal("The End", Text("EndText"));

        Do("wait 9");
        // After the credits the game resets: the intro flag is cleared and the start menu comes
        // back with NumberTwo shown.
        Assert.False(GameVars.Instance.WatchedInitialCutscene);
        Assert.True(Shown("StartMenuUI"));
        Assert.True(Shown("NumberTwo"));
    }

    [Fact]
    public void PauseMenuOpensTheStartMenuAndQuits()
    {
        Intro();
        Do("press Escape");
        Assert.True(Shown("PauseScreen"));
        Do("click menuButton");
        Assert.False(Shown("PauseScreen"));
        Assert.True(Shown("StartMenuUI"));
        Assert.True(Host.QuitRequested);
    }
}
