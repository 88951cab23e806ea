/*
 * Shakes this object's local position with smooth noise while a target car moves fast under boost,
 * and otherwise eases it back to a rest offset. SetTarget subscribes to the CarController boost
 * delegates, which set _boosting, and OnEnable and OnDisable re-add and remove those handlers.
 * Active gates all of Update, and ToggleScript flips it.
 */
using UnityEngine;
using	System;

public class SmoothRandomMovement : MonoBehaviour {	
	
	Vector3 position;
	GameObject targetObject;
	private bool _boosting=false;
	public bool activateShaking = false;
	CarController carController;
	float lerpfactor;
	
	public float speed = 2;
	
	public Vector3 range = new Vector3(-0.1f,-0.1f,0);
	
	Perlin noise  = new Perlin();
	float speedUpperLimit = 8;
	bool firstPress = true;
	public bool Active = true;
	
	void Start ()
	{
		position = new Vector3(0.02f,0.14f,0f);
	}
	
	void Update ()
	{
		if(Active == true)
		{
			//For Random Shaking 
			if(activateShaking == true)
			{
				// The noise is scaled by range and added to a base position that sinks 0.02 units
				// per second, held between 0.03 and 0.2.
				transform.localPosition = position + Vector3.Scale(SmoothRandom.GetVector3(speed), range);
				position = position - new Vector3(0,0.02f*Time.deltaTime,0);
				position.y = Mathf.Clamp(position.y,0.03f,0.2f);
			}

			if(targetObject != null)
			{
				// Under boost, a speed of 12 gives a noise speed of 2 and 14 gives 3; at 10 or
				// below, or without boost, shaking stops.
				if(targetObject.rigidbody.velocity.magnitude > 10 && _boosting == true)
				{
					if(targetObject.rigidbody.velocity.magnitude > 13)
					{
						speed = 3;
					}
					else
					{
						speed = 2;
					}
					activateShaking = true;
					lerpfactor = 0.0f;
				}
				else
				{
					activateShaking = false;
					if(lerpfactor < 1)
					{
						// lerpfactor is this frame's deltaTime rather than a running sum, so each
						// frame closes that fraction of the remaining gap, giving an easing curve.
						lerpfactor = Time.deltaTime;
					}
					gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition,new Vector3(0,0.16f,0),lerpfactor);
					position = Vector3.Lerp(position,new Vector3(0.02f,0.14f,0),lerpfactor);
				}
			}
			
			
			// Flips shaking by hand; with a target set, the speed check above reassigns it on the
			// next frame.
			if(Input.GetKeyDown(KeyCode.RightArrow))
			{
				if(!activateShaking)
				{
					activateShaking = true;
				}
				else
				{
					activateShaking = false;
				}
			}
		}
	}
	
	public void SetTarget (Transform target)
	{
		targetObject = target.gameObject;
		carController = targetObject.GetComponent<CarController>();
		if(targetObject != null)
		{
			carController._onBoostPressDelegate += boostPressed;
			carController._onBoostFinishDelegate += boostReleased;
			carController._onBoostReleaseDelegate += boostReleased;
		}
	}
	
	void OnEnable()
	{
		if(targetObject!= null)
		{
			carController._onBoostPressDelegate += boostPressed;
			carController._onBoostFinishDelegate += boostReleased;
			carController._onBoostReleaseDelegate += boostReleased;
		}
	}
	void OnDisable()
	{
		if(targetObject!= null)
		{
			carController._onBoostPressDelegate -= boostPressed;
			carController._onBoostFinishDelegate -= boostReleased;
			carController._onBoostReleaseDelegate -= boostReleased;
		}
	}
	
	public void ToggleScript()
	{
		if(Active)
		{
			Active = false;
		}
		else
		{
			Active = true;
		}
	}

	public void boostPressed()
	{
		Debug.Log("in Boost Pressed Function");
		_boosting = true;
	}
	
	public void boostReleased()
	{
		_boosting = false;
	}
}
