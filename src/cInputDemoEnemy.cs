/*
 * Moves an enemy forward at 5 units per second and, while its mesh is visible, fires bullets from
 * its turret child at the player every 1.5 seconds.
 */
using UnityEngine;

public class cInputDemoEnemy : MonoBehaviour {

	public GameObject bulletPrefab;
	public Transform playerTransform;

	float bulletTimer = 0f;

	Transform _mesh;
	Transform _turret;

	// Use this for initialization
	void Start () {
		_mesh = transform.FindChild("Mesh");
		_turret = transform.FindChild("炮塔");
	}
	
	// Update is called once per frame
	void Update () {
		if (_mesh.GetComponent<Renderer>().isVisible == false) {
			// Keeping the timer one second behind while hidden makes the first shot come 0.5
			// seconds after the mesh appears.
			bulletTimer = Time.time - 1f;
		}

		transform.Translate(Vector3.forward * 5 * Time.deltaTime);

		if (playerTransform && _mesh.GetComponent<Renderer>().isVisible && Time.time > bulletTimer + 1.5f) {
			GameObject go = (GameObject)Instantiate(bulletPrefab, _turret.position, Quaternion.identity);
			go.transform.LookAt(playerTransform);
			go.tag = "Enemy";
			bulletTimer = Time.time;
		}
	}
}
