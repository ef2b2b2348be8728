using UnityEngine;

/// <summary>
/// On the Player. TeleUI and OpenListBuilding set StaticClass.telePos and isProcess; the next
/// Update moves the player to telePosition[StaticClass.telePos]: 0 is the main base, 1 to 5 the
/// pads of UnlockTelePort with that teleId. The points are set on the player prefab, which cannot
/// refer to scene objects.
/// </summary>
public class PlayerTele : MonoBehaviour
{
	public bool isProcess;
	public Vector3[] telePosition = new Vector3[6];

	void Update()
	{
		if (isProcess)
		{
			isProcess = false;
			transform.position = telePosition[StaticClass.telePos];
		}
	}
}
