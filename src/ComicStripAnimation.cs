using System.Collections;
using UnityEngine;

/// <summary>
/// The comic strip before some races: its pages show one after another, and at the end the race
/// chosen (Constants.NEXT_SCENE_TO_LOAD) opens through SceneTransition. Skip opens it at once
/// (GarageSceneController.SkipComic).
/// </summary>
public class ComicStripAnimation : MonoBehaviour
{
	public GameObject[] _pages;
	public float _pageDuration = 3f;

	public void InitializeComicStrip ()
	{
		StopAllCoroutines ();
		StartCoroutine (PlayComicStrip ());
	}

	IEnumerator PlayComicStrip ()
	{
		for (int i = 0; i < _pages.Length; i++)
		{
			for (int j = 0; j < _pages.Length; j++)
			{
				_pages[j].SetActive (j == i);
			}
			yield return new WaitForSeconds (_pageDuration);
		}
		Application.LoadLevel ("SceneTransition");
	}
}
