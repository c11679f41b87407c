/*
 * Class that is used in SinglePlayerMenu and ChallengeMenu scenes to create a simple, 
 * non-blurry custom cursor.
 */

using UnityEngine;

public class CustomCursor : MonoBehaviour {

	public Texture2D cursorTexture, cursorTexture2;
	/// <summary>
	/// Both textures share this hotspot, so the click point does not shift when the texture swaps.
	/// </summary>
	public Vector2 hotSpot = new Vector2(4, 0);
	//Check if mouse is clicked and changes it to another texture if so.
	void Update() 
	{
		// Down and up are checked independently; if both happen in one frame, the unclicked
		// texture is left showing.
		if (Input.GetMouseButtonDown (0)) {
			
			MouseClick();
		}
		
		if (Input.GetMouseButtonUp (0)) {
			
			MouseUnclick();
		}
	}//End Update()
	
	//sets click with mousetexture 2 image, hotspot is important to not have cursor blinking issues.
	void MouseClick ()
	{
		Cursor.SetCursor (cursorTexture2, hotSpot, CursorMode.Auto);
	}//End MouseClick()
	
	//Sets unclick image back to texture1
	void MouseUnclick ()
	{
		Cursor.SetCursor (cursorTexture, hotSpot, CursorMode.Auto);
	}//End MouseUnclick()
}//End CustomCursor Class
