/*
 * Tracks each ship's lap and in-order checkpoint progress from checkpoint-crossing events, turns
 * it into the user's race position, and ends the race in classic or elimination mode. Per-ship
 * arrays put the user at index 0 and opponents at 1 onward, and they exist only once Start has
 * run, along with the ordered checkpoint list. Each counted crossing re-ranks the user by laps,
 * then by checkpoint among ships on the same lap, then by distance to the next checkpoint among
 * ships still tied. Going backwards raises a wrong-way alert for the user and respawns an opponent
 * at its last in-order checkpoint. In elimination mode GetListWithUpdatedShipPositions ranks the
 * remaining ships by a combined score, and EliminateShip ends the race when the user or every
 * opponent is out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameplayProgressManager : MonoBehaviour
{

    public delegate void ClassicModeRaceFinishDelegate(int userPosition);

    /// <summary>
    /// Raised when the user completes the final classic-mode lap, carrying the user's 1-based
    /// position as ranked at that crossing.
    /// </summary>
    public static event ClassicModeRaceFinishDelegate ClassicModeRaceFinishListener;

    public delegate void EliminationModeRaceFinishDelegate(RaceStatus raceStatus);

    /// <summary>
    /// Raised with lost when the user is eliminated, and with won once every opponent has been.
    /// </summary>
    public static event EliminationModeRaceFinishDelegate EliminationModeRaceFinishListener;

    public GameUIController uiController;

    /// <summary>
    /// Replaced in SetSelectedTrackAndModeInfo by the selected track's checkpoint container, whose
    /// child transforms, in hierarchy order, are the checkpoints.
    /// </summary>
    public GameObject trackCheckPoint;

    public RaceSceneInitializer raceSceneInitializer;


    /// <summary>
    /// Index 0 is the user's ship and 1 to TOTAL_OPPONENTS are the opponents; every per-ship array
    /// below uses the same indexing.
    /// </summary>
    private GameObject[] ships;

    /// <summary>
    /// Checkpoint number n sits at index n - 1.
    /// </summary>
    private Transform[] checkPoints;

    /// <summary>
    /// Highest checkpoint number reached in order on the current lap, 0 before the first; it only
    /// ever advances by one.
    /// </summary>
    private int[] currentCheckpoint;

    private int[] lapCount;

    /// <summary>
    /// Number of the last checkpoint crossed in any order, compared with the next crossing to
    /// detect going backwards.
    /// </summary>
    private int[] lastHitCheckpoint;

    /// <summary>
    /// Elimination scores, rebuilt on each GetListWithUpdatedShipPositions call.
    /// </summary>
    private float[] checkpointCountForElimination;

    /// <summary>
    /// Indexes of eliminated ships as boxed ints, one entry per EliminateShip call.
    /// </summary>
    private ArrayList eliminatedShipsList;

    private int[] shipPositions;

    /// <summary>
    /// 1-based rank from the latest re-rank, passed to ClassicModeRaceFinishListener when the user
    /// finishes.
    /// </summary>
    private int userCurrentPosition;

    private int totalLaps;

    private bool isUserWrongWay;

    private RaceModes raceMode;

    /// <summary>
    /// Set on the user's finish or on an elimination result; after that EliminateShip does nothing.
    /// </summary>
    private bool isRaceFinished;


    void OnEnable()
    {

        // Unsubscribed in OnDisable, so a disabled manager stops receiving crossings and respawn
        // requests; opponent and user respawn requests share RespawnShip.
        GameplayCheckpoint.CrossedCheckPointListener += OnCrossedCheckPoint;
        AICarController.ShipRespawnListener += RespawnShip;
        GameUIController.UserShipRespawnListener += RespawnShip;
    }

    void OnDisable()
    {
        GameplayCheckpoint.CrossedCheckPointListener -= OnCrossedCheckPoint;
        AICarController.ShipRespawnListener -= RespawnShip;
        GameUIController.UserShipRespawnListener -= RespawnShip;
    }

    // Use this for initialization
    void Start()
    {
        // Opponent i comes from _opponents[i - 1].
        ships = new GameObject[Constants.TOTAL_OPPONENTS + 1];
        ships[0] = raceSceneInitializer._userCar;
        for (int i = 1; i <= Constants.TOTAL_OPPONENTS; i++)
        {
            ships[i] = raceSceneInitializer._opponents[i - 1];
        }

        userCurrentPosition = 1;
        // Sized for the user plus the opponents.
        currentCheckpoint = new int[Constants.TOTAL_OPPONENTS + 1];
        lastHitCheckpoint = new int[Constants.TOTAL_OPPONENTS + 1];
        checkpointCountForElimination = new float[Constants.TOTAL_OPPONENTS + 1];
        // Every ship starts on lap 1; the literal has five entries, so it lines up with the other
        // per-ship arrays only when TOTAL_OPPONENTS is 4.
        lapCount = new int[] { 1, 1, 1, 1, 1 };
        eliminatedShipsList = new ArrayList();

        // Reads the chosen track and mode from Constants and builds the checkpoint list that every
        // crossing relies on.
        SetSelectedTrackAndModeInfo();
    }

    void SetSelectedTrackAndModeInfo()
    {
        // The classic lap total is set whatever the mode; only classic mode finishes on laps.
        totalLaps = Constants.CLASSIC_MODE_TOTAL_LAPS;

        raceMode = Constants.SELECTED_RACE_MODE;

        TrackNumber selectedTrack = Constants.SELECTED_TRACK;
        // Every track's checkpoints are switched off first so only the selected track's set is
        // active.
        SingletonBase<TracksInfoProvider>.Instance.DisableAllCheckPointsAndStartPositions();
        trackCheckPoint = SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(selectedTrack)._checkpoints;
        trackCheckPoint.SetActive(true);

        Transform[] checkPointsTemp = trackCheckPoint.GetComponentsInChildren<Transform>();
        List<Transform> listCheckPoints = new List<Transform>(checkPointsTemp);
        // GetComponentsInChildren returns the container's own Transform first, so it is dropped to
        // leave only the checkpoints, ordered as in the hierarchy.
        listCheckPoints.RemoveAt(0);
        checkPoints = listCheckPoints.ToArray();
    }

    /// <summary>
    /// Crossings that skip ahead or repeat are not counted as progress but still update
    /// lastHitCheckpoint. For example, crossing 5 while on 3 leaves progress at 3, and then
    /// crossing 4 counts as progress yet raises the wrong-way check, since 4 is below 5.
    /// </summary>
    void OnCrossedCheckPoint(int _checkpointNum, ShipIndexes _shipIndex, GameObject _ship)
    {
        int shipIndex = (int)_shipIndex;
        // After the last checkpoint, crossing checkpoint 1 closes a lap. Counting restarts at 1
        // and the wrong-way reference at 0, so the lap wrap is not treated as going backwards.
        if (currentCheckpoint[shipIndex] == checkPoints.Length && _checkpointNum == 1)
        {
            lapCount[shipIndex]++;
            currentCheckpoint[shipIndex] = 1;
            lastHitCheckpoint[shipIndex] = 0;
            GetUserUpdatedPositionByLap();
            if (_ship.tag == StringConstants.TAG_FOR_USER_CAR_COLLIDER)
            {
                uiController.UpdateUserLaps(lapCount[shipIndex]);
                if (lapCount[shipIndex] == totalLaps && raceMode == RaceModes.ClassicMode)
                {
                    // Invoke finds SetupFinishLine by its name string, so the two must stay in
                    // step.
                    Invoke("SetupFinishLine", 5);
                }
            }

            // An opponent finishing only logs; returning here also skips the direction check,
            // leaving lastHitCheckpoint at 0.
            if (raceMode == RaceModes.ClassicMode && lapCount[shipIndex] > totalLaps)
            {
                Debug.Log(_ship.name + "  finished race!");
                if (_ship.tag == StringConstants.TAG_FOR_USER_CAR_COLLIDER)
                {
                    if (ClassicModeRaceFinishListener != null)
                    {
                        ClassicModeRaceFinishListener(userCurrentPosition);
                    }
                    // The ship keeps moving for 3 seconds before StopUserShip freezes it.
                    StartCoroutine(StopUserShip(_ship));
                    isRaceFinished = true;
                }
                return;
            }
        }
        else if (_checkpointNum == currentCheckpoint[shipIndex] + 1)
        {
            currentCheckpoint[shipIndex]++;
            GetUserUpdatedPositionByLap();
        }


        // Wrong way means a lower number than the last crossing; crossing the same number again
        // clears the alert.
        if (_ship.tag == StringConstants.TAG_FOR_USER_CAR_COLLIDER)
        {
            if (_checkpointNum < lastHitCheckpoint[shipIndex])
            {
                isUserWrongWay = true;
            }
            else
            {
                isUserWrongWay = false;

            }
            uiController.ShowWrongWayAlert(isUserWrongWay);
        }
        else
        {
            if (_checkpointNum < lastHitCheckpoint[shipIndex])
            {
                // An opponent going backwards is sent straight to its last in-order checkpoint.
                RespawnShip(_shipIndex);
            }
        }
        lastHitCheckpoint[shipIndex] = _checkpointNum;
    }

    /// <summary>
    /// Counts ships on more laps, then passes the ships on the user's lap to the checkpoint stage.
    /// Example: user on lap 2, checkpoint 5, 60 units from the next; A on lap 3; B on lap 2,
    /// checkpoint 6; C on lap 2, checkpoint 5, 40 units away; D on lap 1. A moves the user to 2, B
    /// to 3, C to 4, and D is not counted, so the user is 4th.
    /// </summary>
    void GetUserUpdatedPositionByLap()
    {
        Dictionary<string, int> shipPosDict = new Dictionary<string, int>();
        // Elimination mode leaves eliminated opponents out; any other mode ranks all ships.
        switch (raceMode)
        {
            case RaceModes.ClassicMode:
                FillClassicModeLapDictionary(shipPosDict);
                break;
            case RaceModes.EliminationMode:
                FillEliminationModeLapDictionary(shipPosDict);
                break;
            default:
                FillClassicModeLapDictionary(shipPosDict);
                break;
        }


        List<KeyValuePair<string, int>> listAfterSort = GetSortedListFromDictionary(shipPosDict);
        int userLap = 0;
        int userCurrentPos = 1;
        List<KeyValuePair<string, int>> posList = null;

        // The sorted list holds every ship on more laps before the user, so each entry passed adds
        // one place.
        foreach (var keyVal in listAfterSort)
        {
            if (keyVal.Key == "userShip")
            {
                // Removing inside the foreach works only because the loop breaks before the
                // enumerator moves again; userCurrentPos - 1 is the user's list index here.
                listAfterSort.RemoveAt(userCurrentPos - 1);
                userLap = keyVal.Value;
                // Ships on the user's lap, the user excluded.
                posList = listAfterSort.FindAll(s => s.Value.Equals(userLap));
                userCurrentPos = GetPlayerUpdatedPositionByCheckpoint(posList, userCurrentPos);
                break;
            }
            else
            {
                userCurrentPos++;
            }
        }
        userCurrentPosition = userCurrentPos;
        uiController.UpdateUserPosition(userCurrentPos);
    }

    /// <summary>
    /// Builds a checkpoint table for the user and the lap-tied ships, then ranks within it.
    /// Opponent indexes come from keys by stripping the prefix and parsing the rest, so keys must
    /// be the prefix followed by the ship index.
    /// </summary>
    int GetPlayerUpdatedPositionByCheckpoint(List<KeyValuePair<string, int>> _posList, int _userPos)
    {
        Dictionary<string, int> dict = new Dictionary<string, int>();
        dict.Add("userShip", currentCheckpoint[0]);
        foreach (var keyVal in _posList)
        {
            int index = int.Parse(keyVal.Key.Replace(StringConstants.PREFIX_FOR_OPPONENTS_NAME, string.Empty));
            dict.Add(keyVal.Key, currentCheckpoint[index]);
        }
        List<KeyValuePair<string, int>> listAfterSort = GetSortedListFromDictionary(dict);
        return GetUserUpdatedPosition(listAfterSort, _userPos);
    }

    /// <summary>
    /// Each entry before the user in the descending list is a lap-tied ship with more checkpoints
    /// and adds one to _userPos; userCurrentPos only tracks the user's list index for the removal.
    /// </summary>
    int GetUserUpdatedPosition(List<KeyValuePair<string, int>> _posList, int _userPos)
    {
        int userCurrentPos = 1;
        int userCheckpoints = 0;
        List<KeyValuePair<string, int>> posList = null;

        foreach (var keyVal in _posList)
        {
            if (keyVal.Key == "userShip")
            {
                _posList.RemoveAt(userCurrentPos - 1);
                userCheckpoints = keyVal.Value;
                posList = _posList.FindAll(s => s.Value.Equals(userCheckpoints));
                _userPos = GetUserUpdatedPositionByDistance(posList, _userPos);
                break;
            }
            else
            {
                userCurrentPos++;
                _userPos++;
            }
        }

        return _userPos;
    }

    /// <summary>
    /// Among ships on the same checkpoint, one farther from the next checkpoint is behind, so each
    /// tied ship closer than the user costs one place; equal distances leave the user ahead.
    /// </summary>
    int GetUserUpdatedPositionByDistance(List<KeyValuePair<string, int>> _posList, int _userPos)
    {
        float userShipDistance = GetShipDistanceToNextCheckpoint(ShipIndexes.UserShip);
        float[] shipDistance = new float[_posList.Count];

        int tempIndex = 0;
        foreach (var keyVal in _posList)
        {
            int index = int.Parse(keyVal.Key.Replace(StringConstants.PREFIX_FOR_OPPONENTS_NAME, string.Empty));
            shipDistance[tempIndex] = GetShipDistanceToNextCheckpoint((ShipIndexes)index);
            tempIndex++;
        }
        foreach (float distance in shipDistance)
        {
            if (userShipDistance > distance)
            {
                _userPos++;
            }
        }

        return _userPos;
    }

    /// <summary>
    /// Any IndexOutOfRangeException gives 0, which ranks the ship as closest to its next
    /// checkpoint.
    /// </summary>
    float GetShipDistanceToNextCheckpoint(ShipIndexes shipIndex)
    {
        try
        {
            Vector3 currentPos = ships[(int)shipIndex].transform.position;
            // Checkpoint numbers start at 1, so the next one sits at the index of the current
            // number; after the last checkpoint the next is checkpoint 1.
            Vector3 checkpointPos = checkPoints[currentCheckpoint[(int)shipIndex] % checkPoints.Length].position;
            return Vector3.Distance(currentPos, checkpointPos);
        }
        catch (IndexOutOfRangeException)
        {
        }
        return 0f;
    }

    /// <summary>
    /// Returns the pairs highest value first, with the user moved to the front of the group sharing
    /// its value, so the rank loops count only ships strictly ahead. The dictionary must contain
    /// userShip, or the empty group makes the indexing below throw. Example: sorted as A 3, B 2, C
    /// 2, user 2, the group B, C, user has its first entry swapped with the user, giving A, user,
    /// C, B.
    /// </summary>
    List<KeyValuePair<string, int>> GetSortedListFromDictionary(Dictionary<string, int> dict)
    {
        List<KeyValuePair<string, int>> list = new List<KeyValuePair<string, int>>(dict);
        list.Sort(
            delegate(KeyValuePair<string, int> a, KeyValuePair<string, int> b)
            {
                return a.Value.CompareTo(b.Value);
            }
        );
        // Sort is ascending and not stable, so reversing gives descending order with ties in no
        // fixed order.
        list.Reverse();

        List<KeyValuePair<string, int>> subListWithSamePosition = new List<KeyValuePair<string, int>>();
        int userCurrentPos = 1;
        int userLap = 0;
        foreach (var keyVal in list)
        {
            if (keyVal.Key == "userShip")
            {
                userLap = keyVal.Value;
                // Equal values are next to each other after sorting, so the group is one run of
                // the list.
                subListWithSamePosition = list.FindAll(s => s.Value.Equals(userLap));
                break;
            }
            else
            {
                userCurrentPos++;
            }
        }
        // Where the group starts in the full list, and where the reordered group is written back.
        int userSubListStartIndex = list.FindIndex(s => s.Equals(subListWithSamePosition[0]));
        int userIndexSubList = subListWithSamePosition.FindIndex(s => s.Key.Equals("userShip"));
        KeyValuePair<string, int> start = subListWithSamePosition.Find(s => s.Equals(subListWithSamePosition[0]));
        KeyValuePair<string, int> user = subListWithSamePosition.Find(s => s.Equals(subListWithSamePosition[userIndexSubList]));
        // Swaps the group's first entry with the user; when the user is already first both are the
        // same pair and nothing changes.
        subListWithSamePosition.RemoveAt(0);
        subListWithSamePosition.Insert(0, user);
        subListWithSamePosition.RemoveAt(userIndexSubList);
        subListWithSamePosition.Insert(userIndexSubList, start);

        for (int i = 0; i < subListWithSamePosition.Count; i++)
        {
            list[userSubListStartIndex] = subListWithSamePosition[i];
            userSubListStartIndex++;
        }
        return list;
    }

    /// <summary>
    /// Same ordering as the int overload, for elimination scores; a tie needs exactly equal floats,
    /// so the user's group is usually just the user.
    /// </summary>
    List<KeyValuePair<string, float>> GetSortedListFromDictionary(Dictionary<string, float> dict)
    {
        List<KeyValuePair<string, float>> list = new List<KeyValuePair<string, float>>(dict);
        list.Sort(
            delegate(KeyValuePair<string, float> a, KeyValuePair<string, float> b)
            {
                return a.Value.CompareTo(b.Value);
            }
        );
        list.Reverse();

        List<KeyValuePair<string, float>> subListWithSamePosition = new List<KeyValuePair<string, float>>();
        int userCurrentPos = 1;
        float userLap = 0f;
        foreach (var keyVal in list)
        {
            if (keyVal.Key == "userShip")
            {
                userLap = keyVal.Value;
                subListWithSamePosition = list.FindAll(s => s.Value.Equals(userLap));
                break;
            }
            else
            {
                userCurrentPos++;
            }
        }
        int userSubListStartIndex = list.FindIndex(s => s.Equals(subListWithSamePosition[0]));
        int userIndexSubList = subListWithSamePosition.FindIndex(s => s.Key.Equals("userShip"));
        KeyValuePair<string, float> start = subListWithSamePosition.Find(s => s.Equals(subListWithSamePosition[0]));
        KeyValuePair<string, float> user = subListWithSamePosition.Find(s => s.Equals(subListWithSamePosition[userIndexSubList]));
        subListWithSamePosition.RemoveAt(0);
        subListWithSamePosition.Insert(0, user);
        subListWithSamePosition.RemoveAt(userIndexSubList);
        subListWithSamePosition.Insert(userIndexSubList, start);

        for (int i = 0; i < subListWithSamePosition.Count; i++)
        {
            list[userSubListStartIndex] = subListWithSamePosition[i];
            userSubListStartIndex++;
        }
        return list;
    }

    /// <summary>
    /// The user is only logged, while an opponent is hidden at once and blinks back in; both are
    /// then moved.
    /// </summary>
    void RespawnShip(ShipIndexes shipIndex)
    {
        if (shipIndex == ShipIndexes.UserShip)
        {
            Debug.Log("UserShip Respawned");
        }
        else
        {
            MeshRenderer shipsMesh = ships[(int)shipIndex].transform.FindChild("ShipModel").GetComponentInChildren<MeshRenderer>();
            shipsMesh.enabled = false;
            StartCoroutine(BlinkShipOnRespawnEffect(shipIndex));
        }
        // Puts the ship on the checkpoint it last reached in order (the first one before it has
        // reached any), facing the same way as that checkpoint.
        int reached = Math.Max(currentCheckpoint[(int)shipIndex], 1) - 1;
        ships[(int)shipIndex].transform.position = checkPoints[reached].transform.position;
        ships[(int)shipIndex].transform.localEulerAngles = checkPoints[reached].transform.localEulerAngles;
    }

    /// <summary>
    /// Keeps the mesh hidden for 1 second, then toggles it five times at 0.3-second steps, shown,
    /// hidden, shown, hidden, shown, and finally forces it visible, about 2.5 seconds in all.
    /// </summary>
    public IEnumerator BlinkShipOnRespawnEffect(ShipIndexes shipIndex)
    {
        yield return new WaitForSeconds(1);
        // Finds the renderer again under the ShipModel child, as RespawnShip does.
        MeshRenderer shipsMesh = ships[(int)shipIndex].transform.FindChild("ShipModel").GetComponentInChildren<MeshRenderer>();
        int count = 0;
        while (count < 5f)
        {
            if (shipsMesh.enabled)
            {
                shipsMesh.enabled = false;
            }
            else
            {
                shipsMesh.enabled = true;
            }
            yield return new WaitForSeconds(0.3f);
            count++;
        }
        shipsMesh.enabled = true;
    }

    /// <summary>
    /// Scores every ship, then returns the ships still racing, highest score first with the user
    /// ahead of any exact tie, and logs both the dictionary and the ranked list.
    /// </summary>
    public List<KeyValuePair<string, float>> GetListWithUpdatedShipPositions()
    {
        for (int i = 0; i < checkpointCountForElimination.Length; i++)
        {
            // Starts from the in-order checkpoint number; eliminated ships are still scored but
            // left out of the dictionary below.
            checkpointCountForElimination[i] = currentCheckpoint[i];
        }
        for (int i = 0; i < checkpointCountForElimination.Length; i++)
        {
            // Score is laps * 100 + checkpoint reached in order - distance / 1000. For example,
            // lap 2, checkpoint 7, 350 units to the next checkpoint gives 207 - 0.35 = 206.65. This
            // holds only while a track has fewer than 100 checkpoints and distances stay under 1000.
            checkpointCountForElimination[i] += lapCount[i] * 100;
            checkpointCountForElimination[i] -= (GetShipDistanceToNextCheckpoint((ShipIndexes)i) / 1000f);
        }
        Dictionary<string, float> shipPosDict = new Dictionary<string, float>();
        FillEliminationModeCheckpointDictionary(shipPosDict);
        List<KeyValuePair<string, float>> listAfterSort = GetSortedListFromDictionary(shipPosDict);

        DebugDictionaryKeyValuePairs(shipPosDict);
        DebugListKeyValuePairs(listAfterSort);
        return listAfterSort;
    }

    /// <summary>
    /// Keys are userShip and the opponent prefix followed by the ship index, the form the
    /// checkpoint stage parses back.
    /// </summary>
    void FillClassicModeLapDictionary(Dictionary<string, int> dict)
    {
        dict.Add("userShip", lapCount[0]);
        for (int i = 1; i <= Constants.TOTAL_OPPONENTS; i++)
        {
            dict.Add(StringConstants.PREFIX_FOR_OPPONENTS_NAME + i, lapCount[i]);
        }
    }

    void FillEliminationModeLapDictionary(Dictionary<string, int> dict)
    {
        dict.Add("userShip", lapCount[0]);
        // The list is created in Start; while it is null every opponent is included.
        if (eliminatedShipsList != null)
        {
            for (int i = 1; i <= Constants.TOTAL_OPPONENTS; i++)
            {
                // Contains compares the boxed ints by value, so an opponent's index matches its
                // entry.
                if (!eliminatedShipsList.Contains(i))
                {
                    dict.Add(StringConstants.PREFIX_FOR_OPPONENTS_NAME + i, lapCount[i]);
                }
            }
        }
        else
        {
            for (int i = 1; i <= Constants.TOTAL_OPPONENTS; i++)
            {
                dict.Add(StringConstants.PREFIX_FOR_OPPONENTS_NAME + i, lapCount[i]);
            }
        }
    }

    /// <summary>
    /// Same filtering as the lap dictionary, but with elimination scores, so the ranking covers
    /// only ships still racing.
    /// </summary>
    void FillEliminationModeCheckpointDictionary(Dictionary<string, float> dict)
    {
        dict.Add("userShip", checkpointCountForElimination[0]);
        if (eliminatedShipsList != null)
        {
            for (int i = 1; i <= Constants.TOTAL_OPPONENTS; i++)
            {
                if (!eliminatedShipsList.Contains(i))
                {
                    dict.Add(StringConstants.PREFIX_FOR_OPPONENTS_NAME + i, checkpointCountForElimination[i]);
                }
            }
        }
        else
        {
            for (int i = 1; i <= Constants.TOTAL_OPPONENTS; i++)
            {
                dict.Add(StringConstants.PREFIX_FOR_OPPONENTS_NAME + i, checkpointCountForElimination[i]);
            }
        }
    }

    /// <summary>
    /// IndexOf returns the first equal pair; keys are unique, so it gives each pair's own position.
    /// </summary>
    void DebugListKeyValuePairs(List<KeyValuePair<string, int>> list)
    {
        foreach (KeyValuePair<string, int> keyVal in list)
        {
            Debug.Log("At index : " + list.IndexOf(keyVal) + " Key : " + keyVal.Key + " Value : " + keyVal.Value);
        }
    }


    void DebugDictionaryKeyValuePairs(Dictionary<string, int> dict)
    {
        foreach (KeyValuePair<string, int> keyVal in dict)
        {
            Debug.Log("Key : " + keyVal.Key + " Value : " + keyVal.Value);
        }
    }

    void DebugListKeyValuePairs(List<KeyValuePair<string, float>> list)
    {
        foreach (KeyValuePair<string, float> keyVal in list)
        {
            Debug.Log("At index : " + list.IndexOf(keyVal) + " Key : " + keyVal.Key + " Value : " + keyVal.Value);
        }
    }


    void DebugDictionaryKeyValuePairs(Dictionary<string, float> dict)
    {
        foreach (KeyValuePair<string, float> keyVal in dict)
        {
            Debug.Log("Key : " + keyVal.Key + " Value : " + keyVal.Value);
        }
    }


    /// <summary>
    /// Does nothing once the race has ended. Index 0, the user, loses the race at once; an opponent
    /// is hidden, and when the entries in eliminatedShipsList reach the opponent count the user
    /// wins. Each call adds an entry, so the count is of calls, not of distinct opponents.
    /// </summary>
    public void EliminateShip(ShipIndexes shipIndex)
    {
        if (isRaceFinished)
        {
            return;
        }
        int index = (int)shipIndex;

        eliminatedShipsList.Add(index);
        if (index == 0)
        {
            if (EliminationModeRaceFinishListener != null)
            {
                EliminationModeRaceFinishListener(RaceStatus.lost);
            }
            uiController.ShowElimination(index);
            isRaceFinished = true;
            // Also sets the static flag in Constants, which is visible beyond this instance.
            Constants.IS_RACE_FINISHED = true;
            // Starts at 1 so only opponents are deactivated; the user's ship stays active and is
            // frozen 3 seconds later.
            for (int i = 1; i < ships.Length; i++)
            {
                ships[i].SetActive(false);
            }
            StartCoroutine(StopUserShip(ships[index]));
            return;
        }
        else
        {
            uiController.ShowElimination(index);
            ships[index].SetActive(false);
        }

        // A user elimination returns above and ends the race, so at this point the list holds only
        // opponent entries.
        if (eliminatedShipsList.Count == ships.Length - 1)
        {
            if (EliminationModeRaceFinishListener != null)
            {
                EliminationModeRaceFinishListener(RaceStatus.won);
            }

            isRaceFinished = true;
            Constants.IS_RACE_FINISHED = true;
            for (int i = 1; i < ships.Length; i++)
            {
                ships[i].SetActive(false);
            }
            StartCoroutine(StopUserShip(ships[0]));
        }
    }

    /// <summary>
    /// Shows the selected track's finish line; runs 5 seconds after the user starts the final
    /// classic lap.
    /// </summary>
    void SetupFinishLine()
    {
        int currentTrackNumberForLeaderboard = ResourceUtility.GetSelectedTrackNumberForLeaderboards();
        SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(Constants.SELECTED_TRACK)._finishLine.SetActive(true);
    }

    /// <summary>
    /// After 3 seconds makes the rigidbody kinematic so physics stops moving the ship, then
    /// disables its control, thruster and crash components; the ship needs all three, or
    /// GetComponent returns null.
    /// </summary>
    IEnumerator StopUserShip(GameObject ship)
    {
        yield return new WaitForSeconds(3f);
        ship.rigidbody.isKinematic = true;

        ship.GetComponent<CarController>().enabled = false;
        ship.GetComponent<ThrusterScriptAI>().enabled = false;
        ship.GetComponent<CrashHandler>().enabled = false;

    }

    /// <summary>
    /// The same freeze for an opponent after 5 seconds, disabling its AI controller and thruster.
    /// </summary>
    IEnumerator StopAIShip(GameObject ship)
    {
        yield return new WaitForSeconds(5f);
        ship.rigidbody.isKinematic = true;
        ship.GetComponent<AICarController>().enabled = false;
        ship.GetComponent<ThrusterScriptAI>().enabled = false;
    }
}
