using System;
using System.Xml.Serialization;

/// <summary>
/// Serializable so Unity can store these fields when this type is used as a component field.
/// </summary>
[Serializable]
public class TracksProgression
{
	public float[] _aiCarAcceleration;
	public int _rankToUnlockNext;
	public string _leaderboardId;
}

public class ProgressionHelper : UnityEngine.MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
