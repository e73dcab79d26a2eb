/*
 * Draws up to 256 bullets as one shared mesh of textured quads, one quad per slot in the level
 * manager's bullet list. Start builds the fixed index buffer, fills the per-type UV centers, picks
 * a tint from the hero profile and sets a height from the hero type. Update rewrites the four
 * vertices of each slot every frame. It hides free slots with transparent colors and only
 * re-uploads mesh arrays when something visible changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletsRenderer : MonoBehaviour
{
	/// <summary>
	/// Capacity of the shared mesh: each bullet owns four vertices and six indices, so vertex slot
	/// 4*k belongs to bullet k, and Update reads exactly this many entries from the level manager's
	/// list.
	/// </summary>
	private const int MAX_BULLETS = 256;
    /// <summary>
    /// Radius in UV space from a sprite's center to its rotated corners; 3/32 = 0.09375.
    /// </summary>
    private const float SIZE = 3.0f/32.0f;
	
	private CLevelManager levelManager;
    private float PI;
    private float PID2;
    /// <summary>
    /// UV centers indexed by the bullet type cast to int; entries not assigned in Start keep the
    /// default (0,0).
    /// </summary>
    private Vector2[] bulletsTex;
	/// <summary>
	/// Captured once in Start and subtracted from every vertex, so bullet positions land in place
	/// once this object's position is added back; later moves of the object are not followed.
	/// </summary>
	private Vector3 displacement;
	
	[Header("Colors")]
	public Color32 blue;
	public Color32 green;
	public Color32 red;
	public Color32 yellow;
	// Store a profile of the hero
    private CProfile _hProfile = null;
    // Saves the hero kind
    private CHeroManager.HERO_TYPES hero;
	
	/// <summary>
	/// Zero alpha hides a quad without touching its vertices; VISIBLE is opaque white, the fallback
	/// tint.
	/// </summary>
	private Color32 INVISIBLE = new Color(0,0,0,0);
	private Color32 VISIBLE = new Color(1,1,1,1);
	
	// color
	private float altura;
	private Color32 currentColor;
	
	// Mesh
	private Mesh mesh;
	private Vector3[] vertices;
    private Color32[] colors;
    private Vector2[] uvs;
	
	/// <summary>
	/// True when this frame has at least one live bullet; gates re-uploading vertices and uvs.
	/// </summary>
	private bool UpdateBullets;
	/// <summary>
	/// Stays true for one frame after the last live bullet goes, so a final colors upload hides
	/// every quad; Update clears it only once all slots are free.
	/// </summary>
	private bool UpdateInvisibleBullets;

    // We use that function to init objects when they appear/are generated.
    void Start()
    {
        _hProfile = CProfile.Instance;
        levelManager = CGameManager.instanceLevelManager();
		
        PI = Mathf.PI;
        PID2 = Mathf.PI * 0.5f;
		// Must follow the profile lookup above, since selectColors falls back to opaque white when
		// the profile is null.
		selectColors();
		Debug.Log(currentColor);
		 
		// create mesh
		mesh = GetComponent<MeshFilter>().mesh;
		
		vertices = new Vector3[MAX_BULLETS * 4];
		colors = new Color32[MAX_BULLETS * 4];
		uvs = new Vector2[MAX_BULLETS * 4];
		displacement = this.transform.position;
		
		
		// load bullet textures
		bulletsTex = new Vector2[31];
		
		bulletsTex[0] = new Vector2(0.140625f,0.140625f);
        bulletsTex[1] = new Vector2(0.515625f,0.140625f);
        bulletsTex[2] = new Vector2(0.703125f,0.515625f);
        bulletsTex[3] = new Vector2(0.328125f,0.140625f);
        bulletsTex[4] = new Vector2(0.703125f,0.328125f);
        bulletsTex[7] = new Vector2(0.328125f,0.890625f);
        bulletsTex[15] = new Vector2(0.703125f,0.328125f);
        bulletsTex[10] = new Vector2(0.20117188f,0.5859375f);
        bulletsTex[11] = new Vector2(0.890625f,0.515625f);
        bulletsTex[14] = new Vector2(0.703125f,0.890625f);
        bulletsTex[8] = new Vector2(0.515625f,0.328125f);
		
		mesh.vertices = vertices;
		mesh.colors32 = colors;
		mesh.uv = uvs;
		// A fixed 200 by 200 box around the origin, flat in Y, replaces the bounds of the
		// zero-filled vertex array.
		mesh.bounds = new Bounds(Vector3.zero,new Vector3(200,0,200));
		
		int[] indices = new int[MAX_BULLETS * 6];

		int i = 0;
		int j = 0;
		// Two triangles per quad, (0,1,3) and (1,2,3) relative to its first vertex; for the second
		// bullet i=4 this gives 4,5,7,5,6,7.
		while (j < indices.Length) {
			indices[j + 0] = i;
			indices[j + 1] = i + 1;
			indices[j + 2] = i + 3;
			indices[j + 3] = i + 1;
			indices[j + 4] = i + 2;
			indices[j + 5] = i + 3;
			
			j += 6;
			i += 4; // four vertices per bullet
		}
		
		mesh.SetIndices(indices, MeshTopology.Triangles, 0);

        _hProfile = CProfile.Instance;
        // The green hero type lifts every quad by 0.5 units and other types by 1; Update adds this
        // to each vertex Y.
        hero = _hProfile.getType();
		if(hero == CHeroManager.HERO_TYPES.TYPE_GREEN_WEEBEE)
			altura = 0.5f;
		else
			altura = 1f;
    }
	
	/// <summary>
	/// Maps the profile's hero color to the matching inspector color; an unlisted color or a
	/// missing profile gives opaque white.
	/// </summary>
	private void selectColors()
	{
		if(_hProfile != null)
		switch(_hProfile.getColor())
		{
			case CHeroManager.HERO_COLORS.COLOR_BLUE: currentColor = blue;break;
			case CHeroManager.HERO_COLORS.COLOR_GREEN: currentColor = green;break;
			case CHeroManager.HERO_COLORS.COLOR_RED: currentColor = red;break;
			case CHeroManager.HERO_COLORS.COLOR_YELLOW: currentColor = yellow;break;
			default: currentColor = VISIBLE;break;
		}
		else
			currentColor = VISIBLE;
	}
	
	// update Mesh
    void Update()
    {
		
		// The loop indexes this list directly, so it must hold at least MAX_BULLETS entries.
		List<Bullet> _bullets = levelManager.getBullets();
		
		// j advances by four for every bullet, free or not, so each bullet always writes the same
		// four slots.
		int j = 0;
		int invisible = 0;
		UpdateBullets =false;
        for(int i = 0; i < MAX_BULLETS; i++)
        {
            Bullet actual = _bullets[i];
			if(actual.isFree()) // if the bullet is not valid
			{
				// Free bullets only get transparent colors; their old vertices and uvs stay in the
				// arrays but draw nothing.
				colors[j++] = INVISIBLE;
				colors[j++] = INVISIBLE;
				colors[j++] = INVISIBLE;
				colors[j++] = INVISIBLE;
				invisible++;
			}
			else // we get the current stats of the current bullet and copy in the mesh
            {
				UpdateBullets = true;
				UpdateInvisibleBullets = true;
				Color32 color = currentColor;
				Vector3 dir = actual.getDirection();
				// Sprite angle is the heading of the direction, plus half a turn, plus the
				// bullet's own spin; direction (1,0,0) with zero spin gives PI.
				float rotation = Mathf.Atan2(dir.z, dir.x)+PI+actual.getRotation();
				Vector3 location = actual.getPosition();
				float SIZEX, SIZEZ, offfsetType;
				// offfsetType is the quad's half-width in world units: TYPE_SHOOT3 gives 0.5, a
				// one-unit square, and TYPE_SHOOT14 gives 1.25.
				switch (actual.type)
				{
					case Bullet.BULLET_TYPE.TYPE_SHOOT3:
						SIZEX = SIZE;
						SIZEZ = SIZE;
						offfsetType = 0.5f;
						break;
						
					case Bullet.BULLET_TYPE.TYPE_SHOOT1:
					case Bullet.BULLET_TYPE.TYPE_SHOOT2:
					case Bullet.BULLET_TYPE.TYPE_SHOOT4:
					case Bullet.BULLET_TYPE.TYPE_SHOOT8:
					case Bullet.BULLET_TYPE.TYPE_SHOOT10:
					case Bullet.BULLET_TYPE.TYPE_SHOOT11:
						SIZEX = SIZE;
						SIZEZ = SIZE;
						offfsetType = 0.75f;
						break;
					
					case Bullet.BULLET_TYPE.TYPE_SHOOT14:
						SIZEX = SIZE;
						SIZEZ = SIZE;
						offfsetType = 5f/4f;
						break;
					
					default:
						SIZEX = SIZE;
						SIZEZ = SIZE;
						offfsetType = 1f;
						break;
				}
				
				Vector2 texture = bulletsTex[(int)actual.type];
				// Corners run (-o,-o), (-o,+o), (+o,+o), (+o,-o) in x and z; the two +z corners
				// are raised by o, so the quad tilts up toward +z.
				vertices[j] = new Vector3(location.x-offfsetType - displacement.x, 0 - displacement.y + altura, location.z-offfsetType - displacement.z); 
				// Each corner's UV is the type's center plus a SIZE-radius offset turned a quarter
				// turn per corner, with V flipped; at rotation 0 this corner maps to (tx,
				// 1-(ty+0.09375)).
				uvs[j] = new Vector2(texture.x+SIZEX*Mathf.Sin(rotation), 1-(texture.y+SIZEZ*Mathf.Cos(rotation)));
				colors[j++] = color;

				vertices[j] = new Vector3(location.x-offfsetType-displacement.x, offfsetType - displacement.y + altura, location.z+offfsetType-displacement.z);
				uvs[j] = new Vector2(texture.x+SIZEX*Mathf.Sin(rotation+PID2), 1-(texture.y+SIZEZ*Mathf.Cos(rotation+PID2)));
				colors[j++] = color;
			
				vertices[j] = new Vector3(location.x+offfsetType-displacement.x, offfsetType - displacement.y + altura, location.z+offfsetType-displacement.z);
				uvs[j] = new Vector2(texture.x+SIZEX*Mathf.Sin(rotation+PI), 1-(texture.y+SIZEZ*Mathf.Cos(rotation+PI)));
				colors[j++] = color;
			
				vertices[j] = new Vector3(location.x+offfsetType-displacement.x,0 - displacement.y + altura,location.z-offfsetType-displacement.z);
				uvs[j] = new Vector2(texture.x+SIZEX*Mathf.Sin(rotation-PID2), 1-(texture.y+SIZEZ*Mathf.Cos(rotation-PID2)));
				colors[j++] = color;
			}
        }
		
		// Vertices and uvs are pushed only while a bullet is live; otherwise the stale data stays
		// hidden by transparent colors.
		if (UpdateBullets) {
			mesh.vertices = vertices;
			mesh.uv = uvs;
		}
		if (UpdateInvisibleBullets)
			mesh.colors32 = colors;
		
		// The colors upload stops only after the frame that cleared the last visible quad.
		if (invisible == MAX_BULLETS)
			UpdateInvisibleBullets = false;
    }
}
