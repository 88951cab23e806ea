using UnityEngine;

public class AnimationHandler : MonoBehaviour {

	[HideInInspector]
	public float TimeToRun;
	
	[SerializeField]
	AnimationCurve Animcurve;
	
	Vector3 initialScale;
	float ElaspedTime;
	float scaleAmount;

	public float ScaleFactor = 5f;

	void Start () {
		initialScale = gameObject.transform.localScale;
	}

	void Update () {

		if(ElaspedTime > TimeToRun)
		{
			Destroy(gameObject);
		}
		else
		{
			// The curve is sampled in seconds. For example, a curve value of 1, TimeToRun 2 and
			// ScaleFactor 5 add 2.5 to every axis.
			float scaleAmount = (Animcurve.Evaluate(ElaspedTime) / TimeToRun) * ScaleFactor;
			gameObject.transform.localScale = new Vector3(initialScale.x + scaleAmount, initialScale.y + scaleAmount, initialScale.z + scaleAmount);
		}
		ElaspedTime += Time.deltaTime;
	}
}
