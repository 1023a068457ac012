using UnityEngine;

/// <summary>
/// Turns the player with the control pad's held button (mobileInput -1 or 1) or the arrow keys, and
/// points gravity down in the player's frame.
/// </summary>
public class scr_GravityChanger : MonoBehaviour {
	public int mobileInput;
	public GameObject playerPrefab;
	public Transform playerTransform;
	// Degrees a second.
	public float turnSpeed = 180.0f;

	void Update ()
	{
		if(playerPrefab != null && playerPrefab.activeSelf)
		{
			int turn = mobileInput;
			if(turn == 0)
			{
				if(Input.GetKey(KeyCode.LeftArrow))
				{
					turn = -1;
				}
				else if(Input.GetKey(KeyCode.RightArrow))
				{
					turn = 1;
				}
			}

			playerTransform.Rotate(0, 0, turn * turnSpeed * Time.deltaTime);
			Physics2D.gravity = -playerTransform.up * 9.81f;
		}
	}
}
