/*
 * Loads the TracksInfo prefab in Awake, parents it under this singleton, and answers track lookups
 * either by TrackNumber as a direct array index or by scene name as the first matching entry.
 */
using UnityEngine;
using System;

public class TracksInfoProvider : SingletonBase<TracksInfoProvider>
{
		private TracksInfo _tracksInfo;

		private void Awake ()
		{
				GameObject prefab = Instantiate (Resources.Load ("Prefabs/TracksInfo")) as GameObject;

				prefab.transform.parent = this.transform;
				_tracksInfo = prefab.GetComponent<TracksInfo> ();
		}

		public Track getTrackInfo (TrackNumber trackNumber)
		{
				if (trackNumber == TrackNumber.None) {
						return null;
				}

				// The enum value is used as an array index, so _tracks must be ordered Track1
				// onward.
				return _tracksInfo._tracks [(int)trackNumber];
		}

		/// <summary>
		/// Returns null when no track names this scene, as Array.Find does.
		/// </summary>
		public Track getDefaultTrackForScene (string sceneName)
		{
				return Array.Find (_tracksInfo._tracks, p => p._sceneName == sceneName);
		}

		/// <summary>
		/// Turns off every assigned checkpoint, start-position and finish-line object across all
		/// tracks, skipping unassigned ones.
		/// </summary>
		public void DisableAllCheckPointsAndStartPositions ()
		{
				foreach (Track item in _tracksInfo._tracks) {
						if (item._checkpoints != null) {
								item._checkpoints.SetActive (false);
						}
						if (item._startPositions != null) {
								item._startPositions.SetActive (false);
						}
						if (item._finishLine != null) {
								item._finishLine.SetActive (false);
						}
				}
		}
}
