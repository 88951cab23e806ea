/*
 * Grows the object's scale along a curve, added to its starting scale, and destroys the object
 * once TimeToRun seconds have elapsed.
 */
using UnityEngine;

public class AnimationHandler : MonoBehaviour {

	[HideInInspector]
	public float TimeToRun;
	
	[SerializeField]
	AnimationCurve Animcurve;
	
	Vector3 initialScale;
	float ElapsedTime;
	float scaleAmount;

	public float ScaleFactor = 5f;

	void Start () {
		initialScale = gameObject.transform.localScale;
	}

	void Update () {

		if(ElapsedTime > TimeToRun)
		{
			Destroy(gameObject);
		}
		else
		{
			// Example: curve value 0.5, TimeToRun 2 and ScaleFactor 5 give 1.25, added to every
			// axis.
			float scaleAmount = (Animcurve.Evaluate(ElapsedTime) / TimeToRun) * ScaleFactor;
			gameObject.transform.localScale = new Vector3(initialScale.x + scaleAmount, initialScale.y + scaleAmount, initialScale.z + scaleAmount);
		}
		ElapsedTime += Time.deltaTime;
	}
}
