using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FPSCalculator : MonoBehaviour {

	public static FPSCalculator Instance { get; private set; }
	public Text textUI;

	public int FramesPerSec { get; private set; }

	[SerializeField]
	private float frequency = 0.5f; // The update frequency of the fps

	private void Awake()
	{
		// Only the first instance survives and persists across scene loads; later copies destroy
		// themselves.
		if (Instance == null)
		{
			Instance = this;
			// This is just in case you want to put it on a DontDestroyOnLoad(gameObject) Prefab
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
			Debug.LogError("Found another instance of FPS Calculator");
		}
	}

	private void Start()
	{
		StartCoroutine(FPS());
	}

	/// <summary>
	/// Samples frames over real time rather than scaled time, so pausing with timeScale does not
	/// skew the rate.
	/// </summary>
	private IEnumerator FPS()
	{
		for (;;)
		{
			// Capture frame-per-second
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(frequency);
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;

			// Display it
			FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
			if (textUI)
			{
				textUI.text = this.FramesPerSec.ToString() + " fps";
			}
		}
	}
}
