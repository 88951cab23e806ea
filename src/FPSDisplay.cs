using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private string fpsString = string.Empty;

	void Start()
	{
		timeleft = updateInterval;  
		Application.targetFrameRate = 60;
	}

	void Update ()
	{
		timeleft -= Time.deltaTime;
		// Time.timeScale/Time.deltaTime gives per-frame FPS scaled by game speed, so a paused game
		// (timeScale 0) adds 0 and a half-speed game reports half.
		accum += Time.deltaTime > 0 ? Time.timeScale/Time.deltaTime : 0;
		++frames;

		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
            // display two fractional digits (f2 format)
            float fps = accum/frames;
			fpsString = System.String.Format("{0:F2} FPS",fps);
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}

	private void OnGUI()
	{
		int width = Screen.width;
		int height = Screen.height;
		GUIStyle guiStyle = new GUIStyle();
		// Label height and font size are 4% of screen height, e.g. 27 pixels at 1080 less the
		// integer remainder, anchored to the bottom edge.
		int block = height*4/100;
		Rect rect = new Rect(0, height - block , width, block);
		guiStyle.alignment = TextAnchor.UpperLeft;
		guiStyle.fontSize = height*4/100;
		guiStyle.normal.textColor = new Color (0.5f, 0.0f, 0.0f, 1.0f);
		GUI.Label(rect, fpsString, guiStyle);
	}
}
