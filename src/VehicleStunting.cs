using UnityEngine;
using System.Text;

/// <summary>
/// Reads the stunts from the local car's motion. In the air it counts airtime (seconds), flips
/// (whole turns about the car's side axis) and spins (half turns about its up axis); on the ground
/// drift (metres while skidding) and reverse (metres). Tricks make up a combo, which ends once the
/// car is back on the ground doing nothing for comboEndTime. Combos started within sequenceTime
/// of the last one chain into a sequence, each raising trickMultiplier; when a sequence ends (time
/// out, crash, respawn, EndSequence) its score times the multiplier is banked.
/// </summary>
public class VehicleStunting : Photon.MonoBehaviour
{
	// Tricks that are done the moment they happen.
	public static TrickType[] instantTricks = { TrickType.Cleanlanding };

	public float comboEndTime = 0.5f;
	public float sequenceTime = 3;
	public int maxMultiplier = 5;
	// Least amounts that count: seconds, half turns, whole turns, metres.
	public float minAirtime = 0.5f;
	public float minSpin = 0.75f;
	public float minFlip = 0.75f;
	public float minDrift = 10;
	public float minReverse = 10;

	[System.NonSerialized]
	public Sequence currentSequence = new Sequence();
	[System.NonSerialized]
	public Combo currentCombo;
	[System.NonSerialized]
	public int trickMultiplier = 1;

	public bool isStunting
	{
		get { return currentCombo != null; }
	}

	VehiclePhysics physics;
	bool inAir;
	float airTime;
	float pitch;
	float yaw;
	float drift;
	float reverse;
	float idleTime;
	float sequenceTimer;
	float clearTextTime = -1;
	int shownTricks;

	void Start()
	{
		physics = GetComponent<VehiclePhysics>();
		// Only the local car does stunts.
		if (physics == null || (!photonView.isMine && photonView.owner != null))
		{
			enabled = false;
		}
	}

	void FixedUpdate()
	{
		if (!GameUtils.AreWeInGame())
		{
			return;
		}
		float dt = Time.fixedDeltaTime;
		VehiclePhysics.Chassis chassis = physics.chassis;

		if (chassis.bodyContact && !chassis.onGround)
		{
			// Crashed: the unfinished combo is lost and the sequence ends.
			inAir = false;
			drift = reverse = 0;
			EndSequence();
		}
		else if (!chassis.onGround)
		{
			if (!inAir)
			{
				inAir = true;
				airTime = pitch = yaw = 0;
			}
			airTime += dt;
			Vector3 spin = transform.InverseTransformDirection(rigidbody.angularVelocity) * dt;
			pitch += spin.x;
			yaw += spin.y;
			if (airTime >= minAirtime)
			{
				SetTrick(TrickType.Airtime, airTime);
			}
			float halfTurns = Mathf.Abs(yaw) / Mathf.PI;
			if (halfTurns >= minSpin)
			{
				SetTrick(TrickType.Spin, halfTurns);
			}
			float turns = Mathf.Abs(pitch) / (2 * Mathf.PI);
			if (turns >= minFlip)
			{
				// Pitching nose down is a front flip.
				SetTrick(pitch > 0 ? TrickType.Frontflip : TrickType.Backflip, turns);
			}
		}
		else
		{
			if (inAir)
			{
				Land();
			}
			float speed = rigidbody.velocity.magnitude;
			drift = GroundTrick(TrickType.Drift, drift, chassis.skidding && speed > 5, speed * dt, minDrift);
			reverse = GroundTrick(TrickType.Reverse, reverse, chassis.forwardVelocity < -3, -chassis.forwardVelocity * dt, minReverse);
		}

		if (currentCombo != null)
		{
			bool open = inAir || drift > 0 || reverse > 0;
			foreach (Trick trick in currentCombo.tricks)
			{
				open |= !trick.done;
			}
			idleTime = open ? 0 : idleTime + dt;
			if (idleTime >= comboEndTime)
			{
				CompleteCombo();
			}
		}
		else if (currentSequence.combos.Count > 0 && !inAir && !chassis.skidding)
		{
			sequenceTimer += dt;
			if (sequenceTimer >= sequenceTime)
			{
				EndSequence();
			}
		}

		UpdateScores();
		ShowText();
	}

