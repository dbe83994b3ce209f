/*
 * Moves an object in a straight line from a start point to a destination, in world or local space.
 * setGoTo sets up the move and handleMoving advances it; nothing in this class calls handleMoving.
 */
using UnityEngine;

public class SpawnedObject : MonoBehaviour 
{
	protected	Vector3		destPosition;
	protected	float		moveSpeed = 7;
	protected	bool		left;
	protected 	Vector3 	startPos;
	protected	Vector3		moveDel;
	protected 	bool		moving;
	protected	float		moveTime;
	protected	float		currentMoveSpeed;
	protected	bool		localMove;
	
	public void setMoveSpeed(float sp)
	{
		// Takes effect only at the next setGoTo, where currentMoveSpeed is computed.
		moveSpeed = sp;
	}
	
	public bool isLeft()
	{
		return left;
	}
	
	public void setGoTo(Vector3 start, Vector3 dPos, bool local = false)
	{
		localMove = local;
		if (!localMove) transform.position = start;
		else transform.localPosition = start;
		startPos = start;
		destPosition = dPos;
		moving = true; moveDel = left ? Vector3.right : Vector3.left;
		moveTime = 0;
		// определим скорость движения ориентируясь на время
		float dist = Vector3.Distance(start, dPos);
		// Example: distance 14 at moveSpeed 7 gives 2 s, so currentMoveSpeed is 0.5 and moveTime
		// reaches 1 after 2 s; equal points give time 0 and fall back to 1.
		float time = dist / moveSpeed;
		if (time != 0)
			currentMoveSpeed = 1.0f / time; 
		else 
			currentMoveSpeed = 1.0f;
	}
	
	public float getCurrentMoveSpeed()
	{
		return currentMoveSpeed;
	}
	
	protected void handleMoving()
	{
		// если нужно двигаться и не закончили
		if (moving && moveTime < 1)
		{
			// moveTime can pass 1, but Vector3.Lerp clamps t, so the object ends exactly at the
			// destination.
			moveTime += Time.deltaTime * currentMoveSpeed;
	
			// передвигаем куда нужно
			if (!localMove) transform.position = Vector3.Lerp(startPos, destPosition, moveTime);
			else transform.localPosition = Vector3.Lerp(startPos, destPosition, moveTime);

			if (moveTime >= 1.0f)
			{
				moving = false;
			}
		}
	}
}
