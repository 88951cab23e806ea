/*
 * Moves this object along iTween paths looked up by name, advancing a fraction of the path each
 * frame. Near the end of the path the fraction resets to zero, and the TrailFix coroutine sets
 * every trail's time negative for one frame before restoring the saved value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MoveShipScript : MonoBehaviour
{
    public string[] pathNames;
    private List<Vector3[]> MovementPaths = new List<Vector3[]>();
    private float PathMovedPercentage;
    private int CurrentSelectedPathIndex;
    private Vector3[] CurrentPath;
    public GameObject[] Trails;
    private float TrailTime;

    void Start()
    {
        foreach (string PathName in pathNames)
        {
            MovementPaths.Add(iTweenPath.GetPath(PathName));
            iTween.PutOnPath(gameObject, MovementPaths[0], 0);
            // Only the first trail's time is saved, and TrailFix restores it to every trail.
            TrailTime = Trails[0].GetComponent<TrailRenderer>().time;
        }

    }

    void Update()
    {
        if (PathMovedPercentage < 0.95)
        {
            Debug.Log(CurrentSelectedPathIndex);
            iTween.PutOnPath(gameObject, MovementPaths[CurrentSelectedPathIndex], PathMovedPercentage);
            // At 0.032 per second, going from 0 to 0.95 takes about 29.7 seconds.
            PathMovedPercentage += 0.032f * Time.deltaTime;
        }
        else
        {
            PathMovedPercentage = 0;
            StartCoroutine("TrailFix");
        }
    }
    IEnumerator TrailFix()
    {
        foreach (GameObject Trail in Trails)
        {
            Trail.GetComponent<TrailRenderer>().time = -1;
        }
        // Waits one frame, so the jump back to the path start happens while the trail time is
        // negative.
        yield return null;
        foreach (GameObject Trail in Trails)
        {
            Trail.GetComponent<TrailRenderer>().time = TrailTime;
        }
    }
}
