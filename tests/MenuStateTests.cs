/*
 * Tests of the GameMenuState reached through NGMS: one instance that keeps its looping music
 * across scene loads, one made when Game loads without it, and the menus, time scale and fixed
 * step each state sets.
 */
using UnityEngine;
using Xunit;
using State = GameMenuState.State;

/// <summary>The menu controller: one instance, its music, its states.</summary>
public class MenuStateTests : SceneTest
{
	[Fact]
	public void OneMenuControllerPlaysTheMusicAndIsKeptAcrossLoads()
	{
		GameMenuState menu = GameMenuState.NGMS;
		Assert.Equal("GameMenuController", menu.gameObject.name);
		// The stub's Resources.Load gives a clip only when a matching file lies under Resources
		// beside the program, so this assertion needs that file.
		Assert.Equal("Itty Bitty 8 Bit", menu.audio.clip.name);
		Assert.True(menu.audio.isPlaying);
		Assert.True(menu.audio.loop);
		Assert.Equal(0.4f, menu.audio.volume);
		StartLevel(0);
		Assert.True(menu.GameMenu != null);
		Load("Menu");
		Assert.Same(menu, GameMenuState.NGMS);
		Assert.True(menu.CarSelect != null);
		Assert.True(menu.audio.isPlaying);
	}

	[Fact]
	public void GameStartedWithoutAMenuControllerMakesOne()
	{
		// The destroyed controller still sits in NGMS but compares equal to null before Game
		// loads.
		Object.Destroy(GameMenuState.NGMS.gameObject);
		Load("Game");
		Assert.True(GameMenuState.NGMS != null);
		Assert.Equal(State.Normal, GameMenuState.NGMS.getState());
	}

	[Fact]
	public void SecondMenuControllerDestroysItselfAndTheFirstKeepsItsMusic()
	{
		GameMenuState first = GameMenuState.NGMS;
		// A bare active object, so the new controller wakes at once inside AddComponent.
		GameObject second = new GameObject();
		second.AddComponent<GameMenuState>();
		Assert.Same(first, GameMenuState.NGMS);
		Assert.Null(second.GetComponent<GameMenuState>());
		Assert.Null(second.GetComponent<AudioSource>());
		Assert.True(first.audio.isPlaying);
	}

	[Fact]
	public void GarageStatesShowTheirMenu()
	{
		GameMenuState menu = GameMenuState.NGMS;
		menu.ChangeState(State.MenuShop);
		Assert.Equal(State.MenuShop, menu.getState());
		Assert.Equal(new[] { false, false, true }, new[] { menu.CarSelect.activeSelf, menu.LvlSelect.activeSelf, menu.Shop.activeSelf });
		menu.ChangeState(State.MenuLvlSelect);
		Assert.Equal(new[] { false, true, false }, new[] { menu.CarSelect.activeSelf, menu.LvlSelect.activeSelf, menu.Shop.activeSelf });
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
	}

	/// <summary>
	/// Paused stops time with scale 0; the end states halve both the time scale and the fixed step
	/// and show the record label; the text is checked only when the end menu shows.
	/// </summary>
	[Theory]
	[InlineData(State.Paused, false, true, false, 0f, 0.02f, null)]
	[InlineData(State.Won, true, false, true, 0.5f, 0.01f, "Outstanding!")]
	[InlineData(State.LostWithRecord, true, false, true, 0.5f, 0.01f, "Well done!")]
	public void GameStatesShowTheirMenusSpeedAndText(State state, bool record, bool pause, bool end, float scale, float step, string text)
	{
		StartLevel(0);
		GameMenuState menu = GameMenuState.NGMS;
		menu.ChangeState(state);
		Assert.Equal(new[] { false, pause, record, end }, new[] { menu.GameMenu.activeSelf, menu.PauseMenu.activeSelf, menu.RecordLabel.activeSelf, menu.EndgameMenu.activeSelf });
		Assert.Equal(scale, Time.timeScale);
		Assert.Equal(step, Time.fixedDeltaTime);
		if (end)
			Assert.Equal(text, EndText());
	}
}
