/*
 * TrackNumber values Track1 to Track8 are 0 to 7 and double as indices into TracksInfo._tracks,
 * with None set apart at 10.
 */
using UnityEngine;
using System;

public enum TrackNumber
{
		Track1,
		Track2,
		Track3,
		Track4,
		Track5,
		Track6,
		Track7,
		Track8,
		None=10

}

[System.Serializable]
public class Track
{
		public string _sceneName = "City_Vertigo_Af";
		public TrackNumber _trackNumber;
		public GameObject _startPositions;
		public GameObject _checkpoints;
		public GameObject _finishLine;
		public string[] _gameObjectsToTurnOff;
}

public class TracksInfo : MonoBehaviour
{
		public Track[] _tracks;

		private TracksInfo ()
		{
		}
}
