using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The engine and GameVars are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared set-up: MainScene as the start builds it, played with the start's own commands.
/// </summary>
static class Play
{
    public static BattleManager Battle => GameManager.Instance.BattleManager;
    public static Vector3 Player => UnityEngine.Object.FindObjectOfType<PlayerMovement>().transform.position;

    public static void Load()
    {
        GameVars.Reset();
        MainScene.Register();
        Host.LoadScene("MainScene");
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            Assert.Null(Program.Execute(command));
        }
    }

    /// <summary>
    /// Loads the scene, starts the game and plays the intro to its end.
    /// </summary>
    public static void Intro()
    {
        Load();
        Do("wait 14", "click startButton", "wait 23", "press Submit", "press Submit", "wait 1.2",
            "press Submit", "press Submit", "press Submit", "wait 2.2", "press Submit", "press Submit", "wait 2.5");
    }

    public static bool Shown(string name) => Host.Objects.Any(o => o.name == name);

    /// <summary>
    /// The text of the shown object of that name, or a button's label.
    /// </summary>
    public static string Text(string name) =>
        Host.Objects.First(o => o.name == name).GetComponentInChildren<TextMeshProUGUI>().text;

    public static string Line(string exchange, int statement = 0) =>
        Resources.Load<DialogueExchange>("Dialogues/" + exchange).Statements[statement].text;

    /// <summary>
    /// Walks along the row to the spot that faces the character that many reaches from the first.
    /// </summary>
    public static void WalkTo(int reach)
    {
        float dx = -0.232f + reach * MainScene.Spacing - Player.x;
        Do(string.Format(CultureInfo.InvariantCulture, "move {0} 0 {1:0.00}", Math.Sign(dx), Math.Abs(dx)));
    }

    /// <summary>
    /// Walks left through the tall grass until a battle has started.
    /// </summary>
    public static void Encounter()
    {
        Do("move -1 0 4", "wait 1");
        Assert.Equal(BattleManager.BattleState.PlayerTurn, Battle.State);
    }

    /// <summary>
    /// Uses the first phrase until the battle is over and the overworld is back.
    /// </summary>
    public static void Argue()
    {
        for (int i = 0; i < 10 && GameManager.Instance.IsInBattle(); i++)
        {
            Do("click PhraseButton1", "wait 2");
        }
        Do("wait 2");
        Assert.False(GameManager.Instance.IsInBattle());
    }

    public static void ChangeWildSpecies(Action<Species> change)
    {
        var set = Resources.Load<EncounterSet>("EncounterSets/TallGrass");
        foreach (var encounter in set.CommonEncounters.Concat(set.UncommonEncounters).Concat(set.RareEncounters))
        {
            change(encounter.Species);
        }
    }
}
