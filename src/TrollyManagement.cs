using UnityEngine;

/// <summary>
/// The level data that AnimalPlay reads at currentlevel-1: the vehicle count, the spawn-marker path
/// (the first point is the parking spot, then one point per vehicle) and the props; and, per car, the
/// arrow's offsets.
/// </summary>
public class TrollyManagement : MonoBehaviour {

	public int[] parkingLength = new int[]{2,2,2,2,1,1,1,1,2,2,2,2,3,3,3,3,4,4,4,4};
	public int[][] levelPath = new int[][]{new int[]{0,1,2},new int[]{3,4,5},new int[]{6,7,8},new int[]{9,10,11},
									new int[]{12,13},new int[]{14,15},new int[]{16,17},new int[]{18,19},
									new int[]{20,21,0},new int[]{1,3,5},new int[]{2,4,6},new int[]{7,9,11},
									new int[]{8,10,12,14},new int[]{13,15,17,19},new int[]{16,18,20,21},new int[]{0,2,4,6},
									new int[]{1,3,5,7,9},new int[]{10,12,14,16,18},new int[]{11,13,15,17,19},new int[]{21,20,19,18,17}
									};
	public int[][] propsPosition = new int[][]{new int[]{0},new int[]{1},new int[]{2},new int[]{3},
									new int[]{0},new int[]{1},new int[]{2},new int[]{3},
									new int[]{0},new int[]{1},new int[]{2},new int[]{3},
									new int[]{0},new int[]{1},new int[]{2},new int[]{3},
									new int[]{0},new int[]{1},new int[]{2},new int[]{3}
									};
	public Vector3[][] arrowDistance = new Vector3[][]{new Vector3[]{new Vector3(0,4,0)},new Vector3[]{new Vector3(0,6,0)}};
}
