// Stand-in for MasterAudio (the audio device is not reached): each sound is printed with where it plays.
using UnityEngine;

public static class MasterAudio {
	public static void PlaySound3DAtTransform(string sType, Transform sourceTrans) {
		Debug.Log("MasterAudio: " + sType + " at " + sourceTrans.position);
	}
}
