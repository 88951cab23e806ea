// Replacement of the wall-clip script of Unity's Standard Assets, with the game's own setter,
// written from the game's calls: a ray from the rig's "Pivot" back to its camera; what it hits
// (unless tagged dontClipTag) pulls the camera in front of it, never nearer than closestDistance.
using UnityEngine;

public class ProtectCameraFromWallClip : MonoBehaviour
{
    public float closestDistance = 0.5f;
    public string dontClipTag = "Player";
    private Transform _pivot;
    private Transform _camera;
    private float _originalDistance;

    public void SetClosestDistance(float distance)
    {
        closestDistance = distance;
    }

    void Start()
    {
        _pivot = transform.Find("Pivot");
        _camera = _pivot != null && _pivot.childCount > 0 ? _pivot.GetChild(0) : null;
        if (_camera != null)
        {
            _originalDistance = _camera.localPosition.magnitude;
        }
    }

    void LateUpdate()
    {
        if (_camera == null)
        {
            return;
        }
        float distance = _originalDistance;
        RaycastHit hit;
        if (Physics.Raycast(_pivot.position, -_pivot.forward, out hit, _originalDistance) && hit.collider.tag != dontClipTag)
        {
            distance = System.Math.Max(hit.distance, closestDistance);
        }
        _camera.localPosition = new Vector3(0f, 0f, -distance);
    }
}
