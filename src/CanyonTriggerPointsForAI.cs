/*
 * Changes how opponent AI cars scan for obstacles and accelerate as they pass through canyon
 * trigger volumes. The trigger's own tag decides what happens. At an entry point the car gets an
 * extra raycast threshold of 10, wider raycast angles and a cap on high acceleration. At an exit
 * point the threshold drops to 5 and the angles go back to default. Colliders tagged as the user
 * car cause no change.
 */
using UnityEngine;

public class CanyonTriggerPointsForAI : MonoBehaviour
{
    void OnTriggerEnter(Collider collisionObj)
    {
        if(collisionObj.tag==StringConstants.TAG_FOR_USER_CAR_COLLIDER)
        {
            if (collisionObj.name.Contains("Car"))
            {
                return;
            }
        }
        else
        {
            if (collisionObj.tag == StringConstants.TAG_FOR_OPPONENT_CAR_COLLIDER)
            {
                if (collisionObj.name.Contains(StringConstants.PREFIX_FOR_OPPONENTS_NAME))
                {
                    AICarController aiCarController = collisionObj.GetComponent<AICarController>();
                    // `tag` here is this trigger's own tag, not the collider's, so one script
                    // serves both the entry and the exit volumes.
                    if (tag == "CanyonEnterPoint")
                    {
                        aiCarController.extraThresholdInRaycasting = 10f;
                        aiCarController.IncreaseRaycastObjectsAngle();
                        // Only cars whose normal acceleration is above 800 are capped: 1000 is set
                        // down to 800, while 800 or less is left alone.
                        if (aiCarController.normalAccelaration > 800)
                        {
                            CapAccelerationForHighSpeedCars(aiCarController);
                        }
                    }
                    else if (tag == "CanyonExitPoint")
                    {
                        aiCarController.extraThresholdInRaycasting = 5f;
                        aiCarController.DefaultRaycastObjectsAngle();
                    }
                }
            }
        }
    }

    private void CapAccelerationForHighSpeedCars(AICarController _aiCarController)
    {
        _aiCarController.accelaration = 800;
        // Control of the acceleration goes back to the controller through
        // InvokeSetDefaultAcceleration; this script never writes it again.
        _aiCarController.InvokeSetDefaultAcceleration();
    }

    private void DefaultThresholdForHighSpeedCars(AICarController _aiCarController)
    {
        _aiCarController.raycastDistanceFront = 40;
        _aiCarController.raycastDistanceFrontLeft = 40;
        _aiCarController.raycastDistanceFrontRight = 40;
    }
}
