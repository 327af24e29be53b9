/*
 * Checks the rules the played jobs rely on directly, without stepping through scenes. These are
 * the religion matchup table, follower levelling, damage and healing, and GameVars' team slots,
 * verse count and first living follower.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void MatchupTable()
    {
        Assert.Equal(-1, Religion.Christian.GetComparison(Religion.Scientologist));
        // The table is not symmetric: Christian loses to Scientologist, but Scientologist wins
        // against Christian and against itself.
        Assert.Equal(1, Religion.Scientologist.GetComparison(Religion.Christian));
        Assert.Equal(1, Religion.Scientologist.GetComparison(Religion.Scientologist));
        // None scores 0 both ways against every religion, None included.
        foreach (Religion religion in System.Enum.GetValues(typeof(Religion)))
        {
            Assert.Equal(0, Religion.None.GetComparison(religion));
            Assert.Equal(0, religion.GetComparison(Religion.None));
        }
    }

    [Fact]
    public void FollowerLevelsAndHealth()
    {
        var species = Resources.Load<Species>("Starter");
        var follower = FollowerData.Create(species, 3);
        Assert.Equal(3, follower.GetLevel());
        Assert.Equal(follower.Hp, follower.CurrentHp);

        // GiveXp returns whether a level was gained, so zero XP gives false.
        Assert.False(follower.GiveXp(0));
        int hp = follower.Hp;
        // 300 + 250 is level 6: three level ups.
        Assert.True(follower.GiveXp(250));
        Assert.Equal(6, follower.GetLevel());
        // Each level adds HpEv plus a roll that this bound treats as exclusive of HpIncreaseMax.
        // With HpEv 2 and an increase range of 1 to 4, three levels add between 9 and 15.
        Assert.InRange(follower.Hp - hp, 3 * (follower.HpEv + species.HpIncreaseMin), 3 * (follower.HpEv + species.HpIncreaseMax - 1));

        follower.Damage(1000);
        // Damage stops at 0 and Heal stops at Hp.
        Assert.Equal(0, follower.CurrentHp);
        follower.Heal(1000);
        Assert.Equal(follower.Hp, follower.CurrentHp);
    }

    [Fact]
    public void TeamSlotsAndVerses()
    {
        GameVars.Reset();
        var vars = GameVars.Instance;
        var species = Resources.Load<Species>("Starter");
        var followers = new FollowerData[6];
        // Reset leaves the starter in slot 0, so five adds fill slots 1 to 5 and a seventh add is
        // refused.
        for (int i = 1; i < 6; i++)
        {
            followers[i] = FollowerData.Create(species);
            Assert.True(vars.AddFollower(followers[i]));
        }
        Assert.False(vars.AddFollower(FollowerData.Create(species)));
        Assert.Equal(7, vars.totalFollowers);

        vars.RemoveFollower(followers[2]);
        var newcomer = FollowerData.Create(species);
        Assert.True(vars.AddFollower(newcomer));
        // Removing a follower frees its slot, and the next add fills it.
        Assert.Same(newcomer, vars.Followers[2]);

        for (int i = 0; i < 10; i++)
        {
            vars.addVerse();
        }
        // Ten verses are added but the count stops at 9.
        Assert.Equal(9, vars.versesFound);

        vars.RemoveFollower(followers[1]);
        vars.Followers[0].Damage(1000);
        // The null slot 1 and the fainted slot 0 are skipped, so the newcomer in slot 2 is the
        // first living follower.
        Assert.Same(newcomer, vars.getFirstFollowerAlive());
        foreach (var follower in vars.Followers)
        {
            // Slot 1 is empty now, so the loop skips it.
            follower?.Damage(1000);
        }
        Assert.Null(vars.getFirstFollowerAlive());
    }
}
