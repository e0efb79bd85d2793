/*
 * Pressing K starts a coroutine that grabs the whole screen, saves it as a PNG in a Screenshots
 * folder next to the data path, and numbers the files within a session, e.g.
 * Android_1080x1920-0.png.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ScreenShot : MonoBehaviour {
	
	
	
	private int count = 0;
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown("k")) {
			StartCoroutine(ScreenshotEncode());
		}
	}
	
	IEnumerator ScreenshotEncode()
	{
		// Reading pixels needs the frame to be fully rendered first.
		yield return new WaitForEndOfFrame();
		
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		yield return 0;
		
		byte[] bytes = texture.EncodeToPNG();
		
		string filename = "Android_" + 
			Screen.width + "x" +
				Screen.height; 
		string path = Application.dataPath + "/../Screenshots/" + filename + "-" + count + ".png";
		File.WriteAllBytes( path, bytes );
		count++;
		DestroyObject (texture);
		
		Debug.Log( path );
	}
}
