using UnityEngine;

/// <summary>
/// Reports each ship crossing this checkpoint to all listeners through one static event.
/// </summary>
public class GameplayCheckpoint : MonoBehaviour
{
    /// <summary>
    /// Delegate defining signature for the event Crossed_Check_Point, raised when a ship crosses a checkpoint
    /// </summary>
    public delegate void CrossedCheckPointDelegate(int _checkpointNum, ShipIndexes _shipIndex, GameObject _ship);

    /// <summary>
    /// Event to be triggered when a ship crosses a checkpoint
    /// </summary>
    public static event CrossedCheckPointDelegate CrossedCheckPointListener;

    /// <summary>
    /// Triggeredss when the collider associated with this game object is triggered
    /// </summary>
    /// <param name="collisionObj">Collider which triggered this</param>
	void OnTriggerEnter(Collider collisionObj)
    {
		string checkpointName = gameObject.name;
        // The checkpoint's object name must be the prefix followed by an integer, or every trigger
        // throws.
        int checkpointNum = int.Parse(checkpointName.Replace(StringConstants.PREFIX_FOR_GAMEPLAY_CHECKPOINTS_NAME,
                                                             string.Empty));
        string colliderTag = collisionObj.tag;

        if (colliderTag == StringConstants.TAG_FOR_USER_CAR_COLLIDER)
        {
			// User-tagged colliders whose name lacks "Car" are ignored.
			if(collisionObj.name.Contains("Car")  && CrossedCheckPointListener != null)
			{
            	CrossedCheckPointListener(checkpointNum, ShipIndexes.UserShip, collisionObj.gameObject);
			}

        }
        else if (colliderTag == StringConstants.TAG_FOR_OPPONENT_CAR_COLLIDER)
        {
            if (collisionObj.name.Contains(StringConstants.PREFIX_FOR_OPPONENTS_NAME))
            {
                // Unity appends "(Clone)" to instantiated objects. Removing it lets a name such as
                // the prefix plus "3(Clone)" parse as 3.
                string opponentName = collisionObj.name.Replace("(Clone)", string.Empty);
                opponentName = opponentName.Replace(StringConstants.PREFIX_FOR_OPPONENTS_NAME,string.Empty);
                // The parsed number is cast straight to ShipIndexes, so opponent numbering must
                // match the enum values.
                ShipIndexes opponentShipIndex = (ShipIndexes)(int.Parse(opponentName));
                if (CrossedCheckPointListener != null)
                {
                    CrossedCheckPointListener(checkpointNum, opponentShipIndex, collisionObj.gameObject);
                }
            }
            else
                return;
        }
    }
}
