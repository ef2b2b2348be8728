/*
 * Fills a grid with cell copies at every third index within with by height, offset from this
 * object's position, and keeps each copy in a two-dimensional array.
 */
using UnityEngine;

public class MatrixArena : MonoBehaviour {

	public GameObject cell;
	public int with = 50;
	public int height = 50;

	private GameObject[,] grid;

	private void Awake(){
		// Negative sizes give an empty array, and the loops then never run.
		grid = new GameObject[Mathf.Max(with, 0), Mathf.Max(height, 0)];
		for (int i = 0; i < with; i+=3) {
			for (int j = 0; j < height; j+=3) {
				GameObject newGrid = (GameObject)Instantiate(cell);
				newGrid.transform.position = new Vector3(transform.position.x + i, transform.position.y, transform.position.z+j);
				grid[i,j] = newGrid;
			}
		}
	}
}
