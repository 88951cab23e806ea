/*
 * Serializable reward data, where each Reward pairs a coin amount with a RewardType and
 * RewardsInfo holds LevelReward entries.
 */
using UnityEngine;
using System;

public enum RewardType
{
		FirstPosition,
		SecondPosition,
		ThirdPosition,
		RoundComplete
}

[System.Serializable]
public class Reward
{
		public int _coins;
		public RewardType _type;
}

public class RewardsInfo : MonoBehaviour
{
		public LevelReward[] _levelRewards;
}
