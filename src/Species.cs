/*
 * Describes one kind of follower as a Unity asset created from the Species menu entry. It holds
 * the follower's religions and its ally and enemy visuals. It also holds min/max ranges for base
 * stats, level-up gains and EVs, XP rewards, phrase sets, and catch and enemy-strength tuning.
 */
using UnityEngine;

/// <summary>
/// None is the first member and thus the default, so an unset Religion field reads as None.
/// </summary>
public enum Religion
{
    None,
    FlakingosWitness,
    Christian,
    Scientologist,
    Satanist,
    Pastafari,
    Rastafari,
}

[CreateAssetMenu(menuName = "Species")]
public class Species : ScriptableObject
{
    public string FriendlyName;

    public Religion Religion;
    /// <summary>
    /// TeamUI's labels read only Religion, not this second slot.
    /// </summary>
    public Religion Religion2;

    public Sprite AllySprite;
    public Sprite EnemySprite;
    public RuntimeAnimatorController AllyAnimController;
    public RuntimeAnimatorController EnemyAnimController;

    [Header("Base Stats")]
    public int BaseHPMin;
    public int BaseHPMax;

    public int BaseAttackMin;
    public int BaseAttackMax;

    public int BaseDefenseMin;
    public int BaseDefenseMax;

    [Header("Random Level Up Increase (Max = EXCLUSIVE)")]
    public int HpIncreaseMin;
    public int HpIncreaseMax;

    public int AttackIncreaseMin;
    public int AttackIncreaseMax;

    public int DefenseIncreaseMin;
    public int DefenseIncreaseMax;

    [Header("EV's")]
    public int HpEvMin;
    public int HpEvMax;

    public int AttackEvMin;
    public int AttackEvMax;

    public int DefenseEvMin;
    public int DefenseEvMax;

    [Header("XP")]
    public int DefeatXP;
    public int CatchXP;

    public Phrase[] Counters;

    [Header("Moves (as ally)")]
    public Phrase[] Phrases;

    [Header("Catching")]
    public float CatchRate = 0.8f;

    [Header("Moves (as enemy)")]
    public float EnemyMoveStrengthMultiplicator = 1f;

}
