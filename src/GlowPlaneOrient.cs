/*
 * Billboards this object toward the camera every frame, keeps its up aligned with the camera's up,
 * and sets its first child's material to black with alpha scaled from squared camera distance.
 * Falls back to the main camera.
 */
using UnityEngine;

public class GlowPlaneOrient : MonoBehaviour {

	public Camera m_Camera;

	// Use this for initialization
	void Start () {
	    if( !m_Camera)
        {
            m_Camera = Camera.main;
        }
	}
	
	// Update is called once per frame
	void Update () {
	    transform.rotation = Quaternion.LookRotation(-m_Camera.transform.forward, m_Camera.transform.up);

        Vector3 toCamera = m_Camera.transform.position - transform.position;
        float sqrDistance = toCamera.sqrMagnitude;

        GameObject child = transform.GetChild(0).gameObject;

        child.renderer.material.color = new Color(0, 0, 0, sqrDistance * 0.000f);
	}
}
