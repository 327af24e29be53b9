/*
 * Serializable stats and progress of one follower, tied to its Species asset by name. Create rolls
 * base stats and growth from the species, sets experience to match the requested level and replays
 * level-ups to reach it. Level comes from Xp alone, so GiveXp applies one LevelUp per level
 * crossed. Phrases and counters are stored as asset names and loaded from Resources on request.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class FollowerData {
    public string Nickname;

    public string SpeciesIdentifier;
    public int Xp;

    // Ingame Stats
    public int CurrentHp;
    public int Hp;
    public int Attack;
    public int Defense;

    // IV
    public int HpEv;
    public int AttackEv;
    public int DefenseEv;

    public string[] PhraseIdentifiers;
    public string[] CounterIdentifiers;

    /// <summary>
    /// Returns true if the Follower leveled up
    /// </summary>
    public bool GiveXp(int xp)
    {
        int level = GetLevel();
        this.Xp += xp;
        int newLevel = GetLevel();

        // Xp 100 is level 1; adding 150 gives 250, level 3, so LevelUp runs twice and true is
        // returned.
        for (int i = 0; i < newLevel - level; i++)
        {
            LevelUp();
        }

        if (newLevel > level)
        {
            return true;
        }
        return false;
    }

    public static FollowerData Create(Species species, int level = 1) {
        // Int Random.Range excludes its maximum, so each stat rolls from the species minimum to
        // one below its maximum.
        var followerData = new FollowerData
        {
            Nickname = species.FriendlyName,
            SpeciesIdentifier = species.name,
            Hp = UnityEngine.Random.Range(species.BaseHPMin, species.BaseHPMax),
            Attack = UnityEngine.Random.Range(species.BaseAttackMin, species.BaseAttackMax),
            Defense = UnityEngine.Random.Range(species.BaseDefenseMin, species.BaseDefenseMax),
            HpEv = UnityEngine.Random.Range(species.HpEvMin, species.HpEvMax),
            AttackEv = UnityEngine.Random.Range(species.AttackEvMin, species.AttackEvMax),
            DefenseEv = UnityEngine.Random.Range(species.DefenseEvMin, species.DefenseEvMax),
            
        };

        int lvlUpCount = level - 1;

        // Xp of level times 100 makes GetLevel return exactly level, and level - 1 level-ups raise
        // the stats to it.
        followerData.Xp = level * 100;

        for (int i = 0; i < lvlUpCount; i++)
        {
            followerData.LevelUp();
        }

        // CurrentHp is still 0 during those level-ups, so LevelUp keeps it at 0; it is filled to
        // full here.
        followerData.CurrentHp = followerData.Hp;

        followerData.PhraseIdentifiers = new string[species.Phrases.Length];
        for (var x = 0; x < followerData.PhraseIdentifiers.Length; x++)
        {
            followerData.PhraseIdentifiers[x] = species.Phrases[x].name;
        }
        
        followerData.CounterIdentifiers = new string[species.Counters.Length];
        for (var x = 0; x < followerData.CounterIdentifiers.Length; x++)
        {
            followerData.CounterIdentifiers[x] = species.Counters[x].name;
        }

        return followerData;
    }

    public int GetLevel()
    {
        // Ceiling of Xp over 100: 100 is level 1, 101 to 200 level 2.
        return Mathf.CeilToInt(Xp / 100f);
    }

    public void LevelUp() {
        var speciesValues = GetSpecies();

        // Tim feels that his HP gets lowered when he is E V O L V I N G 
        var hpPercentage = (float)CurrentHp / Hp;

        // Current HP keeps its share of max HP, rounded: 30 of 60 with max rising to 70 becomes
        // 35.
        Hp += HpEv + UnityEngine.Random.Range(speciesValues.HpIncreaseMin, speciesValues.HpIncreaseMax);
        CurrentHp = (int)Math.Round(Hp * hpPercentage);
        Attack += AttackEv + UnityEngine.Random.Range( speciesValues.AttackIncreaseMin, speciesValues.AttackIncreaseMax);
        Defense += DefenseEv + UnityEngine.Random.Range( speciesValues.DefenseIncreaseMin, speciesValues.DefenseIncreaseMax);
    }

    public Species GetSpecies() {
        // Loads by asset name from the Resources root on each call.
        return Resources.Load<Species>(SpeciesIdentifier);
    }

    public Phrase[] GetPhrases() {
        var p = new Phrase[PhraseIdentifiers.Length];
        for (int i = 0; i < PhraseIdentifiers.Length; i++)
        {
            // A name with no asset under Resources/Phrases leaves that slot null.
            p[i] = Resources.Load<Phrase>("Phrases/" + PhraseIdentifiers[i]);
        }
        return p;
    }

    public Phrase[] GetCounters() {
        var p = new Phrase[CounterIdentifiers.Length];
        for (int i = 0; i < CounterIdentifiers.Length; i++)
        {
            p[i] = Resources.Load<Phrase>("Phrases/" + CounterIdentifiers[i]);
        }
        return p;
    }

    public void Damage(int amount)
    {
        CurrentHp -= amount;
        if (CurrentHp <0 ) CurrentHp=0;
    }

    public void Heal(int amount)
    {
        CurrentHp += amount;
        if (CurrentHp > Hp) CurrentHp = Hp;
    }
}
