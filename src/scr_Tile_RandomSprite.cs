/*
 * Gives each tile a random look when it starts: one of four quarter-turn rotations and a sprite
 * tinted to 75% opacity. The sprite comes from tile_special with a 1-in-50 chance and otherwise
 * from tile_common.
 */
using UnityEngine;

public class scr_Tile_RandomSprite : MonoBehaviour {
	private int direction;
	private bool spirteIsSet;

	private SpriteRenderer mySpriteRenderer;
	public Sprite[] tile_common;
	public Sprite[] tile_special;

	public void Awake()
	{
		mySpriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	private void Start ()
	{
		int tile_special_pos = Random.Range(0, tile_special.Length);
		int tile_common_pos = Random.Range(0, tile_common.Length);

		// Random.Range(1, 5) returns 1 to 4, and case 1 leaves the tile unrotated.
		direction = Random.Range(1, 5);
		switch(direction)
		{
			case 1:
			{
				transform.Rotate(0, 0, 0);
				break;
			}
			case 2:
			{
				transform.Rotate(0, 0, 90);
				break;
			}
			case 3:
			{
				transform.Rotate(0, 0, 180);
				break;
			}
			case 4:
			{
				transform.Rotate(0, 0, 270);
				break;
			}
		}

		// Both array indices are drawn before this roll, so exactly one of them is used.
		int special = Random.Range(0, 50);
		if(special == 0)
		{
			mySpriteRenderer.sprite = tile_special[tile_special_pos];
		}
		else
		{
			mySpriteRenderer.sprite = tile_common[tile_common_pos];
		}

		mySpriteRenderer.color = new Color(1, 1, 1, 0.75f);
	}

	// Update is called once per frame
	private void Update ()
	{
		
	}
}
