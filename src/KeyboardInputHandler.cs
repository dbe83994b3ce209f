/*
 * Maps the arrow keys to InputHandler queries: the Pressed methods use GetKeyDown, true only in
 * the frame the key goes down, while the Hold methods use GetKey, true for every frame it stays
 * held.
 */
using UnityEngine;

public class KeyboardInputHandler : InputHandler
{
	public override bool leftPressed()
	{
		return Input.GetKeyDown(KeyCode.LeftArrow);	
	}
	
	public override bool leftHold()
	{
		return Input.GetKey(KeyCode.LeftArrow);	
	}
	
	public override bool rightPressed()
	{
		return Input.GetKeyDown(KeyCode.RightArrow);
	}
	
	public override bool rightHold()
	{
		return Input.GetKey(KeyCode.RightArrow);	
	}
	
	public override bool upPressed()
	{
		return Input.GetKeyDown(KeyCode.UpArrow);
	}
	
	public override bool downPressed()
	{
		return Input.GetKeyDown(KeyCode.DownArrow);
	}
}
