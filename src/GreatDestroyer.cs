using UnityEngine;

public class GreatDestroyer : MonoBehaviour 
{
	GameObject Car;
	public Vector3 lastpoint;
	// Use this for initialization
	void Start () 
	{
		Car = GameObject.FindGameObjectWithTag ("Car");	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Removes a terrain chunk once the car is 50 units past its end point.
		// The chunk's mesh is not destroyed with it, so it goes too.
		if (Car.transform.position.x - lastpoint.x >= 50)
		{
			Destroy (gameObject.GetComponent<MeshFilter> ().mesh);
			Destroy (gameObject);
		}
	
	}

}
