/*
 * Plays a barrel roll on this child object when the parent CarController sets shouldRotate. Update
 * consumes the flag, and Rotate starts a 2-second iTween rotation about the z axis whose direction
 * follows device tilt. isAlreadyRotating blocks new rolls until iTween calls OnRotationComplete; a
 * request made in the meantime stays set and runs afterwards.
 */
using UnityEngine;

public class BarrelRoll : MonoBehaviour {

    private CarController carController;
    private float rotation = 1f;
    private float horizontalInput;
    private bool isAlreadyRotating = false;

    // Use this for initialization
	void Start () {
        carController = transform.parent.gameObject.GetComponent<CarController>();
	}

    void GetUserInput()
    {
        horizontalInput = Input.acceleration.x * 1.5f;
        horizontalInput = Mathf.Clamp(horizontalInput, -1f, 1f);
    }

	// Update is called once per frame
	void Update () {

        GetUserInput();

        if (carController.shouldRotate && !isAlreadyRotating)
        {
            carController.shouldRotate = false;
            Rotate();
        }
	}

    void Rotate()
    {
        isAlreadyRotating = true;
        Vector3 rollDirection = Vector3.forward;
        // Tilting right rolls backward around z; level or left tilt rolls forward.
        if(horizontalInput > 0)
        {
            rollDirection = Vector3.back;
        }

        iTween.RotateBy(gameObject, iTween.Hash(
            "amount", rollDirection * rotation,
            "time", 2f,
            "oncomplete", "OnRotationComplete"));
    }

    void OnRotationComplete()
    {
        isAlreadyRotating = false;
    }

}
