/*
 * Each test works on the Garage that the Menu scene built, often after seeding saved settings with
 * PlayerPrefs.SetInt and reloading with Load, and checks coins, the shown car and character, the
 * buy and level-select buttons and each upgrade button's price, stars and lock. The last tests
 * move between menus and into a level, and fill the shop's price texts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameMenuState.State;

/// <summary>The garage: coins, cars, characters, upgrades, navigation and shop prices.</summary>
public class GarageTests : SceneTest
{
	/// <summary>
	/// Read anew each time, since every Menu load builds a fresh Garage and Host.garage follows it.
	/// </summary>
	static Garage garage { get { return Host.garage; } }

	// An upgrade button as the screen shows it: price, stars and whether it is locked.
	static string Upgrade(string tag)
	{
		// FindGameObjectWithTag returns only active objects, so this needs the car-select menu
		// shown.
		GameObject button = GameObject.FindGameObjectWithTag(tag);
		return button.GetComponentInChildren<Text>().text + " " + button.GetComponentInChildren<Image>().sprite.name
			+ (button.GetComponent<Button>().interactable ? "" : " locked");
	}

	[Fact]
	public void FirstLaunchGrants1000CoinsAndShowsTheOwnedFirstCar()
	{
		Assert.Equal(State.MenuGarage, GameMenuState.NGMS.getState());
		Assert.Equal("1000", garage.CoinCounter.text);
		Assert.Equal("Car0", garage.CarDisplay.sprite.name);
		Assert.Equal("Character0", garage.CharDisplay.sprite.name);
		Assert.False(garage.BuyCarButton.gameObject.activeSelf);
		Assert.True(garage.ToLvlSelect.interactable);
		Assert.Equal("1K Stars0", Upgrade("Upgrade4WD"));
		Assert.Equal("1K Stars0", Upgrade("UpgradeEngine"));
	}

	[Fact]
	public void GarageShowsTheSavedCarAndCharacter()
	{
		garage.SelectNextCar();
		garage.SelectNextChar();
		Load("Menu");
		Assert.Equal("Car1", garage.CarDisplay.sprite.name);
		Assert.Equal("Character1", garage.CharDisplay.sprite.name);
		Assert.Equal("Body1", GameObject.FindGameObjectWithTag("CharBody").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void ReloadGrantsNoCoinsAgainAndKeepsTheFirstCarOwned()
	{
		garage.UpgradeEngine();
		// Marking car 0 unbought does not close level select, so car 0 counts as owned whatever is
		// saved; the 1000 coins the engine upgrade spent stay spent after the reload.
		PlayerPrefs.SetInt("BoughtCar0", 0);
		Load("Menu");
		Assert.Equal("0", garage.CoinCounter.text);
		Assert.True(garage.ToLvlSelect.interactable);
	}

	[Fact]
	public void CarsWrapRoundAndAreBoughtForTheirPrice()
	{
		PlayerPrefs.SetInt("Coins", 250000);
		// From car 0, SelectPrevCar wraps to car 3, whose price is all 250000 coins; SelectNextCar
		// later wraps from 3 back to 0.
		garage.SelectPrevCar();
		Assert.Equal("Car3", garage.CarDisplay.sprite.name);
		// The model is reached through its CharBody child, whose root is the clone.
		GameObject model = GameObject.FindGameObjectWithTag("CharBody").transform.root.gameObject;
		Assert.Equal("Car3(Clone)", model.name);
		Assert.Equal(garage.carPosPointer.transform.position, model.transform.position);
		Assert.Single(GameObject.FindGameObjectsWithTag("CharBody"));
		Assert.True(garage.BuyCarButton.gameObject.activeSelf);
		Assert.Equal("Unlock for 250000", garage.carCostText.text);
		Assert.False(garage.ToLvlSelect.interactable);
		garage.BuyCar();
		Assert.Equal("0", garage.CoinCounter.text);
		Assert.False(garage.BuyCarButton.gameObject.activeSelf);
		Assert.True(garage.ToLvlSelect.interactable);
		garage.SelectNextCar();
		Assert.Equal("Car0", garage.CarDisplay.sprite.name);
	}

	[Fact]
	public void BuyCarWithTooFewCoinsChangesNothing()
	{
		// Car 1 costs more than 49999 coins, so buying fails and no saved value changes.
		PlayerPrefs.SetInt("Coins", 49999);
		garage.SelectNextCar();
		garage.BuyCar();
		Assert.Equal(49999, PlayerPrefs.GetInt("Coins", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("BoughtCar1", 0));
		Assert.True(garage.BuyCarButton.gameObject.activeSelf);
		Assert.False(garage.ToLvlSelect.interactable);
	}

	[Fact]
	public void CharactersWrapRoundAndSetTheirSprites()
	{
		garage.SelectPrevChar();
		Assert.Equal("Body2", GameObject.FindGameObjectWithTag("CharBody").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Head2", GameObject.FindGameObjectWithTag("CharHead").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Character2", garage.CharDisplay.sprite.name);
		garage.SelectNextChar();
		Assert.Equal("Character0", garage.CharDisplay.sprite.name);
	}

	[Fact]
	public void UpgradesPayAndMovePriceAndStarsOn()
	{
		PlayerPrefs.SetInt("Coins", 10000);
		Load("Menu");
		// Four upgrades at 1K each take 10000 to 6000; 4WD tops out after one level, the rest go
		// to level 1 at 2K.
		garage.Upgrade4WD();
		garage.UpgradeEngine();
		garage.UpgradeSuspension();
		garage.UpgradeTires();
		Assert.Equal("6000", garage.CoinCounter.text);
		Assert.Equal("MAX Stars1 locked", Upgrade("Upgrade4WD"));
		Assert.Equal("2K Stars1", Upgrade("UpgradeEngine"));
		Assert.Equal("2K Stars1", Upgrade("UpgradeSusp"));
		Assert.Equal("2K Stars1", Upgrade("UpgradeTires"));
		// Saved levels use the upgrade name followed by the car index.
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { PlayerPrefs.GetInt("4WD0", 0), PlayerPrefs.GetInt("Engine0", 0),
			PlayerPrefs.GetInt("Suspension0", 0), PlayerPrefs.GetInt("Tires0", 0) });
	}

	[Fact]
	public void UpgradePriceGrowsWithCarIndexAndLevel()
	{
		// The prices in these tests all fit (car index + level + 1)K: car 2 at engine level 1
		// gives 4K, at 4WD level 0 gives 3K.
		PlayerPrefs.SetInt("BoughtCar2", 1);
		PlayerPrefs.SetInt("Engine2", 1);
		PlayerPrefs.SetInt("Coins", 4000);
		garage.SelectNextCar();
		garage.SelectNextCar();
		Assert.Equal("4K Stars1", Upgrade("UpgradeEngine"));
		Assert.Equal("3K Stars0", Upgrade("Upgrade4WD"));
	}

	[Fact]
	public void UpgradeIsLockedWhenTheCoinsFallShort()
	{
		PlayerPrefs.SetInt("Coins", 999);
		Load("Menu");
		Assert.Equal("1K Stars0 locked", Upgrade("Upgrade4WD"));
		Assert.Equal("1K Stars0 locked", Upgrade("UpgradeEngine"));
	}

	[Fact]
	public void UpgradeAtItsTopLevelShowsMaxAndIsLocked()
	{
		// Tires at level 2 cost 3000, leaving 7000, and reach the top level, Stars3.
		PlayerPrefs.SetInt("Tires0", 2);
		PlayerPrefs.SetInt("Coins", 10000);
		Load("Menu");
		garage.UpgradeTires();
		Assert.Equal("7000", garage.CoinCounter.text);
		Assert.Equal("MAX Stars3 locked", Upgrade("UpgradeTires"));
	}

	[Fact]
	public void UpgradesStayLockedOnACarNotBought()
	{
		// Car 1 is not bought, so its upgrades lock whatever the coins.
		PlayerPrefs.SetInt("Coins", 1000000);
		garage.SelectNextCar();
		Assert.Equal("2K Stars0 locked", Upgrade("UpgradeEngine"));
		Assert.Equal("2K Stars0 locked", Upgrade("Upgrade4WD"));
	}

	[Fact]
	public void NavigationBetweenMenusAndScenes()
	{
		garage.ToLevelSelect();
		Assert.Equal(State.MenuLvlSelect, GameMenuState.NGMS.getState());
		garage.OpenShop();
		Assert.Equal(State.MenuShop, GameMenuState.NGMS.getState());
		Assert.False(garage.ShopButton.activeSelf);
		garage.ToGarage();
		Assert.Equal(State.MenuGarage, GameMenuState.NGMS.getState());
		Assert.True(garage.ShopButton.activeSelf);
		StartLevel(1);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelChosen", 0));
		Assert.True(GameObject.FindGameObjectWithTag("Player") != null);
		// After StartLevel, Host.garage is the hidden Garage of the game scene, so ToMenu runs on
		// it; FindObjectOfType then finds the menu's Garage because it skips inactive objects.
		garage.ToMenu();
		Application.Frame();
		Assert.Equal(State.MenuGarage, GameMenuState.NGMS.getState());
		Assert.True(Object.FindObjectOfType(typeof(Garage)) != null);
	}

	[Fact]
	public void ShopPutsEachPacksCoinsBeforeItsPrice()
	{
		garage.InitPrices("0.99", "2.99", "9.99", "a", "b", "c");
		// Each text is the pack's coins, with dots between thousands, a newline, then the matching
		// one of the first three arguments; the last three do not appear.
		Assert.Equal("10.000 Coins\n0.99", garage.priceSm.text);
		Assert.Equal("50.000 Coins\n2.99", garage.priceMid.text);
		Assert.Equal("500.000 Coins\n9.99", garage.priceBig.text);
	}
}
