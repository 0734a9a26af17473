/*
 * Picks the single info panel shown after a game: a finished mission, a currency ad, a mission,
 * sharing, the minigame or a promoted skin. Static counters persist between scene loads so the
 * choices rotate across games. Start sets one flag, and UpdateDisplay turns those flags into
 * active panels. It reruns on currency, mission-stack and popup-hide events, and then it can
 * switch to the minigame if that became affordable.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoStack : MonoBehaviour
{
	public MinigameController m_minigameController;
	public MissionController m_missionController;
	public AdRewardController m_adRewardController;
	public Promote m_promote;
	public ScreenshotController m_shareScreenshot;
	private bool _flagMission;
	private bool _flagAdReward;
	private bool _flagShare;
	private bool _flagPromote;
	private bool _flagMinigame;
	public ButtonBlink m_shareButton;
	/// <summary>
	/// Position in the four-step rotation of mission, share, minigame and promote. It is static, so
	/// it carries over between games.
	/// </summary>
	private static int _loopInfo;
	/// <summary>
	/// Counts game overs that were eligible for the currency ad. Only even counts show it, and
	/// watching a currency ad resets it to 0.
	/// </summary>
	private static int _loopCurrencyAd;
	private bool minigameAvailableOnGameOver;

	void Start()
	{
		int freeSkinsAvailable = Obdevel.Game.Data.m_skins.FindAll(f => (f.m_availability == Availability.Free && !Obdevel.Game.User.m_skins.Contains(f.m_id))).Count;

		// Recorded at game over so UpdateDisplay can tell whether the minigame became affordable
		// afterward.
		minigameAvailableOnGameOver = freeSkinsAvailable > 0 && Obdevel.Game.User.m_currency >= Obdevel.Game.Data.m_priceMinigame;

		// Mission
		if (Obdevel.Game.User.MissionCurrent != null && Obdevel.Game.User.MissionCurrent.Success)
		{
			_flagMission = true;
		}
		else
		{
			// Display reward by video if condition is valid
			int dif = Obdevel.Game.Data.m_priceMinigame - Obdevel.Game.User.m_currency;

			// The ad is offered only when the user is short of the minigame price by 1 to 150. For
			// example, a price of 500 and 400 currency gives a gap of 100, which qualifies. It
			// also needs a ready video, no forced ad and no ownership of skin 33.
			if (dif > 0 && dif <= 150 && AdSystem.IsReadyAdVideo() && !GameController.DisplayForcedAd && !Obdevel.Game.User.m_skins.Contains(33))
			{
				if ((_loopCurrencyAd % 2) == 0)
				{
					_flagAdReward = true;
					NotificationSystem.Publish(new DisplayAdEvent(AdType.Currency));
				}

				_loopCurrencyAd++;
			}

			// Run loop to the next valid info
			if (!_flagAdReward)
			{
				bool success = false;

				// Step 0 always succeeds, so the loop ends within four passes. _loopInfo advances
				// even on skipped steps.
				while (!success)
				{
					if ((_loopInfo % 4) == 0)
					{
						_flagMission = true;
						success = true;
					}
					else if ((_loopInfo % 4) == 1 && Obdevel.Game.User.m_skins.Count > 1)
					{
						_flagShare = true;
						success = true;
					}
					else if ((_loopInfo % 4) == 2 && minigameAvailableOnGameOver)
					{
						_flagMinigame = true;
						success = true;
					}
					else if ((_loopInfo % 4) == 3 && Promote.HasPromoteSkin() && !GameController.DisplayForcedAd && Obdevel.Game.User.m_skins.Count > 1)
					{
						_flagPromote = true;
						success = true;
					}

					_loopInfo++;
				}
			}
		}

		NotificationSystem.Subscribe(this);
		UpdateDisplay();
	}

	public void UpdateDisplay()
	{
		int freeSkinsAvailable = Obdevel.Game.Data.m_skins.FindAll(f => (f.m_availability == Availability.Free && !Obdevel.Game.User.m_skins.Contains(f.m_id))).Count;
		bool minigameAvailable = freeSkinsAvailable > 0 && Obdevel.Game.User.m_currency >= Obdevel.Game.Data.m_priceMinigame;

		// The minigame takes over if it became affordable after game over, unless a promotion is
		// showing.
		if (!minigameAvailableOnGameOver && minigameAvailable && !_flagPromote)
			_flagMinigame = true;

		m_minigameController.UpdateDisplay();
		m_missionController.UpdateDisplay();
		m_adRewardController.UpdateDisplay();
		m_shareScreenshot.UpdateDisplay();

		// The minigame flag has priority and hides every other panel.
		m_minigameController.gameObject.SetActive(_flagMinigame);
		m_missionController.gameObject.SetActive(!_flagMinigame && _flagMission);
		m_adRewardController.gameObject.SetActive(!_flagMinigame && _flagAdReward);
		m_promote.gameObject.SetActive(!_flagMinigame && _flagPromote);	
		m_shareScreenshot.gameObject.SetActive(!_flagMinigame && _flagShare);
		m_shareScreenshot.DisableHide(!_flagMinigame && _flagShare);

		m_shareButton.SetEnable(!_flagMinigame && _flagShare);
	}

	public void HandleEvent(WatchAdEvent p_event)
	{
		if (p_event.m_type == AdType.Currency)
		{
			_loopCurrencyAd = 0;
		}
	}

	public void HandleEvent(MissionStackUpdateEvent p_event)
	{
		UpdateDisplay();
	}

	public void HandleEvent(CurrencyUpdateEvent p_event)
	{
		UpdateDisplay();
	}

	public void HandleEvent(PopupHideEvent p_event)
	{
		UpdateDisplay();
	}
}
