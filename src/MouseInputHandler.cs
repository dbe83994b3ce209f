/*
 * Maps left mouse clicks to directions by cursor position: a click left of halfW counts as left,
 * and a click at or right of it counts as right. The Pressed methods check the frame the button
 * goes down, while the Hold methods check every frame it stays down.
 */
using UnityEngine;

public class MouseInputHandler : InputHandler
{
	protected float halfW;
	protected float halfH;
	/// <summary>
	/// The split is computed once here: on a screen 1920 pixels wide, halfW is 960, so a click at x
	/// = 960 counts as right.
	/// </summary>
	private void Start()
	{
		halfW = Screen.width/2.0f;
		halfH = Screen.width/2.0f;
	}
	
	public override bool leftPressed()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (Input.mousePosition.x < halfW)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public override bool leftHold()
	{
		if (Input.GetMouseButton(0))
		{
			if (Input.mousePosition.x < halfW)
			{
				return true;
			}	
		}
		
		return false;
	}
	
	public override bool rightPressed()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (Input.mousePosition.x >= halfW)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public override bool upPressed()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (Input.mousePosition.x >= halfH)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public override bool downPressed()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (Input.mousePosition.x <= halfH)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public override bool rightHold()
	{
		if (Input.GetMouseButton(0))
		{
			if (Input.mousePosition.x >= halfW)
			{
				return true;
			}
		}
		
		return false;
	}
}
