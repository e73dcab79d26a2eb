/*
 * Builds, on first use, a table of crystal layouts per crystal type and hands out one at random.
 * The single type has one point at the origin, and each group type has two variants from the ring,
 * grid and row helpers, all centred on the origin.
 */
using UnityEngine;

// The shapes that group crystals take around their respawn point, as x/z offsets: a ring for group 1,
// a grid for group 2 and a row for group 3.
public class CrystalsGroupData
{
	private static Vector2[][][] _groups;

	public static void initialize()
	{
		_groups = new Vector2[(int)Crystal.TYPE.MAX][][];
		_groups[(int)Crystal.TYPE.ONLY] = new Vector2[][] { new Vector2[] { Vector2.zero } };
		_groups[(int)Crystal.TYPE.GROUP1] = new Vector2[][] { ring(6, 2f), ring(8, 3f) };
		_groups[(int)Crystal.TYPE.GROUP2] = new Vector2[][] { grid(2, 1.5f), grid(3, 1.5f) };
		_groups[(int)Crystal.TYPE.GROUP3] = new Vector2[][] { row(4, 1.5f), row(6, 1.5f) };
	}

	public static Vector2[] getRandomGroupCrystals(Crystal.TYPE type)
	{
		if (_groups == null) initialize();
		Vector2[][] shapes = _groups[(int)type];
		// Random.Range with ints leaves out the upper bound, so two shapes give index 0 or 1.
		return shapes[Random.Range(0, shapes.Length)];
	}

	private static Vector2[] ring(int n, float radius)
	{
		Vector2[] v = new Vector2[n];
		for (int i = 0; i < n; i++)
		{
			float a = 2f * Mathf.PI * i / n;
			v[i] = new Vector2(Mathf.Cos(a) * radius, Mathf.Sin(a) * radius);
		}
		return v;
	}

	private static Vector2[] grid(int side, float step)
	{
		Vector2[] v = new Vector2[side * side];
		// Side 3 and step 1.5 give a start of -1.5 and offsets of -1.5, 0 and 1.5 on each axis.
		float start = -(side - 1) * step * 0.5f;
		for (int i = 0; i < v.Length; i++)
			v[i] = new Vector2(start + (i % side) * step, start + (i / side) * step);
		return v;
	}

	private static Vector2[] row(int n, float step)
	{
		Vector2[] v = new Vector2[n];
		for (int i = 0; i < n; i++) v[i] = new Vector2((i - (n - 1) * 0.5f) * step, 0f);
		return v;
	}
}