	/// <summary>
	/// Adds a gap the car just passed, worth points, to the current combo. A gap passed in the air
	/// finishes on landing, one passed on the ground at once.
	/// </summary>
	public void TriggerGap(string name, int points)
	{
		if (!enabled)
		{
			return;
		}
		GetCombo().DoGap(name, points);
		if (!inAir)
		{
			currentCombo.FinishTrick(TrickType.Gap);
		}
		UpdateScores();
		ShowText();
	}

	/// <summary>
	/// Ends the sequence: an unfinished combo is dropped, the rest is banked.
	/// </summary>
	public void EndSequence()
	{
		if (currentCombo != null)
		{
			currentSequence.combos.Remove(currentCombo);
			currentCombo = null;
		}
		UpdateScores();
		int total = currentSequence.score * trickMultiplier;
		if (total > 0)
		{
			float driftMetres = 0;
			foreach (Combo combo in currentSequence.combos)
			{
				foreach (Trick trick in combo.tricks)
				{
					if (trick.trickType == TrickType.Drift)
					{
						driftMetres += trick.amount;
					}
				}
				if (Achievements.SP != null)
				{
					Achievements.SP.CheckCombo(combo, trickMultiplier);
				}
			}
			// AddScore also keeps the level's highest combo.
			if (LevelManager.SP != null)
			{
				LevelManager.SP.AddScore(total);
			}
			if (PlayerManager.SP != null)
			{
				PlayerManager.SP.totalScore += total;
				PlayerManager.SP.totalDriftDistance += driftMetres;
			}
			if (GameGUI.SP != null)
			{
				string multiplied = trickMultiplier > 1 ? currentSequence.score.ToString("N0") + " x " + trickMultiplier : string.Empty;
				GameGUI.SP.UpdateStuntText(0, total, "+" + total.ToString("N0"), multiplied);
				GameGUI.SP.PopStuntText();
			}
			clearTextTime = Time.time + 2;
		}
		else if (clearTextTime < 0)
		{
			// Nothing banked: the text of a dropped combo goes at once.
			clearTextTime = Time.time;
		}
		currentSequence = new Sequence();
		trickMultiplier = 1;
		sequenceTimer = 0;
		shownTricks = 0;
		if (GameGUI.SP != null)
		{
			GameGUI.SP.SetMultiplier(1);
		}
	}

	void Land()
	{
		inAir = false;
		if (currentCombo == null)
		{
			return;
		}
		currentCombo.FinishTrick(TrickType.Airtime);
		currentCombo.FinishTrick(TrickType.Spin);
		currentCombo.FinishTrick(TrickType.Frontflip);
		currentCombo.FinishTrick(TrickType.Backflip);
		currentCombo.FinishTrick(TrickType.Gap);
		// Upright and not sliding sideways.
		if (airTime >= minAirtime && transform.up.y > 0.9f && Mathf.Abs(physics.chassis.sideVelocity) < 3)
		{
			currentCombo.DoTrick(TrickType.Cleanlanding);
		}
	}

	float GroundTrick(TrickType type, float amount, bool doing, float step, float min)
	{
		if (!doing)
		{
			if (currentCombo != null)
			{
				currentCombo.FinishTrick(type);
			}
			return 0;
		}
		amount += step;
		if (amount >= min)
		{
			SetTrick(type, amount);
		}
		return amount;
	}

	Combo GetCombo()
	{
		if (currentCombo == null)
		{
			currentCombo = new Combo();
			currentSequence.combos.Add(currentCombo);
			idleTime = 0;
			sequenceTimer = 0;
			clearTextTime = -1;
		}
		return currentCombo;
	}

