using UnityEngine;

/// <summary>
/// The script of the loading scene that SceneTransition opens: it loads the scene named in
/// Constants.NEXT_SCENE_TO_LOAD.
/// </summary>
public class LoadingScene : MonoBehaviour
{
	void Start ()
	{
		Application.LoadLevelAsync (Constants.NEXT_SCENE_TO_LOAD);
	}
}
