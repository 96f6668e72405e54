// Stand-in for HudFPS: counts frames, keeps the frames per second of the last interval and shows it on screen when toggled on.
using UnityEngine;

public class HudFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	public float fps;

	bool show;
	float elapsed;
	int frames;

	void Update()
	{
		elapsed += Time.deltaTime;
		frames++;
		if (elapsed >= updateInterval && elapsed > 0f)
		{
			fps = frames / elapsed;
			elapsed = 0f;
			frames = 0;
		}
	}

	void OnGUI()
	{
		if (show)
			GUI.Label(new Rect(5f, 5f, 120f, 25f), fps.ToString("F1") + " FPS");
	}

	public void ToggleShowFPS() { show = !show; }

	public string GetStrShowFPS() { return show ? "Hide FPS" : "Show FPS"; }
}
