/*
 * Game-over screen. On Start, it blurs the screen, counts the game toward an unfinished mission,
 * reports the score to the skin's leaderboard and subscribes to events. It then either shows the
 * best-score panel or goes straight to the menu. ClosePopups switches from the panel to the menu,
 * and the bottom bar is recomputed whenever currency changes.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
	public GameObject m_backgroundLayer;
	public Animation m_animation;
	public GameObject m_bottom;
	public GameObject m_menu;
	public GameObject m_bestScore;

	void Start()
	{
		BlurSystem.BlurScreen(BlurMode.Normal);

		if (Obdevel.Game.User.MissionCurrent != null && !Obdevel.Game.User.MissionCurrent.Success)
			Obdevel.Game.User.MissionCurrent.m_gameCount++;

		// Skins without a game skin report to the leaderboard named by an empty string.
		string leaderboard = (GameController.Skin.m_gameSkin != null) ? GameController.Skin.m_gameSkin.Leaderboard : string.Empty;
		SocialGameSystem.ReportScore(GameController.Score, leaderboard);

		AudioSystem.EnableMixer(true);

		NotificationSystem.Subscribe(this);

		// The best-score panel appears only for a new best that beats an earlier nonzero best,
		// with a score above 100.
		if (GameController.IsBestScore && GameController.PreviousBestScore > 0 && GameController.Score > 100)
		{
			if (m_bottom != null)
			{
				m_bottom.SetActive(false);
			}

			m_backgroundLayer.SetActive(true);
			m_bestScore.SetActive(true);
			m_menu.SetActive(false);
		}
		else
		{
			ClosePopups();
		}
	}

	public void ClosePopups()
	{
		UpdateBottomBar();

		m_backgroundLayer.SetActive(false);
		m_bestScore.SetActive(false);
		m_menu.SetActive(true);
	}

	private void UpdateBottomBar()
	{
		if (m_bottom != null)
		{
			bool missionAvailableSuccess = Obdevel.Game.User.MissionCurrent != null && Obdevel.Game.User.MissionCurrent.Success;
			// The shop counts as available only while the user owns at most one skin and can
			// afford the minigame price.
			bool shopAvailable = Obdevel.Game.User.m_skins.Count <= 1 && Obdevel.Game.User.m_currency >= Obdevel.Game.Data.m_priceMinigame;

			// The bottom bar hides whenever a completed mission or the shop is available.
			m_bottom.SetActive(!(missionAvailableSuccess || shopAvailable));

			if (m_animation != null)
			{
				m_animation.Play();
			}
		}
	}

	public void HandleEvent(CurrencyUpdateEvent p_event)
	{
		UpdateBottomBar();
	}

	public void HandleEvent(ShareScoreEvent p_event)
	{
		// Sharing the score dismisses the best-score panel and shows the menu.
		ClosePopups();
	}
}
