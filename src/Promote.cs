/*
 * Promotes one unowned skin on the game-over screen. PromoteSkin alternates between free rare
 * skins and paid skins using a static counter that persists across games. The buttons shown depend
 * on how the chosen skin is unlocked. Unlock opens the skin's link, and PayCurrency spends
 * currency or opens the shop. Either successful unlock flags the unlock animation, publishes
 * events and reloads the game scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Promote : MonoBehaviour
{
	private static int _loopPromote;
	public SkinSettingDisplay m_display;
	public GameObject m_lockedFacebook;
	public GameObject m_lockedGame;
	public GameObject m_lockedPayCurrency;
	public GameObject m_infoDownloadGame;
	public GameObject m_infoRateGame;
	public GameObject m_infoFacebook;
	public GameObject m_doubleMinigame;
	public GameObject m_doubleCurrency;
	public Text m_lockedCurrencyPrice;
	public Image m_iconGame;
	private SkinSetting _setting;

	public static bool HasPromoteSkin()
	{
		// Only the skins that PromoteSkin can pick count (a paid skin or a free rare one, not owned),
		// and only once IAP has initialized.
		List<SkinSetting> skins = Obdevel.Game.Data.m_skins.FindAll(f => (((f.m_availability != Availability.Free && f.m_availability != Availability.Special) || (f.m_availability == Availability.Free && f.m_rarity == Rarity.Rare)) && !Obdevel.Game.User.m_skins.Contains(f.m_id)));

		return IAPSystem.IsInitialized() && skins.Count > 0;
	}

	private static SkinSetting PromoteSkin()
	{
		SkinSetting setting = null;

		List<SkinSetting> listPayment = Obdevel.Game.Data.m_skins.FindAll(f => ((f.m_availability != Availability.Free) && (f.m_availability != Availability.Special) && !Obdevel.Game.User.m_skins.Contains(f.m_id)));

		List<SkinSetting> listFreeRare = Obdevel.Game.Data.m_skins.FindAll(f => ((f.m_availability == Availability.Free) && f.m_rarity == Rarity.Rare && !Obdevel.Game.User.m_skins.Contains(f.m_id)));

		// When at least one list is non-empty, the parity alternation picks from it within two
		// passes, so the loop ends. Otherwise null is returned.
		if (listFreeRare.Count > 0 || listPayment.Count > 0)
		{
			while (setting == null)
			{
				if ((_loopPromote % 2) == 0 && listFreeRare.Count > 0)
				{
					setting = listFreeRare[UnityEngine.Random.Range(0, listFreeRare.Count)];
				}
				else if ((_loopPromote % 2) == 1 && listPayment.Count > 0)
				{
					setting = listPayment[UnityEngine.Random.Range(0, listPayment.Count)];
				}

				_loopPromote++;
			}
		}

		return setting;
	}

	void Start()
	{
		_setting = PromoteSkin();
		UpdateDisplay();
	}

	public void UpdateDisplay()
	{
		if (_setting != null)
		{
			m_display.SetSetting(_setting);
		}

		UpdateButtons();
	}

	private void UpdateButtons()
	{
		// With no promotable skin, the buttons keep their scene state.
		if (_setting == null)
			return;

		m_lockedFacebook.SetActive(_setting.m_availability == Availability.Facebook);
		m_lockedGame.SetActive((_setting.m_availability == Availability.PromotedGame || _setting.m_availability == Availability.RateGame));
		m_lockedPayCurrency.SetActive((_setting.m_availability == Availability.PayCurrency && _setting.m_currencyPrice > 0) || _setting.m_availability == Availability.MiniGame);
		m_infoDownloadGame.SetActive(_setting.m_availability == Availability.PromotedGame);
		m_infoRateGame.SetActive(_setting.m_availability == Availability.RateGame);
		m_infoFacebook.SetActive(_setting.m_availability == Availability.Facebook);
		m_doubleMinigame.SetActive(_setting.m_id == 34);
		m_doubleCurrency.SetActive(_setting.m_id == 33);

		if (_setting.m_icon != null)
			m_iconGame.sprite = _setting.m_icon;

		// Free and minigame skins are priced at twice the minigame price, which matches the amount
		// PayCurrency charges.
		if (_setting.m_availability == Availability.Free || _setting.m_availability == Availability.MiniGame)
		{
			m_lockedCurrencyPrice.text = Obdevel.Utils.FormatNumber(Obdevel.Game.Data.m_priceMinigame * 2);
		}

		if (_setting.m_availability == Availability.PayCurrency)
			m_lockedCurrencyPrice.text = Obdevel.Utils.FormatNumber(_setting.m_currencyPrice);
	}

	public void Unlock()
	{
		if (!Obdevel.Game.User.m_skins.Contains(_setting.m_id))
		{
			Application.OpenURL(_setting.m_urlAndroid);

			// After 0.5 s, if the skin is still not owned, the unlock is marked for animation, a
			// promotion NewSkinEvent is published and the game scene reloads.
			StartCoroutine(Unlocking(0.5f, _setting));
		}
	}

	IEnumerator Unlocking(float p_delay, SkinSetting p_setting)
	{
		yield return new WaitForSeconds(p_delay);

		if (!Obdevel.Game.User.m_skins.Contains(p_setting.m_id))
		{
			if (!Obdevel.Game.User.m_animationSkinUnlocked.Contains(_setting.m_id))
			{
				Obdevel.Game.User.m_animationSkinUnlocked.Add(_setting.m_id);
			}

			NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Promotion, _setting.m_id));
			SceneSystem.Load("SceneGame", true);
		}
	}

	public void PayCurrency()
	{
		// A PayCurrency skin uses its own price, and any other skin costs twice the minigame
		// price. For example, a minigame price of 500 makes it 1000.
		int currencyPrice = (_setting.m_availability == Availability.PayCurrency) ? _setting.m_currencyPrice : (Obdevel.Game.Data.m_priceMinigame * 2);

		if (!Obdevel.Game.User.m_skins.Contains(_setting.m_id))
		{
			if (Obdevel.Game.User.m_currency >= currencyPrice)
			{
				if (!Obdevel.Game.User.m_animationSkinUnlocked.Contains(_setting.m_id))
				{
					Obdevel.Game.User.m_animationSkinUnlocked.Add(_setting.m_id);
				}

				Obdevel.Game.User.m_currency -= currencyPrice;

				NotificationSystem.Publish(new CurrencyUpdateEvent());
				NotificationSystem.Publish(new PurchaseCurrencyEvent(_setting.m_id.ToString(), "Promote"));

				SceneSystem.Load("SceneGame", true);
			}
			else
			{
				// Shop opening flags are set just before Display and restored right after it.
				Shop shop = Obdevel.Game.Data.m_shop.GetComponent<Shop>();
				shop.m_focusOnPack = true;
				shop.m_displayGift = false;
				shop.m_startIndex = 0;

				Popup.Display(Obdevel.Game.Data.m_shop, true);
				shop.m_startIndex = 0;

				shop.m_focusOnPack = false;
				shop.m_displayGift = false;
			}
		}
	}
}
