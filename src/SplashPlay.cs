/*
 * Keeps a single instance alive across scene loads; the first instance plays the video full screen
 * on Awake, and any later copy destroys itself at once.
 */
using UnityEngine;

public class SplashPlay : MonoBehaviour {

	public static SplashPlay instance = null;

	public string videoFile = "Logo Animation LQ";

	bool initialized = false;

	void Awake(){
		InitializeTracker ();
	}
	void playvideo(){
		// Appends .mp4 to videoFile; any input cancels playback and the video is scaled to fit.
		Handheld.PlayFullScreenMovie (videoFile + ".mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
	}

	void InitializeTracker ()
	{
		if (!initialized) {

			if (instance) {
				DestroyImmediate (gameObject);
				return;
			}
			
			DontDestroyOnLoad (gameObject);
			instance = this;

			playvideo ();
			initialized = true;
		}
	}
	
    public int RewaredVideoCase;

    public static SplashPlay getInstance()
	{
		return instance;
	}
}
