using UnityEngine;

/// <summary>
/// The player's car. A run starts in State.Normal, and GameEnd, called by HeadCollider when the
/// driver's head touches the ground, ends it in State.Lost.
/// </summary>
public class CarControl : MonoBehaviour 
{
	void Start () 
	{
		GameMenuState.NGMS.ChangeState(GameMenuState.State.Normal);
	}
	public void GameEnd()
	{
		GameMenuState.NGMS.ChangeState(GameMenuState.State.Lost);
	}
}
