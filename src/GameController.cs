/*
 * Runs a single game round. It holds the round state in one static Instance and exposes it through
 * static properties that return defaults when no controller exists. StartGame resets the counters
 * and starts a 4-second countdown that Update runs down, after which play time accumulates.
 * Scoring and game over are driven by HandleEvent overloads that NotificationSystem calls once
 * Awake subscribes. For skins 84 and 91, best scores are read from and compared against separate
 * user records. A kill that leaves the player with at most one boid schedules GameOver, which
 * publishes the round's results.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{

	/// <summary>
	/// Set in Awake. Every static accessor below reads it and falls back to a default when it is
	/// null.
	/// </summary>
	private static GameController Instance;
	public SkinDisplay m_playerSkin;
	public GameObject m_gameOver;
	public AnimationCurve m_curve;
	public float m_maxSpeedTime;
	private float speedCoef;
	public AudioSource m_SharkModeSFX;
	/// <summary>
	/// Countdown in seconds before the StartGameEvent(false) publish. It is set to 4 by StartGame
	/// and consumed in Update.
	/// </summary>
	private float _delayStart;
	private float _currentTime;
	private int _score;
	private bool _paused;
	private bool _gameOver;
	private bool _bestScore;
	private int _combo;
	private SkinSetting _currentSkin;
	private int _currencyEarned;
	/// <summary>
	/// User currency captured at StartGame. CurrencyUpdateEvent subtracts it to get the earnings of
	/// this round.
	/// </summary>
	private int _currencyAtStart;
	private int _itemCount;
	/// <summary>
	/// Frames counted during unpaused play. GameOver divides it by _currentTime to get an average
	/// frame rate.
	/// </summary>
	private static int _frameCount;
	private int _killCount;
	/// <summary>
	/// Seconds of shark mode left. Kills with skin 91 set it to 10, and Update counts it down to
	/// end the mode.
	/// </summary>
	private float _sharkModeTimer;
	public bool _displayForcedAd;

	public static bool Started
	{
		get;
		set;
	}

	public static int PreviousBestScore
	{
		get;
		set;
	}

	public static int KillCount
	{
		get
		{
			return Instance ? Instance._killCount : 0;
		}
	}

	public static float SharkModeTimer
	{
		get
		{
			return Instance ? Instance._sharkModeTimer : 0;
		}
	}

	public static bool SharkMode
	{
		get
		{
			return Instance ? (Instance._sharkModeTimer > 0) : false;
		}
	}

	public static int Combo
	{
		get
		{
			return Instance ? Instance._combo : 0;
		}
	}

	public static bool DisplayForcedAd
	{
		get
		{
			return Instance ? Instance._displayForcedAd : false;
		}
	}

	public static SkinSetting Skin
	{
		get
		{
			return Instance ? Instance._currentSkin : null;
		}
	}

	public static int Score
	{
		get
		{
			return Instance == null ? 0 : Instance._score;
		}
	}

	public static int CurrencyEarned
	{
		get
		{
			return Instance == null ? 0 : Instance._currencyEarned;
		}
	}

	public static bool IsPaused
	{
		get
		{
			return Instance == null ? false : Instance._paused;
		}
		set
		{
			if (Instance)
			{
				Instance._paused = value;
			}
		}
	}

	public static bool IsBestScore
	{
		get
		{
			return Instance == null ? false : Instance._bestScore;
		}
	}

	public static float CurrentTime
	{
		get
		{
			return Instance == null ? 0 : Instance._currentTime;
		}
	}

	public static bool IsGameOver
	{
		get
		{
			// With no controller, the game counts as over, so callers treat a missing round as
			// finished.
			return Instance == null ? true : Instance._gameOver;
		}
	}

	public static int ItemCount
	{
		get
		{
			return Instance == null ? 0 : Instance._itemCount;
		}
	}

	public static float SpeedCoef
	{
		get
		{
			// Returns 1 with no controller and 0 while paused. Otherwise it samples m_curve by how
			// far play has run relative to m_maxSpeedTime. For example, 60 s of play with
			// m_maxSpeedTime 120 evaluates the curve at 0.5.
			if (Instance == null)
				return 1;

			if (Instance._paused)
				return 0;

			Instance.speedCoef = Instance.m_curve.Evaluate(Instance._currentTime / Instance.m_maxSpeedTime);

			return Instance.speedCoef;
		}
	}

	void Awake()
	{
		// Started is static, so it is cleared here, or a value left from a previous round would
		// make StartGame do nothing.
		Started = false;
		Instance = this;
		NotificationSystem.Subscribe(this);
		_frameCount = 0;

		_currentSkin = Obdevel.Game.User.SkinSelected;

		// Falls back to a random skin when the user has none selected, so Skin is non-null for the
		// round.
		if (_currentSkin == null)
			_currentSkin = RandomSkin.GetRandom(false, false, null);
	}

	void Start()
	{
		if (m_playerSkin != null)
		{
			m_playerSkin.SetSkin(_currentSkin);
		}
	}

	public static void StartGame()
	{
		// Runs only once per controller lifetime, because Started stays true until the next Awake.
		if (Instance != null && !Started)
		{
			Instance._delayStart = 4;
			Started = true;

			// PreviousBestScore is taken from the record that matches the skin mode. CaptureEvent
			// compares against it to flag a new record.
			if (Skin.m_id == 84)
				PreviousBestScore = Obdevel.Game.User.m_bestScoreSpecial1;
			else if (Skin.m_id == 91)
				PreviousBestScore = Obdevel.Game.User.m_bestScoreSpecial2;
			else
				PreviousBestScore = Obdevel.Game.User.m_bestScore;
			
			Instance._bestScore = false;
			Instance._itemCount = 0;
			Instance._score = 0;
			Instance._currentTime = 0;
			Instance._gameOver = false;
			Instance._paused = false;
			Instance._currencyAtStart = Obdevel.Game.User.m_currency;

			NotificationSystem.Publish(new StartGameEvent(true));
		}
	}

	public void Resume()
	{
		PauseMenu.DisablePause();
	}

	public void HandleEvent(MissionSuccessEvent p_event)
	{
		InfoBar.DisplayMessage(p_event.m_mission.Description, InfoIcon.Success);
	}

	public void HandleEvent(MissionFailureEvent p_event)
	{
		InfoBar.DisplayMessage(p_event.m_mission.Description, InfoIcon.Fail);
	}

	public void HandleEvent(CollectEvent p_event)
	{
		AudioSystem.PlaySFX("Currency");

		// Owning skin 33 doubles the currency added per collect, from 1 to 2.
		if (Obdevel.Game.User.m_skins.Contains(33))
			Obdevel.Game.User.AddCurrency(2);
		else
			Obdevel.Game.User.AddCurrency(1);
		
		// Publishing here makes this controller's own CurrencyUpdateEvent handler refresh
		// _currencyEarned.
		NotificationSystem.Publish(new CurrencyUpdateEvent());
	}

	public void HandleEvent(CurrencyUpdateEvent p_event)
	{
		_currencyEarned = Obdevel.Game.User.m_currency - _currencyAtStart;
	}

	void GameOver()
	{
		// Average frames per second over the round picks the next target rate. For example, 3000
		// frames in 60 s gives 50, which is above 45, so the target is 60.
		if (_frameCount / _currentTime > 45)
			Application.targetFrameRate = 60;
		else
			Application.targetFrameRate = 30;

		if (Skin.m_id == 84)
			_bestScore = Score > Obdevel.Game.User.m_bestScoreSpecial1;
		else if (Skin.m_id == 91)
			_bestScore = Score > Obdevel.Game.User.m_bestScoreSpecial2;
		else
			_bestScore = Score > Obdevel.Game.User.m_bestScore;

		// These counters accumulate across rounds and are not reset here. Once 3 game overs or
		// more than 30 s of play add up, a user with no purchases becomes eligible for a forced
		// ad.
		Obdevel.Game.User.m_forcedAdTime += _currentTime;
		Obdevel.Game.User.m_forcedAd++;

		if (Obdevel.Game.User.m_purchaseCount == 0)
		{
			if (Obdevel.Game.User.m_forcedAd >= 3 || Obdevel.Game.User.m_forcedAdTime > 30)
			{
				// The ad is flagged only when a skippable video is ready and the user owns more
				// than one skin. The flag reaches listeners through DisplayForcedAd and
				// GameOverEvent.
				if (AdSystem.IsReadySkippableVideo() && Obdevel.Game.User.m_skins.Count > 1)
				{
					_displayForcedAd = true;
					Obdevel.Game.User.m_forcedAdCounter++;
				}
			}
		}

		Popup.Display(m_gameOver, true);
		NotificationSystem.Publish(new GameOverEvent(_score, _bestScore, _currencyEarned, _itemCount, _currentTime, _displayForcedAd));
	}

	void Update()
	{
		// Holding a touch subtracts deltaTime twice per frame, so the 4-second countdown ends
		// after about 2 s.
		if (_delayStart > 0)
		{
			_delayStart -= Time.deltaTime;

			if (PlayerController.Touching)
			{
				_delayStart -= Time.deltaTime;
			}

			if (_delayStart <= 0)
			{
				NotificationSystem.Publish(new StartGameEvent(false));
			}
		}

		// Time, frame count and shark mode only advance during unpaused play that has started and
		// is not over.
		if (!IsPaused && Started && !IsGameOver)
		{
			if (_sharkModeTimer > 0)
			{
				_sharkModeTimer -= Time.deltaTime;

				if (_sharkModeTimer <= 0)
				{
					m_SharkModeSFX.Stop();
					AudioSystem.PlaySFX("Bonus");
					NotificationSystem.Publish(new UpdateSharkModeEvent());
				}
			}

			_currentTime += Time.deltaTime;
			_frameCount++;
			// Lerping by deltaTime each frame eases the camera size toward 68 without a fixed end
			// time.
			Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 68, Time.deltaTime);
		}
	}

	public void HandleEvent(KillBoidEvent p_event)
	{
		// Once _gameOver is set, later kills are ignored, including those during the 0.5 s before
		// GameOver runs.
		if (!_gameOver)
		{
			if (p_event.m_isPlayer)
			{
				Obdevel.Game.User.m_deadCount++;

				// The round ends when the player's controller has at most one boid. GameOver is
				// delayed 0.5 s through Invoke.
				if (BoidController.m_playerBoidController.m_boids.Count <= 1)
				{
					_gameOver = true;
					Invoke("GameOver", 0.5f);
				}
			}
			else if (p_event.m_source.controller.m_isPlayer)
			{
				// Kills made by the player only score with skins 84 or 91.
				if (Skin.m_id == 84 || Skin.m_id == 91)
				{
					if (Skin.m_id == 84)
					{
						// The combo grows with each kill and adds its new value, so three kills
						// score 1+2+3 = 6.
						_combo++;
						_score += _combo;
						p_event.m_source.Blink("+" + _combo.ToString());
					}
					else if (Skin.m_id == 91)
					{
						string text = string.Empty;

						// Boids whose setting id is 0 or less are worth 10 points, and the rest
						// are worth 1.
						if (p_event.m_boid.setting.m_id > 0)
						{
							_score += 1;
							text = "+1";
						}
						else
						{
							_score += 10;
							text = "+10";
						}

						// killcount
						if (!SharkMode)
						{
							_killCount++;
							text = _killCount.ToString() + "/5";
						}

						if (_killCount >= 5)
						{
							_sharkModeTimer = 10;
							AudioSystem.PlaySFXLoop("Shark", m_SharkModeSFX);
							AudioSystem.PlaySFX("Bonus");
							NotificationSystem.Publish(new UpdateSharkModeEvent());
							_killCount = 0;
						}

						p_event.m_source.Blink(text, false);
					}

					AudioSystem.PlaySFX("Item");

					// The default comparison is replaced by the mode-specific record for skins 84
					// and 91.
					bool newRecord = Score > Obdevel.Game.User.m_bestScore;

					if (Skin.m_id == 84)
						newRecord = Score > Obdevel.Game.User.m_bestScoreSpecial1;
					else if (Skin.m_id == 91)
						newRecord = Score > Obdevel.Game.User.m_bestScoreSpecial2;

					NotificationSystem.Publish(new ScoreUpdateEvent(newRecord));
				}
			}
		}
	}

	public void HandleEvent(CaptureEvent p_event)
	{
		AudioSystem.PlaySFX("Item");

		_itemCount++;
		// Each capture scores the current size of the player's boid group. For example, capturing
		// with 4 boids adds 4.
		_score += BoidController.m_playerBoidController.m_boids.Count;

		p_event.m_boid.Blink("+" + BoidController.m_playerBoidController.m_boids.Count.ToString());

		NotificationSystem.Publish(new ScoreUpdateEvent(Score > PreviousBestScore));
	}
}
