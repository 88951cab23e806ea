/*
 * Shows each of ten tracks' saved rank by activating one level object per track when the scene
 * starts. Start reads the ranks stored under Track0Rank to Track9Rank and uses rank minus one as
 * the index into that track's _levels, so ranks are read as 1-based.
 */
using UnityEngine;
using System;

[Serializable]
public class Ranks
{
	public GameObject[] _levels;

}

[Serializable]
public class RanksUI : MonoBehaviour
{
	public Ranks[] _totalTracks;

	void Start ()
	{
		int rank0 = PlayerPrefsUtility.GetInt ("Track0Rank");
		int rank1 = PlayerPrefsUtility.GetInt ("Track1Rank");
		int rank2 = PlayerPrefsUtility.GetInt ("Track2Rank");
		int rank3 = PlayerPrefsUtility.GetInt ("Track3Rank");
		int rank4 = PlayerPrefsUtility.GetInt ("Track4Rank");
		int rank5 = PlayerPrefsUtility.GetInt ("Track5Rank");
		int rank6 = PlayerPrefsUtility.GetInt ("Track6Rank");
		int rank7 = PlayerPrefsUtility.GetInt ("Track7Rank");
		int rank8 = PlayerPrefsUtility.GetInt ("Track8Rank");
		int rank9 = PlayerPrefsUtility.GetInt ("Track9Rank");

		print ("asnclanclkasn" + rank0);
		// Rank 3 on track 0 activates _levels[2], and other level objects keep their scene state.
		_totalTracks [0]._levels [rank0 - 1].SetActive (true);
		_totalTracks [1]._levels [rank1 - 1].SetActive (true);
		_totalTracks [2]._levels [rank2 - 1].SetActive (true);
		_totalTracks [3]._levels [rank3 - 1].SetActive (true);
		_totalTracks [4]._levels [rank4 - 1].SetActive (true);
		_totalTracks [5]._levels [rank5 - 1].SetActive (true);
		_totalTracks [6]._levels [rank6 - 1].SetActive (true);
		_totalTracks [7]._levels [rank7 - 1].SetActive (true);
		_totalTracks [8]._levels [rank8 - 1].SetActive (true);
		_totalTracks [9]._levels [rank9 - 1].SetActive (true);
	}
}
