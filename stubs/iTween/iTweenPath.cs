// Replacement of iTween's path component: a named list of nodes that a scene places.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    private static readonly List<iTweenPath> _paths = new List<iTweenPath>();

    public string pathName = string.Empty;
    public List<Vector3> nodes = new List<Vector3>();

    void OnEnable()
    {
        _paths.Add(this);
    }

    void OnDisable()
    {
        _paths.Remove(this);
    }

    /// <summary>
    /// The nodes of the enabled path of that name, or null when there is none.
    /// </summary>
    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path = _paths.Find(p => p != null && p.pathName == requestedName);
        return path != null ? path.nodes.ToArray() : null;
    }
}
