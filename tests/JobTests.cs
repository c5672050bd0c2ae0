using System.Linq;
using UnityEngine;
using Xunit;

// The engine keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from cleared PlayerPrefs and a freshly loaded "Menu" scene, built by the example.
/// </summary>
public class JobTests
{
	public JobTests()
	{
		PlayerPrefs.DeleteAll();
		if (GameMenuState.NGMS != null)
			Object.Destroy(GameMenuState.NGMS.gameObject);
		Host.Register();
		Application.LoadLevel("Menu");
		Application.Frame();
	}

	static void StartLevel(int level)
	{
		if (level == 0) Host.garage.ToLvl1();
		if (level == 1) Host.garage.ToLvl2();
		if (level == 2) Host.garage.ToLvl3();
		Application.Frame();
	}

	[Fact]
	public void HeadTouchingTheGroundLosesTheRun()
	{
		StartLevel(0);
		Assert.Equal(GameMenuState.State.Normal, GameMenuState.NGMS.getState());
		GameObject ground = new GameObject { tag = "ground" };
		Host.head.SendMessage("OnCollisionEnter2D", new Collision2D { collider = ground.AddComponent<EdgeCollider2D>() });
		Assert.Equal(GameMenuState.State.Lost, GameMenuState.NGMS.getState());
		Assert.Equal("Try again!", GameObject.FindGameObjectWithTag("EndgameText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(0.5f, Time.timeScale);
	}

	[Fact]
	public void TerrainChunkHasRoadColliderMeshTenCoinsAndFuel()
	{
		StartLevel(0);
		GameObject chunk = GameObject.FindGameObjectsWithTag("ground").Single();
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
}
