/*
 * Counts the player passing through this spot. The first two exits of a Player-tagged collider
 * outside cooldown each add to scr__GameMaster.roomVisited and recolour the tracker, first green
 * and then red.
 */
using UnityEngine;

public class scr_Tracker : MonoBehaviour {
    public Collider2D collider2d;
    public GameObject tracker;
    private int vistedNum;
	private float coolDown;
	

	void Awake ()
	{
        collider2d = new Collider2D();
        vistedNum = 0;
		coolDown = 0.0f;
	}
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		if(coolDown > 0.0f)
		{
			// Cooldown drops by timeScale each frame, not by seconds. That is about ten frames at
			// normal speed, and it stays frozen while the game is paused.
			coolDown -= 1 * Time.timeScale;
		}
	}


	void OnTriggerExit2D(Collider2D other)
	{
		if(other.tag == "Player" && vistedNum < 2 && coolDown <= 0.0f)
		{
            scr__GameMaster.roomVisited += 1;
            if (vistedNum == 0)
            {
                tracker.GetComponent<SpriteRenderer>().color = new Color(0, 1, 0, 1);
            }
            else if (vistedNum == 1)
            {
                tracker.GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
            }
			vistedNum += 1;
			coolDown = 10.0f;
		}
	}
}
