/*
 * Loads the RewardsInfo prefab in Awake and looks up coin rewards by track and reward type,
 * returning null when either lookup finds no entry.
 */
using UnityEngine;
using System;

public class RewardsInfoProvider : SingletonBase<RewardsInfoProvider>
{
	
		private RewardsInfo _rewardsInfo;

		void Awake ()
		{
				GameObject prefab = Instantiate (Resources.Load ("Prefabs/RewardsInfo")) as GameObject;

				prefab.transform.parent = this.transform;
				_rewardsInfo = prefab.GetComponent<RewardsInfo> ();
		}

		public Reward[] getRewardsForLevel (TrackNumber trackNumber)
		{
				LevelReward levelReward = Array.Find (_rewardsInfo._levelRewards, p => p._track == trackNumber);
				if (levelReward == null) {
						return null;
				}

				return levelReward._rewards;
		}

		public Reward getReward (TrackNumber trackNumber, RewardType rewardType)
		{
				Reward[] rewards = getRewardsForLevel (trackNumber);
				if (rewards == null) {
						return null;
				}

				return Array.Find (rewards, p => p._type == rewardType);
		}

		/// <summary>
		/// Indexes the arrays directly: trackNumber and position are array positions and are not
		/// matched against _track or _type, so out-of-range values throw.
		/// </summary>
		public int getCoins (int trackNumber, int position)
		{
				return _rewardsInfo._levelRewards [trackNumber]._rewards [position]._coins;
		}
}
