using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This script handles spawning of eliminations.
/// It start counting when whe game starts.
/// </summary>
public class EliminationModeScript : MonoBehaviour
{
    /// <summary>
    /// The progress manager.
    /// </summary>
    public GameplayProgressManager progressManager;

    private float timer;
    private bool isTimerRunning;
    private int eliminationCount = 1;
    private ShipIndexes shipIndex;
    private List<KeyValuePair<string, float>> finalEliminationList;

    #region 	MonoBehaviour implementation section

    private void OnEnable()
    {
        // Static event: the matching unsubscribe in OnDisable keeps a disabled or destroyed
        // instance from still receiving game start calls.
        GameUIController._onGameStartEvent += StartEliminationTimer;

    }
    private void OnDisable()
    {
        GameUIController._onGameStartEvent -= StartEliminationTimer;
    }

    // Use this for initialization
    private void Start ()
    {
        timer = 30f;
    }
	
    // Update is called once per frame
    private void Update ()
    {
        // False until the game starts and while RestartTimer runs, so only one elimination starts
        // per countdown.
        if(isTimerRunning)
        {
            timer -= Time.deltaTime;
            if(timer <= 0)
            {
                StartCoroutine("RestartTimer");
            }
        }
	}
    private IEnumerator RestartTimer()
    {
        // Cleared before anything else so the next Update cannot start a second coroutine during
        // the 2 s wait.
        isTimerRunning = false;

        // The countdown resumes only after the 2 s wait, so eliminations after the first come
        // about 32 s apart.
        timer = 30f;

        // The last ship is the one to be eliminated now
        finalEliminationList = progressManager.GetListWithUpdatedShipPositions();
        // Relies on the list being ordered by race position; an empty list throws here.
        var eliminatedShip = finalEliminationList[finalEliminationList.Count-1];
        Debug.Log("Eliminated ship : "+eliminatedShip.Key);
        if (eliminatedShip.Key.Contains(StringConstants.PREFIX_FOR_OPPONENTS_NAME))
        {
            string shipName = eliminatedShip.Key.Replace(StringConstants.PREFIX_FOR_OPPONENTS_NAME,
                                                         string.Empty);
            shipIndex = (ShipIndexes)(int.Parse(shipName));
            progressManager.EliminateShip(shipIndex);

        }
        else if (eliminatedShip.Key.Contains("user"))
        {
            shipIndex = ShipIndexes.UserShip;
            progressManager.EliminateShip(shipIndex);
            // Stopping this coroutine skips the code after the yield, so isTimerRunning stays false
            // and eliminations end.
            StopCoroutine("RestartTimer");
        }

        yield return new WaitForSeconds(2f);
        isTimerRunning = true;

    }

    // method to start eliminationtimer when gamestarts
    private void StartEliminationTimer()
    {
        isTimerRunning = true;
    }
    #endregion
}
