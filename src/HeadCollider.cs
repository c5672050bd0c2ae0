/*
 * Ends the run through the Player object's CarControl.GameEnd when this collider hits anything
 * tagged ground.
 */
using UnityEngine;

public class HeadCollider : MonoBehaviour 
{
	CarControl mainScript;
	// Use this for initialization
	void Start () {
		mainScript=GameObject.FindGameObjectWithTag("Player").GetComponent<CarControl>();	
	}
	void OnCollisionEnter2D (Collision2D coll)
	{
				if (coll.collider.gameObject.CompareTag ("ground")) { 
						mainScript.GameEnd ();
				}
	}
}
