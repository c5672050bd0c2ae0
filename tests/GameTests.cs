/*
 * Each test starts a level and either reports a head collision through Host.Hit or moves the car
 * with DriveTo, then checks the run state, the menus, the time scale or the terrain chunks found
 * by the "ground" tag.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using State = GameMenuState.State;

/// <summary>The game scene: terrain chunks, their removal and the crash.</summary>
public class GameTests : SceneTest
{
	/// <summary>
	/// The stub's tag lookup keeps creation order, so Chunks()[1] is the newer chunk.
	/// </summary>
	static GameObject[] Chunks()
	{
		return GameObject.FindGameObjectsWithTag("ground");
	}

	[Fact]
	public void HeadTouchingTheGroundLosesTheRun()
	{
		StartLevel(0);
		Assert.Equal(State.Normal, GameMenuState.NGMS.getState());
		Host.Hit("ground");
		Assert.Equal(State.Lost, GameMenuState.NGMS.getState());
		Assert.True(GameMenuState.NGMS.EndgameMenu.activeSelf);
		Assert.False(GameMenuState.NGMS.GameMenu.activeSelf);
		Assert.Equal("Try again!", EndText());
		Assert.Equal(0.5f, Time.timeScale);
	}

	[Fact]
	public void HeadTouchingAnythingElseChangesNothing()
	{
		StartLevel(0);
		Host.Hit("Coin");
		Assert.Equal(State.Normal, GameMenuState.NGMS.getState());
		Assert.False(GameMenuState.NGMS.EndgameMenu.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TerrainChunkHasRoadColliderMeshTenCoinsAndFuel()
	{
		StartLevel(0);
		GameObject chunk = Chunks().Single();
		LineRenderer road = chunk.GetComponent<LineRenderer>();
		Assert.Equal(200, road.positions.Length);
		Assert.Equal("Road0", road.material.name);
		Assert.Equal(200, chunk.GetComponent<EdgeCollider2D>().points.Length);
		Assert.Equal("Ground", chunk.GetComponent<EdgeCollider2D>().sharedMaterial.name);
		Assert.Equal(400, chunk.GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.Equal("Ground0", chunk.GetComponent<MeshRenderer>().material.name);
		Vector3 up = new Vector3(0, 2, 0);
		GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin").OrderBy(c => c.transform.position.x).ToArray();
		Assert.Equal(10, coins.Length);
		for (int i = 0; i < coins.Length; i++)
			Assert.Equal(road.positions[25 + 5 * i] + up, coins[i].transform.position);
		Assert.Equal(road.positions[100] + up, GameObject.FindGameObjectWithTag("Fuel").transform.position);
	}

	[Theory]
	[InlineData(1, "Ice")]
	[InlineData(2, "Ground")]
	public void OnlyTheSecondLevelIsIce(int level, string material)
	{
		StartLevel(level);
		GameObject chunk = Chunks().Single();
		Assert.Equal(material, chunk.GetComponent<EdgeCollider2D>().sharedMaterial.name);
		Assert.Equal("Road" + level, chunk.GetComponent<LineRenderer>().material.name);
		Assert.Equal("Ground" + level, chunk.GetComponent<MeshRenderer>().material.name);
	}

	[Fact]
	public void NextChunkComesWhenLessThan66UnitsAreLeftAhead()
	{
		StartLevel(0);
		// With the road ending at 199, where the next chunk begins, x 133 leaves exactly 66 ahead
		// and nothing spawns; at 134 only 65 are left and the chunk appears.
		DriveTo(133);
		Assert.Single(Chunks());
		DriveTo(134);
		Assert.Equal(2, Chunks().Length);
		Assert.Equal(199, Chunks()[1].GetComponent<LineRenderer>().positions[0].x);
	}

	[Fact]
	public void ChunkIsRemovedOnceTheCarIs50UnitsPastItsEnd()
	{
		StartLevel(0);
		DriveTo(134);
		Mesh mesh = Chunks()[0].GetComponent<MeshFilter>().mesh;
		// Past the end at 199, x 248 is 49 units on and keeps both chunks; 249 is 50 and removes
		// the first.
		DriveTo(248);
		Assert.Equal(2, Chunks().Length);
		DriveTo(249);
		Assert.Equal(199, Chunks().Single().GetComponent<LineRenderer>().positions[0].x);
		// A destroyed mesh compares equal to null, so this checks the mesh went with its chunk.
		Assert.True(mesh == null);
	}
}
