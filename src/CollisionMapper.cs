/*
 * Builds the level's collision map from the bounds of this object's mesh renderer. Start takes the
 * map from the level manager and sets its base to the minimum x and z of the bounds. It then
 * probes every whole-number cell inside the bounds for solid colliders and marks the empty cells
 * free. Finally it initializes the crystal group data.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollisionMapper : MonoBehaviour {

	public float x;
	public float y;
	public float z;
	private List<Vector3> lista;

	private Mesh mesh;
	private Bounds bounds;

	private CLevelManager levelManager;
	private CollisionMap map;
	private int baseHorizontal;
	private int baseVertical;

	// Use this for initialization
	void Start () {
		
		levelManager = CGameManager.instanceLevelManager();
		map = levelManager.map;
		MeshRenderer meshRenderer = this.GetComponent<MeshRenderer>();
		bounds = meshRenderer.bounds;
		// The cast truncates toward zero; the bounds must span at most 128 units per axis for
		// every cell index to fit the map's array.
		baseHorizontal = (int)bounds.min.x;
		baseVertical = (int)bounds.min.z;
		map.setBase(baseHorizontal,baseVertical);
		this.generateGizmos();

		// Runs only after the map has been filled.
		CrystalsGroupData.initialize();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private bool isPositionEmpty(float x, float z) {
		// The probe is a sphere of radius 0.5 at height 2; triggers are ignored, and any other
		// collider marks the cell as blocked.
		Collider[] colliders = Physics.OverlapSphere(new Vector3(x, 2, z), 0.5f);
		foreach(Collider cld in colliders) {
			if(!cld.isTrigger) {
				return false;
			}
		}
		return true;
	}

	void OnDrawGizmos(){
	}

    /// <summary>
    /// Generates the gizmos.
    /// </summary>
	private void generateGizmos(){
		for(int z=(int)bounds.min.z; z<(int)bounds.max.z; z++){
			for(int x=(int)bounds.min.x; x<(int)bounds.max.x; x++){
				// Example: with base x -10 and base z 5, cell (-8, 7) gives index 2 + 2*128 = 258.
				int index = (x-baseHorizontal)+((z-baseVertical)*128);
                if(this.isPositionEmpty(x,z)) {
					// Only free cells are written; the rest keep the blocked value set by clear.
					map.set(index, false);
				}
			}
		}
	}
	
    /// <summary>
    /// Draws the gizmos.
    /// </summary>
	private void drawGizmos(){
		for(int i=0; i<lista.Count; i++){
			GameObject cubo = GameObject.CreatePrimitive(PrimitiveType.Cube);
			cubo.transform.position = lista[i];
		}
	}
	
	/// <summary>
	/// Prints one row per z, using X for a blocked cell and a space for a free one.
	/// </summary>
	private void printMap() {
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		for(int j = 0; j < 128; j++) {
			for(int i = 0; i < 128; i++) {
				int idx = i + (j * 128);
				if(map.get(idx)) {
					sb.Append("X");
				} else {
					sb.Append(" ");
				}
			}
			sb.Append("\n");
		}
		Debug.Log(sb.ToString());
	}
}
