using UnityEngine;

/// <summary>
/// Keeps the camera on the player and turns it with the player, so gravity stays down on screen.
/// </summary>
public class scr_CameraFollow : MonoBehaviour {
	public GameObject targetPrefab;

	void LateUpdate ()
	{
		if(targetPrefab != null)
		{
			Transform target = targetPrefab.GetComponent<Transform>();
			transform.position = new Vector3(target.position.x, target.position.y, -10);
			transform.rotation = target.rotation;
		}
	}
}
