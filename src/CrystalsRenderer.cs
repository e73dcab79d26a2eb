/*
 * Draws up to 256 crystals as sprite quads in one mesh that Start allocates and indexes once. Each
 * Update reads the item manager's crystal list and hides free slots with transparent colors. For
 * active crystals it picks a sprite-sheet cell from the crystal's state and animation time, then
 * rewrites positions, UVs and colors. A static pause flag skips the whole update. The pickup sound
 * starts for at most one crystal per frame, gated by each crystal's countdown.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrystalsRenderer : MonoBehaviour {

	/// <summary>
	/// Each crystal takes 4 vertices and 6 indices, giving 1024 vertices and 1536 indices; Update
	/// reads the crystal list up to index 255, so it must hold at least this many entries.
	/// </summary>
	private const int MAX_CRYSTALS = 256;
	
	public static bool bPause = false;
	
	CItemManager itemManager;
	CSoundManager _hSoundManager = null;
	CProfile _hProfile = null;
	
	float					timer;
	Mesh					mesh;
	Vector3[]				vertices;
	Color32[]				colors;
	Vector2[]				uvs;
	bool					UpdateCrystals, UpdateInvisibleCrystals;
	/// <summary>
	/// Free slots keep their stale vertices but draw nothing because all four corners are fully
	/// transparent.
	/// </summary>
	Color32 				INVISIBLE = new Color(0, 0, 0, 0);

	void Start() {
		_hProfile = CProfile.Instance;
		_hSoundManager = CGameManager.instanceSoundManager();
		itemManager = CGameManager.instanceItemManager();	
		
		mesh = GetComponent<MeshFilter>().mesh;
		vertices = new Vector3[MAX_CRYSTALS * 4];
		colors = new Color32[MAX_CRYSTALS * 4];
		uvs = new Vector2[MAX_CRYSTALS * 4];
		mesh.vertices = vertices;
		mesh.colors32 = colors;
		mesh.uv = uvs;
		// Spans -100 to 100 on X and Z with zero height.
		mesh.bounds = new Bounds(Vector3.zero, new Vector3(200f, 0, 200f));

		var bulletIndices = new int[MAX_CRYSTALS * 6];
		// Quad vertices v..v+3 form triangles (v, v+1, v+3) and (v+1, v+2, v+3); for the second
		// crystal, v is 4, giving 4,5,7 and 5,6,7.
		for (int i = 0, v = 0; i < bulletIndices.Length; i += 6, v += 4) {
			bulletIndices[i] = v;
			bulletIndices[i + 1] = v + 1;
			bulletIndices[i + 2] = v + 3;
			bulletIndices[i + 3] = v + 1;
			bulletIndices[i + 4] = v + 2;
			bulletIndices[i + 5] = v + 3;
		}
		mesh.SetIndices(bulletIndices, MeshTopology.Triangles, 0);
		
		// Static fields keep their value across scene loads, so this clears a pause left over from
		// an earlier instance.
		CrystalsRenderer.bPause = false;
	}

	void Update() {
		if (CrystalsRenderer.bPause)
			return;
			
		float deltaTime = Time.deltaTime;
		bool soundCrystalEnable = false;
		timer -= deltaTime;

		List<Crystal> crystals = itemManager.getCrystals();
		int vertexCount = 0, invisibleCrystalCounter = 0;
		UpdateCrystals = false;
		for (int i = 0; i < MAX_CRYSTALS; i++) {
			Crystal crystal = crystals[i];

			if (crystal.isFree()) {
				colors[vertexCount++] = INVISIBLE;
				colors[vertexCount++] = INVISIBLE;
				colors[vertexCount++] = INVISIBLE;
				colors[vertexCount++] = INVISIBLE;
				invisibleCrystalCounter++;
				continue;
			}

			UpdateCrystals = true;
			UpdateInvisibleCrystals = true;
			Color32 color = new Color(1, 1, 1, crystal.getAlpha());
			float heightOffset;
			float animationTime = crystal.getAnimationTime();
			int uStep, vStep;
			float scaleFileSprite = 1.5f;
			
			// Each active crystal's sound timer counts down every frame, and reaching zero lets it
			// trigger the sound again.
			crystal.setTimeSound(crystal.getTimeSound() - deltaTime);
			if (crystal.getTimeSound() <= 0f)
				crystal.setPlayingSound(false);
				
			if (crystal.getState() == Crystal.STATE.PICKUP) {
				if (!crystal.IsPlayingSound() && crystal.getTimeSound() <= 0f && !soundCrystalEnable) {
					// Solo suena de uno en uno 
					soundCrystalEnable = true;
					_hSoundManager.playSound(CSoundManager.SOUND.SND_CRYSTAL, this.transform.position, _hProfile.getSoundVol());
					crystal.setPlayingSound(true);
					crystal.setTimeSound(_hSoundManager.GetDurationSound(CSoundManager.SOUND.SND_CRYSTAL));
				}
				heightOffset = 0.5f;
				scaleFileSprite = 2.0f;
				// Pickup frames use 8 cells per row below V 0.5; for example, time 10.7 gives
				// column 2, row 1.
				uStep = (int) animationTime % 8;
				vStep = ((int) animationTime) / 8;
			}
			else {
				heightOffset = 1f;
				// Idle frames use 4 columns from the top of the sheet; time 5 gives U 0.125–0.25
				// and V 0.75–0.875.
				uStep = (int) animationTime % 4;
				vStep = ((int) animationTime) / 4;
			}
			
			Vector3 v = crystal.getPosition();
			// The bottom edge rests at y 0 on the crystal's z, and the top edge is raised and
			// pushed back by the scale, giving a tilted quad twice the scale wide.
			vertices[vertexCount] = new Vector3(v.x + scaleFileSprite, 0, v.z);
			uvs[vertexCount] = new Vector2((uStep + 1) * 0.125f, heightOffset - (vStep + 1) * 0.125f);
			colors[vertexCount++] = color;
			vertices[vertexCount] = new Vector3(v.x - scaleFileSprite, 0, v.z);
			uvs[vertexCount] = new Vector2((uStep + 0) * 0.125f, heightOffset - (vStep + 1) * 0.125f);
			colors[vertexCount++] = color;

			vertices[vertexCount] = new Vector3(v.x - scaleFileSprite, scaleFileSprite, v.z + scaleFileSprite);
			uvs[vertexCount] = new Vector2((uStep + 0) * 0.125f, heightOffset - (vStep + 0) * 0.125f);
			colors[vertexCount++] = color;
			vertices[vertexCount] = new Vector3(v.x + scaleFileSprite, scaleFileSprite, v.z + scaleFileSprite);
			uvs[vertexCount] = new Vector2((uStep + 1) * 0.125f, heightOffset - (vStep + 0) * 0.125f);
			colors[vertexCount++] = color;
			
		}

		if (UpdateCrystals) {
			mesh.vertices = vertices;
			mesh.uv = uvs;
		}

		// The flag stays set until a frame finds every slot free, so that frame still uploads the
		// invisible colors before it clears.
		if (UpdateInvisibleCrystals) {
			mesh.colors32 = colors;
		}

		if (invisibleCrystalCounter == MAX_CRYSTALS) {
			UpdateInvisibleCrystals = false;
		}
	}

}
