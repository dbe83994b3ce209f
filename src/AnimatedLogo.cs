/*
 * Once every letterTimeout seconds, colors the logo sprites one at a time, then blinks them all
 * between white and their colors, then holds and resets everything to white and restarts.
 */
using UnityEngine;

public class AnimatedLogo : MonoBehaviour 
{
	public PackedSprite[] sprites;
	public Color[] colors;
	protected int currentAll;
	protected float letterTimeout = 0.2f;
	protected LogoState state;
	protected float prevTime;
	protected int allLight = 6;
	protected bool lighted = true;
	
	public void handleLogo()
	{
		if (Time.time - prevTime >= letterTimeout)
		{
			prevTime = Time.time;
			if ((int)state < 5)
			{
				if ((int)state > 0)
				{
					// The previous letter goes back to white, so only one letter is colored at a
					// time.
					sprites[(int)state - 1].SetColor(Color.white);
				}
				sprites[(int)state].SetColor(colors[(int)state]);
				state++;
			}
			else if (state == LogoState.ALL)
			{
				if (currentAll > 0)
				{
					currentAll--;
					for (int i = 0; i < sprites.Length; i++)
					{
						// With allLight 6 the tick colors go white, color, white, color, white,
						// color.
						sprites[i].SetColor(lighted ? Color.white : colors[i]);
					}
					lighted = !lighted;
				}
				else
				{
					state = LogoState.ALL_WHITE;
				}
			}
			else
			{
				// After blinking, currentAll is 0, so one tick drops it to -1 and the next tick
				// resets.
				if (currentAll < 0)
				{
					currentAll = allLight;
					state = LogoState.M;
					lighted = true;
					for (int i = 0; i < sprites.Length; i++)
					{
						sprites[i].SetColor(Color.white);
					}
				}
				else
				{
					currentAll--;
				}
			}
		}
	}
	
	void Start () 
	{
		currentAll = allLight;
	}
	
	void Update () 
	{
		handleLogo();
	}
	
}
