/*
 * Most tests load the scene, step frames and read UI components found by name. Taps go through
 * Button.Click, so they only act on interactable, enabled, active buttons. Offline tests write
 * OfflineTime before loading, and menu tests compare page positions with the scroll view's and
 * read which headers are active.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// The UI: offline earnings, the menu tabs, the level popup, the upgrade and settings buttons.
/// </summary>
public class UiTests : GameTest
{
	// Away that long (the offline time written before the scene loads), then the first frames.
	Transform Away(TimeSpan _Time)
	{
		// OfflineTime must be in the save before Load, since the earnings screen is decided as the
		// scene starts.
		SaveManager.Instance.Set("OfflineTime", DateTime.UtcNow - _Time);
		Load();
		Wait(0.1f);
		return Find("OfflineEarnings").transform;
	}

	string Reward() => Find("RewardLabel").GetComponent<TextMeshProUGUI>().text;

	/// <summary>
	/// Names of all active headers joined by commas, so two selected tabs would fail an equality
	/// check.
	/// </summary>
	static string Selected() => string.Join(",", MenuManager.Instance.m_MenuHeaders.Where(h => h.m_Active).Select(h => h.name));

	float PageX(string _Name) => Find(_Name).transform.position.x;

	[Theory]
	[InlineData("Collect", 1)]
	[InlineData("CollectX2", 2)]
	public void OfflineEarningsPanelPaysOnCollect(string _Button, int _Factor)
	{
		Transform panel = Away(TimeSpan.FromMinutes(10));
		Assert.Equal(Vector3.one, panel.localScale);
		Assert.Equal(EGameState.EARNINGSCREEN, GameManager.Instance.m_GameState);
		// Ten minutes away pays 10, one coin a minute; Collect pays it once and CollectX2 twice.
		Assert.EndsWith(UIManager.COIN_TAG + " 10", Reward());
		int money = GameManager.Instance.m_Money;
		Tap(_Button);
		Assert.Equal(money + 10 * _Factor, GameManager.Instance.m_Money);
		// Collecting hides the panel and returns the game to play.
		Assert.Equal(Vector3.zero, panel.localScale);
		Assert.Equal(EGameState.INGAME, GameManager.Instance.m_GameState);
		// The absence is collected once: the baseline is now.
		Assert.True(SaveGameManager.GetOfflineEarnings().TotalMinutes < 1);
	}

	[Theory]
	[InlineData(4, 0)]
	[InlineData(5, 5)]
	[InlineData(63, 63)]
	public void OfflinePanelFromFiveMinutesOrAnHour(int _Minutes, int _Reward)
	{
		Transform panel = Away(TimeSpan.FromMinutes(_Minutes));
		// Under five minutes no panel shows and play starts at once; five and sixty-three minutes
		// pay one coin a minute.
		Assert.Equal(_Reward > 0 ? 1 : 0, panel.localScale.x);
		if (_Reward > 0) Assert.EndsWith(UIManager.COIN_TAG + " " + _Reward, Reward());
		else Assert.Equal(EGameState.INGAME, GameManager.Instance.m_GameState);
	}

	[Fact]
	public void OfflineRewardCapsHoursAtADay()
	{
		// Thirty hours five minutes is capped at 24 hours, the extra minutes kept: 24 * 60 + 5 =
		// 1445 coins.
		Away(TimeSpan.FromMinutes(30 * 60 + 5));
		Assert.EndsWith(UIManager.COIN_TAG + " " + (24 * 60 + 5), Reward());
		int money = GameManager.Instance.m_Money;
		Tap("Collect");
		Assert.Equal(money + 24 * 60 + 5, GameManager.Instance.m_Money);
	}

	[Fact]
	public void MenuSelectsByClickCodeAndDragAndRecolours()
	{
		Load();
		Wait(1.5f);
		Assert.Equal("UpgradeTab", Selected());
		// A click selects its tab, snaps its page half a page right of the view, shows its buttons.
		Tap("ShopTab");
		Assert.Equal("ShopTab", Selected());
		// The selected page sits 5 units right of the scroll view, and only its child buttons are
		// at full scale.
		Assert.Equal(PageX("ScrollView") + 5, PageX("ShopPage"), 3);
		Assert.Equal(Vector3.zero, Find("UpgradePage").transform.GetChild(0).localScale);
		Assert.Equal(Vector3.one, Find("ShopPage").transform.GetChild(0).localScale);
		MenuManager.Instance.SelectMenu(EtypeMenu.SETTINGS);
		Assert.Equal("SettingsTab", Selected());
		Assert.Equal(PageX("ScrollView") + 5, PageX("SettingsPage"), 3);
		MenuManager.Instance.Reset();
		Assert.Equal("UpgradeTab", Selected());
		Assert.Equal(PageX("ScrollView") + 5, PageX("UpgradePage"), 3);
		// Dragging the menu past a page switches to it, and back.
		Transform menu = MenuManager.Instance.transform;
		// Setting the menu's x to 1 past a page and sending a drag selects that page's tab.
		foreach ((float x, string tab) in new[] { (PageX("ShopPage") + 1, "ShopTab"), (PageX("UpgradePage") + 1, "UpgradeTab") })
		{
			menu.position = new Vector3(x, menu.position.y, 0);
			MenuManager.Instance.OnDrag(new PointerEventData());
			Assert.Equal(tab, Selected());
		}
		// Another tab chosen from code, then a drag back to the last dragged page, selects it again.
		MenuManager.Instance.SelectMenu(EtypeMenu.SHOP);
		menu.position = new Vector3(PageX("UpgradePage") + 1, menu.position.y, 0);
		MenuManager.Instance.OnDrag(new PointerEventData());
		Assert.Equal("UpgradeTab", Selected());
		// After the recolour event the unselected Shop header takes the secondary colour while the
		// selected Upgrade header stays white.
		Events.Instance.Raise(new OnLoadUI { m_ColorLayer = new ColorLayer { m_SecondaryColor = Color.red } });
		Assert.Equal(Color.red, Find("ShopTab").GetComponent<MenuHeaderElement>().m_Text.color);
		Assert.Equal(Color.white, Find("UpgradeTab").GetComponent<MenuHeaderElement>().m_Text.color);
	}

	[Fact]
	public void LevelPopupGrowsInNamesThePlanetAndHides()
	{
		SaveManager.Instance.Set("PlanetLevel", 2);
		Load();
		PopupComponent popup = Find("Popup").GetComponent<PopupComponent>();
		// Hidden at 0.5 s, at full size by 1.6 s, hidden again by 4.1 s.
		Wait(0.5f);
		Assert.Equal(Vector3.zero, popup.transform.localScale);
		Wait(1.1f);
		Assert.Equal(Vector3.one, popup.transform.localScale);
		Assert.Equal("PLANET 2", popup.m_LevelLabel.text);
		// LevelBomb unlocks on planet 2.
		Assert.True(popup.m_NewWeapon.gameObject.activeSelf);
		Assert.Equal("LevelBomb", popup.m_NewWeaponImage.sprite.name);
		Wait(2.5f);
		Assert.Equal(Vector3.zero, popup.transform.localScale);
		// The dig weapon destroys planet 2; the boss comes next.
		Tap("DigMissile");
		Wait(4.5f);
		Assert.Equal("BOSS", popup.m_LevelLabel.text);
		Assert.False(popup.m_NewWeapon.gameObject.activeSelf);
	}

	[Fact]
	public void UpgradeButtonAnimatesAndSettingsCrossToggles()
	{
		Load();
		Wait(1.5f);
		UpgradeComponent upgrade = Find("Upgrade").GetComponent<UpgradeComponent>();
		// A tap raises the arrows and darkens the background; 0.45 s later both are back at rest
		// and the arrows hidden.
		Tap("Upgrade");
		Wait(0.15f);
		Assert.True(upgrade.m_AllArrows.activeSelf);
		Assert.True(upgrade.m_AllArrows.transform.localPosition.y > 0);
		Assert.True(upgrade.m_Background.color.a > 0.3f);
		Wait(0.3f);
		Assert.False(upgrade.m_AllArrows.activeSelf);
		Assert.Equal(0f, upgrade.m_AllArrows.transform.localPosition.y);
		Assert.Equal(0f, upgrade.m_Background.color.a);
		Tap("SettingsTab");
		GameObject cross = Find("Vibration").GetComponent<SettingsButton>().m_CrossImage;
		// The cross shows while vibration is off and hides when it is on.
		Tap("VibrationOff");
		Assert.True(cross.activeSelf);
		Tap("VibrationOn");
		Assert.False(cross.activeSelf);
	}
}
