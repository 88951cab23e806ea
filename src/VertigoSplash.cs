/*
 * Shows the splash scene for three seconds, then loads the City_Vertigo_Ae scene.
 */
using UnityEngine;

public class VertigoSplash : MonoBehaviour 
{
	void Start () 
	{
		Invoke("LoadNextLevel",3.0f);
	}
		
	void Update ()
	{	    			
	}

	void LoadNextLevel()
	{
		Application.LoadLevel("City_Vertigo_Ae");
	}
}
