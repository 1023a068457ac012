using UnityEngine;

/// <summary>
/// The rolling ball: its spawn and hit effects, orbs collected on touch, and the finish line that
/// ends the level as scr__GameMaster.Delay does.
/// </summary>
public class scr_PlayerControl : MonoBehaviour {
	public GameObject spawnEffectPrefab, hitEffectPrefab, slidingEffectPrefab, gravityChangerPrefab;
	public GameObject spawnEffectClone, hitEffectClone;
	public bool createSpanwEffect;

	void Update ()
	{
		if(createSpanwEffect)
		{
			spawnEffectClone = Instantiate(spawnEffectPrefab, transform.position, Quaternion.identity);
			createSpanwEffect = false;
		}
	}

	void OnCollisionEnter2D (Collision2D collision)
	{
		// Only the last hit effect is kept.
		Destroy(hitEffectClone);
		hitEffectClone = Instantiate(hitEffectPrefab, transform.position, Quaternion.identity);
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if(other.tag == "Orb")
		{
			scr__GameMaster.OrbCollected += 1;
			scr__GameMaster.audioManager.GetComponent<scr_AudioManager>().playSoundFX(6);
			Destroy(other.gameObject);
		}
		else if(other.tag == "Finish")
		{
			scr__GameMaster.GUI_LoadingScreen.SetActive(true);
			scr__GameMaster.audioManager.GetComponent<scr_AudioManager>().playSoundFX(1);
			scr__GameMaster.increaseMazeSize();
			scr__GameMaster.mazeLevel += 1;
			scr__GameMaster.createLevel = true;
			scr__GameMaster.getBonusTime();
		}
	}
}
