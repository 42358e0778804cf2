/*
 * Sizes the orthographic camera so one world unit spans one screen pixel, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MapCamera : MonoBehaviour {

	private float mSize; 
	public bool canDraw = true;
	void Update () {
		mSize = Screen.height / 2f; 
		// Assigns only when the size differs, avoiding a redundant write every frame.
		if( camera.orthographicSize != mSize) camera.orthographicSize = mSize;
	}
}
