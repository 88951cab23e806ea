/*
 * Forwards trigger contacts with Wall- or Pillers-tagged colliders to the nearest CrashHandler on
 * this object or its ancestors, passing true only for Pillers.
 */
using UnityEngine;

public class CrashCaller : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Wall")
		{
			FindParent().CrashCar(false);
		}
		else if (other.tag == "Pillers")  {
			FindParent().CrashCar(true);
		}
	}

	// Update is called once per frame
	void Update()
	{
	}

	CrashHandler FindParent()
	{
		Transform parent = transform;

		while (parent != null)
		{
			CrashHandler component = parent.GetComponent<CrashHandler>();

			if (component == null)
			{
				parent = parent.parent;
			}
			else
			{
				return component;
			}
		}

		// Reached when neither this object nor any ancestor has a CrashHandler.
		return null;
	}
}
