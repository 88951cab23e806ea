/*
 * Frees unused assets and memory on start, then loads LoadingScene asynchronously.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
		Application.LoadLevelAsync ("LoadingScene");
	}
}
