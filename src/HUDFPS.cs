/*
 * Shows and publishes an average frame rate. Each frame adds its instant rate, and every
 * updateInterval seconds the mean goes into the static Fps and, when a GUIText is on the same
 * object, into colored text.
 */
using UnityEngine;

public class HUDFPS : ServiceBaseMonoBehaviour
{
	public float updateInterval = 0.5f;

	private float accum;

	private int frames;

	private float timeleft;

    private GUIText mGuiText;

    public HUDFPS()
	{
	}

    public static float Fps
    {
        get;
        private set;
    }

	private void Start()
	{
		mGuiText = GetComponent<GUIText>();
		timeleft = updateInterval;
	}

	private void Update()
	{
		timeleft -= Time.deltaTime;
		// Adding Time.timeScale / deltaTime per frame and dividing by the frame count gives the
		// mean, e.g. 30 frames of 1/60 s at scale 1 sum to 1800, and 1800 / 30 = 60.
		accum += Time.timeScale / Time.deltaTime;
		frames++;
		if (timeleft <= 0.0)
		{
            float averageFps = accum / frames;
            Fps = averageFps;

            if (mGuiText != null)
            {
                string text = string.Format("{0:F2} FPS", averageFps);
                GetComponent<GUIText>().text = text;

                // Below 10 shows red, 10 up to below 30 yellow, 30 and above green.
                if (averageFps < 10)
                {
                    GetComponent<GUIText>().material.color = Color.red;
                }
                else if (averageFps < 30)
                {
                    GetComponent<GUIText>().material.color = Color.yellow;
                }
                else
                {
                    GetComponent<GUIText>().material.color = Color.green;
                }
            }
            timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}
}
