/*
 * Generates endless terrain in 200-point chunks ahead of the car. When too little track remains,
 * FixedUpdate calls PathCreate. PathCreate takes heights from GenerateLevelFromSeed, which also
 * advances lastPoint and steepness. It then builds a line, an edge collider and a filled mesh,
 * spawns coins and fuel, and attaches GreatDestroyer so the chunk is removed later. The chosen
 * level picks the materials, ice physics and seed range.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuLoaderObject : MonoBehaviour 
{
	public int levelSeed=0;
	GameObject Car;
	bool creating = false;
	bool creationInProgress = false;
	int lvlChosen;
	int iterations;
	Vector3 lastPoint = Vector3.zero;
	public Material[] RoadMat;
	public Material[] GroundMat;
	public PhysicsMaterial2D Ground;
	public PhysicsMaterial2D Ice;
	int arraylength;
	float minY;
	float diffLvl = 0;

	public GameObject fuel;
	public GameObject coin;

	void Awake ()
	{
		arraylength = 200;

		// Set by the garage's level buttons. It indexes RoadMat and GroundMat, so both need an
		// entry for each level.
		lvlChosen = PlayerPrefs.GetInt ("LevelChosen", 0);

		if (FindObjectOfType (typeof(GameMenuState)) == null) {
			GameObject menuControlObject = new GameObject ();
			menuControlObject.name = "GameMenuController";
			menuControlObject.AddComponent<GameMenuState> ();
			iterations = 0;	
				}
		}

	void Start () {
		Car = GameObject.FindGameObjectWithTag ("Car");	



	}

	void FixedUpdate () {
		// arraylength / 3 is integer division, 200 / 3 = 66 units; the creating flag keeps a
		// second request from starting before the first finishes.
		if ((!creating) && (lastPoint.x - Car.transform.position.x	< arraylength / 3)) 
		{		
			creating = true;
			PathCreate (lvlChosen); 	
		}

}

	void PathCreate (int seed)
	{
		if (!creationInProgress) {
			creationInProgress=true;
			minY=0;
						Vector3[] groundpoints = new Vector3[arraylength];
						Vector3[] groundpointsActual = new Vector3[arraylength];
						Vector3[] coinPositions=new Vector3[10];
			Vector3 spawnHeight=new Vector3(0,5f,0);
						int i = 0;
			int k=0;
						// The seed is 200 to 332 times level+1, so at most 996, which always falls
						// in the first range of GenerateLevelFromSeed. The 5-unit lift is added
						// only to the copied points, not to lastPoint.
						groundpoints = GenerateLevelFromSeed (Random.Range (200, 333) * (lvlChosen + 1));
						foreach (Vector3 point in groundpoints) {
								groundpointsActual [i] = groundpoints [i] + spawnHeight;
				// minY starts at 0, so the mesh floor (minY - 15) is at or below -15.
				minY=Mathf.Min(groundpointsActual[i].y,minY);
				// Coins go on every fifth point starting at 25. The cap of ten, one for each
				// slot, is reached at point 70.
				if((i%5==0)&&(i!=0)&&(k<10)&&((i>20&&i<80)||(i>120&&i<190))){
					coinPositions[k] = new Vector3(groundpointsActual[i].x,groundpointsActual[i].y+2,groundpointsActual[i].z);
					k++;
				}
								
				i++;
						}
						Vector2[] pointscol = new Vector2[groundpointsActual.GetLength (0)];
			i = 0;
						int n = 0;
						Vector3[] verts = new Vector3[arraylength*2];

						List<int> triangles = new List<int> ();

						foreach (Vector3 point in groundpointsActual) {
								pointscol [i] = point;
				// Each point adds a surface vertex and a floor vertex, both at z+10, behind the
				// line. From the second pair on, two triangles join each pair to the previous one.
				verts[n] = new Vector3(point.x,point.y,point.z+10f);
				verts[n+1] = new Vector3(point.x,minY-15f,point.z+10f);
				if(n>=2){
						triangles.Add(n);
						triangles.Add(n-1);
						triangles.Add(n-2);
						
						triangles.Add(n);
						triangles.Add(n+1);
						triangles.Add(n-1);
					}
								i++;
				n+=2;
						}
						GameObject ContainerObj = new GameObject ();
						ContainerObj.name = "pathContainer";
						ContainerObj.tag = "ground";
						ContainerObj.transform.position = Vector3.zero;
						LineRenderer lineRenderer = ContainerObj.AddComponent<LineRenderer> ();
						EdgeCollider2D col = ContainerObj.AddComponent<EdgeCollider2D> ();
						MeshFilter filter = ContainerObj.AddComponent<MeshFilter> ();
						MeshRenderer renderer=ContainerObj.AddComponent<MeshRenderer>();
						GreatDestroyer destroyer =ContainerObj.AddComponent<GreatDestroyer>();
						// GenerateLevelFromSeed has already moved lastPoint, so this is the new
						// chunk's end, and the chunk goes once the car is 50 units past it.
						destroyer.lastpoint=lastPoint;
						lineRenderer.SetVertexCount (groundpointsActual.Length);
						lineRenderer.SetPositions (groundpointsActual);
						lineRenderer.SetWidth (0.3f, 0.3f);
						lineRenderer.material=RoadMat[lvlChosen];
							col.points = pointscol;
			if(lvlChosen==1)
			{
				col.sharedMaterial=Ice;
			}
			else{
				col.sharedMaterial=Ground;
			}
						
			renderer.material=GroundMat[lvlChosen];

			Mesh msh = new Mesh();
			filter.mesh=msh;
			msh.vertices = verts;
			msh.triangles = triangles.ToArray();
			Vector2[] uvs = new Vector2[verts.Length];
			for (int j=0; j<uvs.Length; j++) {
				// UVs are the world x and y, so the ground texture tiles seamlessly across chunks.
				uvs[j]=new Vector2(verts[j].x,verts[j].y);
			}
			msh.uv=uvs;
			msh.RecalculateNormals();
			iterations++;
			creating=false;
			
			foreach (Vector3 pos in coinPositions){
				Instantiate(coin,pos,coin.transform.rotation);
			}
			// One fuel pickup per chunk, 2 units above its middle point.
			Instantiate(fuel,new Vector3(groundpointsActual[100].x,groundpointsActual[100].y+2,groundpointsActual[100].z),fuel.transform.rotation);
			creationInProgress=false;
		}
	}

	Vector3[] GenerateLevelFromSeed (int seed)
	{
		Vector3[] path=new Vector3[arraylength];
		// The first range splits the chunk into i segments between i+1 random control heights. The
		// first height is fixed at 0 so each chunk begins near lastPoint's height. For example,
		// seed 300 gives i = 300/53 + 1 = 6.
		if (seed > 0 && seed <= 1000) 
		{
			int i = seed / 53 +1;
			float[] HeightMod = new float[i+1];
			int k = 0;
			foreach (float temp in HeightMod) 
			{
				HeightMod [k] = Random.Range (-0.5f, 0.5f);
				k++;
			}
			HeightMod [0] = 0f;
			float a = 3f;
			float b = -2f;
			k = 1;
			int j = 0;
			foreach (Vector3 temp in path) {
				// With i = 6, distMod is 33.33: at j = 34, k becomes 2 and x = (34-33.33)/33.33,
				// about 0.02. k never passes i, so HeightMod's i+1 entries suffice.
				float distMod = arraylength / (float)i;
				if (j > distMod * k)
					k++;
				float x = (j - distMod * (k -1))/ (distMod * k - distMod * (k -1));
				// 3x³ - 2x² goes from 0 at x = 0 to 1 at x = 1, blending HeightMod[k-1] into
				// HeightMod[k]. The result is scaled by 8 + diffLvl, a sine ripple and noise are
				// added, and x continues on from lastPoint.
				path [j] = new Vector3 (j+lastPoint.x, ((HeightMod [k]- HeightMod[k - 1]) * (a * Mathf.Pow (x, 3) + b * Mathf.Pow (x, 2))+ HeightMod [(k - 1)]) * (8f+diffLvl)+Mathf.Sin(j + Random.Range(-0.5f,0.5f)) /4+ Random.Range(-0.1f,0.1f), -5);
				path[j]=path[j]+new Vector3(0,lastPoint.y,0);
				j++;
			}

		}    
		if (seed >= 1001 && seed <= 1100) {
			seed -= 1000;
			int i = seed / 53;
			float[] HeightMod = new float[i];
			int k = 0;
			foreach (float tem in HeightMod) {
				HeightMod [k] = Random.Range (-0.5f, 0.5f);
				k++;
			}
			HeightMod [0] = 0f;
			float a = 3f;
			float b = -2f;
			k = 1;
			int j = 0;
			foreach (Vector3 tem in path) {
				if (j > arraylength / (float)(i - 1) * (k - 1))
					k++;
								float x = j - arraylength / (float)(i - 1) * (k - 1);
				path [j] = new Vector3 (j+lastPoint.x, ((HeightMod [k] - HeightMod [(k - 1)]) * (a * Mathf.Pow (x, 3) + b * Mathf.Pow (x, 2) - Mathf.Abs (x - 100))) + HeightMod [(k - 1)], -5);
				path[j]=path[j]+new Vector3(0,lastPoint.y,0);
				j++;
			}
			}
		// Only a chunk that moved forward updates lastPoint and raises diffLvl by 0.5, so the
		// first chunk uses scale 8 and the next 8.5.
		if (path[arraylength - 1].x>lastPoint.x)
		{
			lastPoint=path[arraylength - 1];
			diffLvl+=0.5f;
		}
		return path;
	}
}
