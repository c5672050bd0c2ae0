/*
 * Keeps one persistent menu controller that survives scene loads, plays looping background music,
 * and switches UI panels and time scale by state. Other scripts create it when it is absent and
 * then call ChangeState through the static NGMS reference. After each scene load Init finds the
 * panels again by tag, so the state passed must suit the scene now loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class GameMenuState : MonoBehaviour
{
	public enum State:int {Normal, MenuGarage, MenuLvlSelect, MenuShop, Paused, Won, LostWithRecord, Lost};
	public static GameMenuState NGMS;
	public AudioSource audio; 
	AudioClip bgMusic;
	public State state;
	public GameObject GameMenu;
	public GameObject PauseMenu;
	public GameObject EndgameMenu;
	public GameObject RecordLabel;
	public GameObject CarSelect;
	public GameObject LvlSelect;
	public GameObject Shop;
	Text EndText;
	void Awake()
	{
		bgMusic = Resources.Load("Itty Bitty 8 Bit") as AudioClip;
		// A second copy removes only itself. The rest of Awake still runs, and because Init writes
		// through NGMS it refreshes the panels of the surviving instance.
		if(NGMS != null)
		{
			Destroy(this);
		}
		if(NGMS==null)
		{	
			NGMS=this;
			audio=gameObject.AddComponent<AudioSource>();
			audio.clip=bgMusic;
			audio.volume=0.4f;
			audio.loop=true;
			// Toggling the new source makes its default play-on-awake start the clip just
			// assigned.
			audio.enabled=false;
			audio.enabled=true;
		}
		DontDestroyOnLoad(this);
		Init();
	}
	void OnLevelWasLoaded()
	{
		Init();
	}
	void Start () {
		
	}
	void Init()
	{
		// FindGameObjectWithTag yields null for tags absent from the current scene, and the end
		// text is looked up only when the end-game panel exists.
		NGMS.GameMenu=GameObject.FindGameObjectWithTag("GameMenu");
		NGMS.PauseMenu=GameObject.FindGameObjectWithTag("PauseMenu");
		NGMS.EndgameMenu = GameObject.FindGameObjectWithTag ("EndgameMenu");
		if(NGMS.EndgameMenu!=null)
		NGMS.EndText=GameObject.FindGameObjectWithTag("EndgameText").GetComponent<Text>();
		NGMS.RecordLabel = GameObject.FindGameObjectWithTag ("RecordLabel");
		NGMS.CarSelect = GameObject.FindGameObjectWithTag ("CarSelectMenu");
		NGMS.LvlSelect = GameObject.FindGameObjectWithTag ("LevelSelectMenu");
		NGMS.Shop = GameObject.FindGameObjectWithTag ("Shop");
	}
	public void ChangeState(State newState)
	{
		state = newState;
		// Menu cases touch only the garage panels, with only Shop null-checked; the other cases
		// touch only in-level panels. End states run at half speed with a 0.01 fixed step: 0.01
		// game seconds at scale 0.5 is 0.02 real seconds, the same real physics rate as Normal.
		switch(newState)
		{case State.Normal: GameMenu.SetActive (true);PauseMenu.SetActive(false);RecordLabel.SetActive(false);EndgameMenu.SetActive(false);Time.timeScale=1;Time.fixedDeltaTime=0.02f;break;
		case State.MenuGarage:CarSelect.SetActive(true);LvlSelect.SetActive(false);if(Shop!=null)Shop.SetActive(false);Time.timeScale=1;Time.fixedDeltaTime=0.02f;break;
		case State.MenuLvlSelect:CarSelect.SetActive(false);LvlSelect.SetActive(true);if(Shop!=null)Shop.SetActive(false);Time.timeScale=1;Time.fixedDeltaTime=0.02f;break;
		case State.MenuShop:CarSelect.SetActive(false);LvlSelect.SetActive(false);if(Shop!=null)Shop.SetActive(true);Time.timeScale=1;Time.fixedDeltaTime=0.02f;break;
		case State.Paused: GameMenu.SetActive (false);PauseMenu.SetActive(true);RecordLabel.SetActive(false);EndgameMenu.SetActive(false);Time.timeScale=0;break;
		case State.Won: GameMenu.SetActive (false);PauseMenu.SetActive(false);RecordLabel.SetActive(true);EndgameMenu.SetActive(true);Time.timeScale=0.5f;Time.fixedDeltaTime=0.01f;EndText.text="Outstanding!";break;
		case State.Lost: GameMenu.SetActive (false);PauseMenu.SetActive(false);RecordLabel.SetActive(false);EndgameMenu.SetActive(true);Time.timeScale=0.5f;Time.fixedDeltaTime=0.01f;EndText.text="Try again!";break;
		case State.LostWithRecord:GameMenu.SetActive (false);PauseMenu.SetActive(false);RecordLabel.SetActive(true);EndgameMenu.SetActive(true);Time.timeScale=0.5f;Time.fixedDeltaTime=0.01f;EndText.text="Well done!";break;
		}
	}
	public State getState()
	{return state;}
}
