/*
 * Stores a 128 by 128 grid of blocked or free cells and picks random free cells as world
 * positions. Each cell is indexed as x + z * 128, relative to a base corner. Cells start blocked,
 * and callers mark the free ones with set. setBase must be called so that picked cells map back to
 * world coordinates.
 */
using UnityEngine;
using System;

public class CollisionMap {

	private bool[] data;
	private int baseHorizontal;
	private int baseVertical;
	
	private System.Random randomizer;

	public CollisionMap(){
		data = new bool[128*128];
		// The fixed seed makes the sequence of picks the same on every run.
		randomizer = new System.Random(123);
		clear();
	}

	public void clear(){
		for(int i=0; i<(128*128); i++){
			data[i] = true;
		}
	}

	public void setBase(int _baseHorizontal, int _baseVertical){
		baseHorizontal = _baseHorizontal;
		baseVertical = _baseVertical;
	}

	public bool get(int index){
		return data[index];
	}

	public void set(int index, bool value){
		data[index] = value;
	}

	public Vector3 getRandomFreePosition(){
		int idx = getRandomFreeIndex();
		// Example: index 130 gives x at base+2 and z at base+1, at height 1.
		return new Vector3(baseHorizontal+(idx%128), 1, baseVertical+(idx/128));
	}

    private int getRandomFreeIndex()
    {
        int idx = 0;
        // Chooses how many free cells to pass, then walks forward from index 0, wrapping around,
        // until that many have been passed. At least one free cell is needed when the count is
        // positive. A count of 0 returns index 0 whatever its state.
        int pos = randomizer.Next() % (128 * 128);
        while (pos > 0)
        {
            idx++;
            if (idx >= 128 * 128)
            {
                idx = 0;
            }
            if (!data[idx])
            {
                pos--;
            }
        }
        return idx;
    }
}
