/*
 * Component holding a TracksProgression array, null until assigned elsewhere.
 */
using UnityEngine;

[System.Serializable]
public class Progression : MonoBehaviour 
{	
	public TracksProgression[] _tracksProgression 	= null;

	void Start () {
	}
}
