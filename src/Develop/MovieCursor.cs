/*
 * Draws a GUITexture cursor that follows the mouse and shows the second texture while the left
 * button is held. It fades in or out depending on Left Shift and the reverse flag, and saves a
 * timestamped screenshot when F is pressed.
 */
using UnityEngine;
using System;

public class MovieCursor : MonoBehaviour {

	public Texture2D[]	texture;
	public bool			reverse;
	public int 			superSize = 1;		// スーパーサイズ.

	private	float		vel;
	private	GUITexture	cmpTex;

	// Use this for initialization
	void Awake () {
		cmpTex = GetComponent<GUITexture>();
		cmpTex.texture = texture[0];
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.F))
		{
			string file = "Ss_" + DateTime.Now.ToString("yyMMdd-HHmmss") + ".png";
			// superSize multiplies the saved resolution, so a value of 2 captures at twice the
			// screen size.
			Application.CaptureScreenshot(file, superSize);
			print("Screen Shot -> " + file);
		}

		// With reverse false, the cursor fades out while Shift is up, and the early return leaves
		// its position and texture frozen.
		if(Input.GetKey(KeyCode.LeftShift) == reverse)
		{
			GetComponent<GUITexture>().enabled = true;
			cmpTex.color = new Color(cmpTex.color.r, cmpTex.color.g, cmpTex.color.b, Mathf.SmoothDamp(cmpTex.color.a, 0, ref vel, 0.05f));
			return;
		}
		else
		{
			GetComponent<GUITexture>().enabled = true;
			cmpTex.color = new Color(cmpTex.color.r, cmpTex.color.g, cmpTex.color.b, Mathf.SmoothDamp(cmpTex.color.a, 1, ref vel, 0.05f));
		}
		transform.position = Camera.main.ScreenToViewportPoint(Input.mousePosition);
		if(Input.GetMouseButton(0))
		{
			cmpTex.texture = texture[1];
		}
		else
		{
			cmpTex.texture = texture[0];
		}
	}
}
