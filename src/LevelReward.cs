/*
 * Pairs a track with its rewards, serializable for inspector editing.
 */
using UnityEngine;

[System.Serializable]
public class LevelReward
{
	public TrackNumber _track;
	public Reward[]		_rewards;
};
