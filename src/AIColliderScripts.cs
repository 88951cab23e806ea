/*
 * Turns trigger contacts on an AI ship's tagged sensor colliders into steering. Side sensors push
 * the ship's rigidbody along its local X axis, and front sensors write steering, turn rate and
 * brake input into the AIController2 fields. Enter and Stay share the same code, so pushes repeat
 * every physics step while an obstacle overlaps, and Exit zeroes the inputs.
 */
using UnityEngine;

public class AIColliderScripts : MonoBehaviour {

	public GameObject AIShip;
	private AIController2 aiController;
	
	private Rigidbody aiRigidbody;

	public float sideForce = 5000f;

	public float frontAngularBreaks = -1.5f;
	void Start ()
	{
		aiController = AIShip.gameObject.GetComponent<AIController2>();
		aiRigidbody = AIShip.gameObject.rigidbody;
		// Halves the controller's rotation multiplier once at start.
		ApplyRotationRateMultiplier(0.5f);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnTriggerEnter(Collider collider)
	{
		string myTag = this.gameObject.tag;
		string colliderTag = collider.gameObject.tag;
		if(colliderTag == "Checkpoint")
			return;
		if(colliderTag == "Floor" || colliderTag == "Player" || collider.gameObject.layer == LayerMask.NameToLayer("Opponent")	)
			return;
		if(myTag == StringConstants.TAG_FOR_LEFT_COLLIDER)
		{
			// Left sensor pushes along local +X, right sensor along -X.
			ApplyRelativeForceOnShip(sideForce);
		}
		else if(myTag == StringConstants.TAG_FOR_RIGHT_COLLIDER)
		{
			ApplyRelativeForceOnShip(-sideForce);
		}
		if(myTag == StringConstants.TAG_FOR_FRONT_LEFT_COLLIDER)
		{
			// Lerp(1,0,0.2) is 0.8, giving horizontalInput 0.8, rotationRate 240 and verticalInput
			// frontAngularBreaks.
			float force = Mathf.Lerp(1f,0f,0.2f);
			ApplyHorizontalInput(force);
			ApplyRotationRate(force);
			ApplyVerticalInput(frontAngularBreaks);
		}
		else if(myTag == StringConstants.TAG_FOR_FRONT_RIGHT_COLLIDER)
		{
			// Gives -0.8; rotationRate is still 240 because ApplyRotationRate uses the absolute
			// value.
			float force = Mathf.Lerp(-1f,0f,0.2f);
			ApplyHorizontalInput(force);
			ApplyRotationRate(force);
			ApplyVerticalInput(frontAngularBreaks);
		}
	}

	void OnTriggerStay(Collider collider)
	{
		// Repeats the Enter logic each physics step during overlap.
		string myTag = this.gameObject.tag;
		string colliderTag = collider.gameObject.tag;
		if(colliderTag == "Checkpoint")
			return;
		if(colliderTag == "Floor" || colliderTag == "Player" || collider.gameObject.layer == LayerMask.NameToLayer("Opponent")	)
			return;
		if(myTag == StringConstants.TAG_FOR_LEFT_COLLIDER)
		{
			ApplyRelativeForceOnShip(sideForce);
		}
		else if(myTag == StringConstants.TAG_FOR_RIGHT_COLLIDER)
		{
			ApplyRelativeForceOnShip(-sideForce);
		}
		if(myTag == StringConstants.TAG_FOR_FRONT_LEFT_COLLIDER)
		{
			float force = Mathf.Lerp(1f,0f,0.2f);
			ApplyHorizontalInput(force);
			ApplyRotationRate(force);
			ApplyVerticalInput(frontAngularBreaks);
		}
		else if(myTag == StringConstants.TAG_FOR_FRONT_RIGHT_COLLIDER)
		{
			float force = Mathf.Lerp(-1f,0f,0.2f);
			ApplyHorizontalInput(force);
			ApplyRotationRate(force);
			ApplyVerticalInput(frontAngularBreaks);
		}
	}
	void OnTriggerExit(Collider collider)
	{
		string myTag = this.gameObject.tag;
		string colliderTag = collider.gameObject.tag;
		if(colliderTag == "Checkpoint")
			return;
		if(colliderTag == "Floor" || colliderTag == "Player" || collider.gameObject.layer == LayerMask.NameToLayer("Opponent")	)
			return;
		// Leaves both inputs at zero; rotationRate keeps the value a front sensor last set.
		ApplyHorizontalInput(aiController.horizontalInput*-1);
		ApplyHorizontalInput(0f);
		ApplyVerticalInput(0f);
		ApplyRelativeForceOnShip(0f);
	}

	void ApplyHorizontalInput(float input)
	{
		aiController.horizontalInput = input;
	}
	void ApplyVerticalInput(float input)
	{
		aiController.verticalInput = input;
	}
	void ApplyRotationRateMultiplier(float input)
	{
		aiController.rotationRateMult = input;
	}

	void ApplyRelativeForceOnShip(float force)
	{
		aiRigidbody.AddRelativeForce(new Vector3(force,0f,0f)); 
	
	}
	void ApplyRotationRate(float turnRate)
	{
		// Rate is 300 times the input's magnitude.
		aiController.rotationRate = 300f * Mathf.Abs(turnRate);
	}
}
