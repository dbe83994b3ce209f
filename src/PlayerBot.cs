using UnityEngine;

/// <summary>
/// Steers an environment like a player would, through PlayerManager.FakeInput. Every short while
/// it looks at its chain: it leans towards the side to go to (Environment's balance-or-nearest-guest
/// direction), holding left or right about as long as that takes, and it catches a lean about to
/// throw the chain. Now and then its attention lapses and the chain drifts on its own, faster the
/// longer the chain: that is when it falls, so it can be outlasted.
/// </summary>
public class PlayerBot : MonoBehaviour
{
	protected const float MaxFactor = 0.35f;
	protected const float ChaseLean = 0.3f;
	protected const float LapseChance = 0.008f;
	protected const float ReflexLean = 0.65f;

	protected Environment environment;
	protected bool isEnabled;
	protected int input = 2;
	protected float holdUntil;
	protected float nextLook;
	protected float lapseUntil;
	protected float lastBend;
	protected float drift;

	public void Initialize(Environment env)
	{
		environment = env;
		isEnabled = false;
		input = 2;
		drift = 0f;
	}

	public void EnableBot()
	{
		isEnabled = true;
		lastBend = environment.GetCurrentBendFactor();
		RefreshDestination();
	}

	public void DisableBot()
	{
		isEnabled = false;
		input = 2;
	}

	/// <summary>
	/// A new look: the lean wanted (towards the side to go to) against where the lean is heading,
	/// and a hold (0 left, 1 right) about as long as it takes to get there; or, now and then, a
	/// lapse with no steering at all.
	/// </summary>
	public void RefreshDestination()
	{
		if (!isEnabled || environment == null)
			return;

		input = 2;
		if (Random.value < LapseChance)
		{
			lapseUntil = nextLook = Time.time + Random.Range(0.25f, 0.7f);
			return;
		}
		Direction side = environment.GetBetterBalancePersonDirection(MaxFactor);
		float target = side == Direction.LEFT ? -ChaseLean : side == Direction.RIGHT ? ChaseLean : 0f;
		float error = target - (environment.GetCurrentBendFactor() + drift * 0.3f);
		if (Mathf.Abs(error) > 0.08f)
		{
			input = error < 0f ? 0 : 1;
			holdUntil = Time.time + Mathf.Clamp(Mathf.Abs(error) / 2.5f, 0.02f, 0.25f);
			drift = 0f;
		}
		nextLook = Time.time + Random.Range(0.12f, 0.3f);
	}

	void Update()
	{
		if (!isEnabled || environment == null || !environment.isPlaying())
			return;

		// How fast the lean runs on its own, seen while not steering.
		float bend = environment.GetCurrentBendFactor();
		if (input == 2 && Time.deltaTime > 0f)
			drift = Mathf.Lerp(drift, (bend - lastBend) / Time.deltaTime, 0.2f);
		lastBend = bend;

		if (input != 2 && Time.time >= holdUntil)
			input = 2;
		if (Time.time >= nextLook)
			RefreshDestination();
		else if (Time.time >= lapseUntil && Mathf.Abs(bend) > ReflexLean)
		{
			// A lean about to throw the chain is caught at once, unless attention lapsed.
			input = bend > 0f ? 0 : 1;
			holdUntil = Time.time + 0.05f;
			drift = 0f;
		}
		environment.PlayerManager.FakeInput(input);
	}
}