	void SetTrick(TrickType type, float amount)
	{
		Combo combo = GetCombo();
		combo.DoTrick(type, 0);
		foreach (Trick trick in combo.tricks)
		{
			if (trick.trickType == type && !trick.done)
			{
				trick.amount = amount;
			}
		}
	}

	void CompleteCombo()
	{
		currentCombo = null;
		sequenceTimer = 0;
		trickMultiplier = Mathf.Min(maxMultiplier, currentSequence.combos.Count);
	}

	void UpdateScores()
	{
		int sequenceScore = 0;
		foreach (Combo combo in currentSequence.combos)
		{
			int score = 0;
			foreach (Trick trick in combo.tricks)
			{
				if (trick.trickType != TrickType.Gap)
				{
					trick.score = TrickScore(trick);
					trick.trickString = TrickText(trick);
				}
				score += trick.score;
			}
			combo.score = score;
			sequenceScore += score;
		}
		currentSequence.score = sequenceScore;
	}

	static int TrickScore(Trick trick)
	{
		switch (trick.trickType)
		{
			case TrickType.Airtime:
				return (int)(trick.amount * 100);
			case TrickType.Spin:
				return (int)(trick.amount + 0.25f) * 200;
			case TrickType.Frontflip:
			case TrickType.Backflip:
				return (int)(trick.amount + 0.5f) * 1000;
			case TrickType.Drift:
				return (int)(trick.amount * 10);
			case TrickType.Reverse:
				return (int)(trick.amount * 5);
			case TrickType.Cleanlanding:
				return 250;
		}
		return 0;
	}

	static string TrickText(Trick trick)
	{
		switch (trick.trickType)
		{
			case TrickType.Airtime:
				return Language.Get("TRICK_AIRTIME", "Game") + " " + trick.amount.ToString("0.0") + "s";
			case TrickType.Spin:
				return ((int)(trick.amount + 0.25f) * 180) + " " + Language.Get("TRICK_SPIN", "Game");
			case TrickType.Frontflip:
			case TrickType.Backflip:
				int flips = (int)(trick.amount + 0.5f);
				string name = Language.Get(trick.trickType == TrickType.Frontflip ? "TRICK_FRONTFLIP" : "TRICK_BACKFLIP", "Game");
				return flips > 1 ? flips + "x " + name : name;
			case TrickType.Drift:
				return Language.Get("TRICK_DRIFT", "Game") + " " + (int)trick.amount + "m";
			case TrickType.Reverse:
				return Language.Get("TRICK_REVERSE", "Game") + " " + (int)trick.amount + "m";
			case TrickType.Cleanlanding:
				return Language.Get("TRICK_CLEANLANDING", "Game");
		}
		return string.Empty;
	}

	void ShowText()
	{
		if (GameGUI.SP == null)
		{
			return;
		}
		if (currentCombo != null)
		{
			int count = currentCombo.tricks.Count;
			StringBuilder others = new StringBuilder();
			for (int i = count - 2; i >= 0; i--)
			{
				others.Append(currentCombo.tricks[i].trickString);
				if (i > 0)
				{
					others.Append(" + ");
				}
			}
			string first = count > 0 ? currentCombo.tricks[count - 1].trickString : string.Empty;
			GameGUI.SP.UpdateStuntText(currentCombo.score, currentSequence.score, first, others.ToString());
			if (count != shownTricks)
			{
				shownTricks = count;
				GameGUI.SP.PopStuntText();
			}
		}
		else
		{
			shownTricks = 0;
			if (currentSequence.combos.Count > 0)
			{
				GameGUI.SP.UpdateStuntText(0, currentSequence.score, string.Empty, string.Empty);
			}
			else if (clearTextTime >= 0 && Time.time >= clearTextTime)
			{
				clearTextTime = -1;
				GameGUI.SP.UpdateStuntText(0, 0, string.Empty, string.Empty);
			}
		}
		if (currentSequence.combos.Count > 0)
		{
			GameGUI.SP.SetMultiplier(trickMultiplier + Mathf.Clamp01(1 - sequenceTimer / sequenceTime) * 0.99f);
		}
	}
}
