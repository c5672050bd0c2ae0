/*
 * Drives the garage screen: it shows the chosen car and character, sells cars and upgrades for
 * coins, and sends the player to level selection or a level. All progress lives in PlayerPrefs
 * (Coins, ChosenCar, ChosenChar, BoughtCarN and per-car upgrade levels). UpgradeRefresh must run
 * after any change to coins, car or ownership so the buttons are repriced. Panel switches go
 * through GameMenuState, which Awake creates if it is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Garage : MonoBehaviour 
{
	public Sprite[] CharBody;
	public Sprite[] CharHead;
	public Sprite[] CharPlaque;
	public Sprite[] CarPlaque;
	public Sprite[] Stars;
	public Text CoinCounter;
	public Text priceSm;
	public Text priceMid;
	public Text priceBig;
	public GameObject[] Cars;
	public GameObject carPosPointer;
	public GameObject ShopButton;
	public Button BuyCarButton;
	public Button ToLvlSelect;
	public Text carCostText;
	Vector3 carPos;
	public Image CharDisplay;
	public Image CarDisplay;
	GameObject Car;
	/// <summary>
	/// Upgrade buttons in the order 4WD, engine, suspension, tires; upgradeLevels and upgradeCosts
	/// use the same indices.
	/// </summary>
	GameObject[] Upgrades = new GameObject[4];
	SpriteRenderer Body;
	SpriteRenderer Head;
	int currChar;
	int currCar;
	public int[] upgradeLevels= new int[4];
	int[] upgradeCosts= new int[4];

	void Awake ()
	{
		// Car 0 is marked owned on every load, and the very first start grants 1000 coins.
		PlayerPrefs.SetInt ("BoughtCar0", 1);
		if (PlayerPrefs.GetInt ("FirstStart", 0) == 0) {
			PlayerPrefs.SetInt("FirstStart",1);
			PlayerPrefs.SetInt("Coins",1000);
		}
		// AddComponent runs the new controller's Awake at once, so NGMS is set before Start calls
		// ChangeState.
		if (FindObjectOfType (typeof(GameMenuState)) == null) {
			GameObject menuControlObject = new GameObject ();
			menuControlObject.name = "GameMenuController";
			menuControlObject.AddComponent<GameMenuState> ();
		}
	}

	void Start () 
	{
		// carPos must be read before ChangeCar, which spawns the car there.
		carPos = carPosPointer.transform.position;
		currChar=PlayerPrefs.GetInt("ChosenChar",0);
		currCar=PlayerPrefs.GetInt("ChosenCar",0);
		ChangeCar(currCar);
		// The Body and Head set by ChangeCar are overwritten here by the first tagged objects in
		// the scene, and the character is then applied again to them.
		Body = GameObject.FindGameObjectWithTag("CharBody").GetComponent<SpriteRenderer>();
		Head = GameObject.FindGameObjectWithTag("CharHead").GetComponent<SpriteRenderer>();
		Upgrades[0]=GameObject.FindGameObjectWithTag("Upgrade4WD");
		Upgrades[1]=GameObject.FindGameObjectWithTag("UpgradeEngine");
		Upgrades[2]=GameObject.FindGameObjectWithTag("UpgradeSusp");
		Upgrades[3]=GameObject.FindGameObjectWithTag("UpgradeTires");
		ChangeChar (currChar);
		RefreshCoins();
		UpgradeRefresh();
		GameMenuState.NGMS.ChangeState(GameMenuState.State.MenuGarage);

	}

	// Update is called once per frame
	void Update () 
	{
		
	}
	void ChangeChar(int charNum)
	{
		// Only the upper bound is checked, so CharHead and CharPlaque must be at least as long as
		// CharBody.
		if (charNum < CharBody.Length) 
		{
			Body.sprite = CharBody[charNum];
			Head.sprite = CharHead[charNum];
			CharDisplay.sprite= CharPlaque[charNum];
			PlayerPrefs.SetInt("ChosenChar",charNum);
		}
	}
	void UpgradeRefresh ()
	{
				upgradeLevels[0]=PlayerPrefs.GetInt ("4WD"+currCar,0);
				upgradeLevels[1]=PlayerPrefs.GetInt ("Engine"+currCar,0);
				upgradeLevels[2]=PlayerPrefs.GetInt ("Suspension"+currCar,0);
				upgradeLevels[3]=PlayerPrefs.GetInt ("Tires"+currCar,0);

		int i = 0;
				// Both branches price a level as currCar*1000 + 1000 + level*1000, shown in
				// thousands. For example, car 1 at level 2 costs 1000+1000+2000 = 4000, shown as
				// 4K. 4WD tops out at level 1 and the others at 3, so Stars needs a sprite for
				// each level from 0 to 3.
				foreach(GameObject upgradeButton in Upgrades){
						Button curr = upgradeButton.GetComponent<Button> ();
						if (i == 0) {
								if (upgradeLevels [0] < 1) {
										Text txt = upgradeButton.GetComponentInChildren<Text> ();
										int currPrice = currCar * 1000 + 1000 + upgradeLevels [i] * 1000;
										string price = currPrice.ToString ();
										if (currPrice >= 1000) {
												price = (currPrice / 1000).ToString () + "K";
										}
										txt.text = price; 
										Image[] starSprite = upgradeButton.GetComponentsInChildren<Image> ();
										foreach (Image starImage in starSprite) {
												if (starImage.gameObject.CompareTag ("UpgradeStars")) {
														starImage.sprite = Stars [upgradeLevels [i]];
												}
										}

										// The button is disabled when the stored coins fall short.
										// The upgrade methods spend without checking, so this is
										// where affordability is enforced.
										if (PlayerPrefs.GetInt ("Coins", 0) < currPrice)
												curr.interactable = false;
										else
												curr.interactable = true;
										upgradeCosts [i] = currPrice;
								} else {
										Text txt = upgradeButton.GetComponentInChildren<Text> ();
										txt.text = "MAX"; 
										Image[] starSprite = upgradeButton.GetComponentsInChildren<Image> ();
										foreach (Image starImage in starSprite) {
												if (starImage.gameObject.CompareTag ("UpgradeStars")) {
														starImage.sprite = Stars [upgradeLevels [i]];
												}
										}
										curr.interactable = false;
								}
						} else {
								if (upgradeLevels [i] < 3) {
										Text txt = upgradeButton.GetComponentInChildren<Text> ();
										int currPrice = currCar * 1000 + 1000 + upgradeLevels [i] * 1000;
										string price = currPrice.ToString ();
										if (currPrice >= 1000) {
												price = (currPrice / 1000).ToString () + "K";
										}
										txt.text = price; 
										Image[] starSprite = upgradeButton.GetComponentsInChildren<Image> ();
										foreach (Image starImage in starSprite) {
												if (starImage.gameObject.CompareTag ("UpgradeStars")) {
														starImage.sprite = Stars [upgradeLevels [i]];
												}
										}
										if (PlayerPrefs.GetInt ("Coins", 0) < currPrice)
												curr.interactable = false;
										else
												curr.interactable = true;
										upgradeCosts [i] = currPrice;
								} else {
										Text txt = upgradeButton.GetComponentInChildren<Text> ();
										txt.text = "MAX"; 
										Image[] starSprite = upgradeButton.GetComponentsInChildren<Image> ();
										foreach (Image starImage in starSprite) {
												if (starImage.gameObject.CompareTag ("UpgradeStars")) {
														starImage.sprite = Stars [upgradeLevels [i]];
												}
										}
										curr.interactable = false;
								}
						}
						// Runs after the price checks so an unowned car's upgrades stay disabled
						// whatever the balance.
						if (PlayerPrefs.GetInt ("BoughtCar" + currCar, 0) != 1)
								curr.interactable = false;
						i++; 
				}
		}
		
	void ChangeCar(int carNum)
	{
		
		if (carNum < Cars.Length) 
		{
			Body=null;
			Head=null;
			// Removes the previous showcase car before spawning the new one at carPos with the
			// prefab's rotation.
			Destroy(Car);
			Car = Instantiate(Cars[carNum], carPos, Cars[carNum].transform.rotation)as GameObject;
			// Body and Head are cleared first so that only the new car's children, found by tag,
			// receive the character sprites.
			foreach( SpriteRenderer temp in Car.GetComponentsInChildren<SpriteRenderer>())
			{	if (temp.gameObject.CompareTag("CharBody")) 
				{ 
					Body = temp;
				}
				if (temp.gameObject.CompareTag("CharHead")) 
				{ 
					Head = temp;
				}
			}
			CarDisplay.sprite=CarPlaque[carNum];
			ChangeChar(currChar);
			PlayerPrefs.SetInt("ChosenCar",carNum);
			// An unowned car shows the buy button and blocks level select. Its price is (50 +
			// 100*(currCar-1))*1000, so car 2 costs 150000 coins.
			if(PlayerPrefs.GetInt("BoughtCar"+carNum,0)!=0){
				BuyCarButton.gameObject.SetActive(false);
				ToLvlSelect.interactable=true;
							
			}else{
				BuyCarButton.gameObject.SetActive(true);
				carCostText.text="Unlock for "+((50+100*(currCar-1))*1000);
				ToLvlSelect.interactable=false;
			}
		}
	}
	public void RefreshCoins()
	{
		CoinCounter.text = PlayerPrefs.GetInt ("Coins", 0).ToString ();
	}
	public void SelectNextCar()
	{
		currCar++;
		// Wraps past the last car back to 0, and UpgradeRefresh then reprices for the new car.
		if (currCar >= Cars.Length) 
			currCar = 0;
		ChangeCar (currCar);
		UpgradeRefresh();
	}
	public void SelectPrevCar()
	{
		currCar--;
		if (currCar < 0)
			currCar = Cars.Length - 1;
		ChangeCar (currCar);
		UpgradeRefresh();
	}
	public void SelectNextChar()
	{
		currChar++;
		if (currChar >= CharBody.Length) 
			currChar = 0;
		ChangeChar (currChar);
	}
	public void SelectPrevChar()
	{
		currChar--;
		if (currChar < 0)
			currChar = CharBody.Length - 1;
		ChangeChar (currChar);
	}
	public void ToLevelSelect()
	{
		GameMenuState.NGMS.ChangeState(GameMenuState.State.MenuLvlSelect);
	}
	public void ToGarage()
	{
		GameMenuState.NGMS.ChangeState(GameMenuState.State.MenuGarage);
		// Brings back the shop button that OpenShop hides.
		ShopButton.SetActive(true);
	}
	public void ToMenu()
	{
		Application.LoadLevel("Menu");
	}
	public void ToLvl1()
	{
		// MenuLoaderObject reads LevelChosen (0 to 2) to pick materials and scale its terrain
		// seed.
		PlayerPrefs.SetInt("LevelChosen",0);
		Application.LoadLevel("Game");
	}
	public void ToLvl2()
	{
		PlayerPrefs.SetInt("LevelChosen",1);
		Application.LoadLevel("Game");
	}
	public void ToLvl3()
	{
		PlayerPrefs.SetInt("LevelChosen",2);
		Application.LoadLevel("Game");
	}
	public void Upgrade4WD()
	{
		// 4WD has a single level, so it is set to 1 rather than incremented; a global flag and a
		// per-car flag are also recorded.
		PlayerPrefs.SetInt("4WD"+currCar,1);
		PlayerPrefs.SetInt("4WDupgraded",1);
		PlayerPrefs.SetInt("4WDupgraded"+currCar,1);
		// The cost comes from the last UpgradeRefresh, so that call must have run for the current
		// car and level.
		int coins = PlayerPrefs.GetInt ("Coins", 0) - upgradeCosts [0];
		PlayerPrefs.SetInt ("Coins", coins);
		RefreshCoins();
		UpgradeRefresh();
	}
	public void UpgradeEngine()
	{
		// Adds one level, and reaching 3 also sets a per-car full flag; suspension and tires
		// follow the same pattern.
		PlayerPrefs.SetInt("Engine"+currCar,PlayerPrefs.GetInt("Engine"+currCar,0)+1);
		PlayerPrefs.SetInt("Engineupgraded",1);
		if(PlayerPrefs.GetInt("Engine"+currCar,0)>=3)
		{
			PlayerPrefs.SetInt("EngineupgradedFull"+currCar,1);
		}
		int coins = PlayerPrefs.GetInt ("Coins", 0) - upgradeCosts [1];
		PlayerPrefs.SetInt ("Coins", coins);
		RefreshCoins();
		UpgradeRefresh();
	}
	public void UpgradeSuspension()
	{
		PlayerPrefs.SetInt("Suspension"+currCar,PlayerPrefs.GetInt("Suspension"+currCar,0)+1);
		PlayerPrefs.SetInt("Suspensionupgraded",1);
		if(PlayerPrefs.GetInt("Suspension"+currCar,0)>=3)
		{
			PlayerPrefs.SetInt("SuspensionupgradedFull"+currCar,1);
		}
		int coins = PlayerPrefs.GetInt ("Coins", 0) - upgradeCosts [2];
		PlayerPrefs.SetInt ("Coins", coins);
		RefreshCoins();
		UpgradeRefresh();
	}
	public void UpgradeTires()
	{
		PlayerPrefs.SetInt("Tires"+currCar,PlayerPrefs.GetInt("Tires"+currCar,0)+1);
		PlayerPrefs.SetInt("Tiresupgraded",1);
		if(PlayerPrefs.GetInt("Tires"+currCar,0)>=3)
		{
			PlayerPrefs.SetInt("TiresupgradedFull"+currCar,1);
		}
		int coins = PlayerPrefs.GetInt ("Coins", 0) - upgradeCosts [3];
		PlayerPrefs.SetInt ("Coins", coins);
		RefreshCoins();
		UpgradeRefresh();
	}
	public void BuyCar()
	{
		// For example, car 1 costs (50 + 0)*1000 = 50000 coins. Nothing happens when the balance
		// is short.
		if(PlayerPrefs.GetInt("Coins",0)>=(50+100*(currCar-1))*1000){
			PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins",0)-(50+100*(currCar-1))*1000);
			PlayerPrefs.SetInt("BoughtCar"+currCar,1);
			ToLvlSelect.interactable=true;
			BuyCarButton.gameObject.SetActive(false);
			RefreshCoins();
			// Repricing now that the car is owned lets its upgrade buttons become interactable.
			UpgradeRefresh();
		}
	}
	public void OpenShop()
	{
		GameMenuState.NGMS.ChangeState(GameMenuState.State.MenuShop);								
		ShopButton.SetActive(false);
	}
	public void InitPrices(string pricesmall, string pricemid, string pricebig, string descSmall, string descMid, string descBig)
	{
		// Each label shows a fixed coin amount above the supplied price string.
		priceSm.text = "10.000 Coins\n" + pricesmall;
		priceMid.text = "50.000 Coins\n" + pricemid;
		priceBig.text = "500.000 Coins\n" + pricebig;
	}


}
