using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from cleared PlayerPrefs and a freshly loaded "Menu" scene, built by the example.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		PlayerPrefs.DeleteAll();
		if (GameMenuState.NGMS != null)
			Object.Destroy(GameMenuState.NGMS.gameObject);
		Host.Register();
		Load("Menu");
	}

	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Application.Frame();
	}

	protected static void StartLevel(int level)
	{
		if (level == 0) Host.garage.ToLvl1();
		if (level == 1) Host.garage.ToLvl2();
		if (level == 2) Host.garage.ToLvl3();
		Application.Frame();
	}

	protected static void DriveTo(float x)
	{
		Host.car.transform.position = new Vector3(x, 0, 0);
		Application.Frame();
	}

	protected static string EndText()
	{
		return GameObject.FindGameObjectWithTag("EndgameText").GetComponent<Text>().text;
	}
}
