/*
 * Serializable data pairing a reward kind with an amount, plus a type grouping several.
 */
using System;
using UnityEngine;

[Serializable]
public class Reward
{
    public enum Rewards
    {
        orbs,
        revive,
        powerups
    }

    public Rewards RewardType;

    public int amount;
}
[Serializable]
public class RewardsSequence
{
    public Reward[] rewards;
}
