using UnityEngine;

/// <summary>
/// Shows the stars a level earned: the first count stars, the rest hidden.
/// </summary>
public class scr_PerformanceStars : MonoBehaviour {
	public GameObject[] stars;

	public void showStar (int count)
	{
		for(int i = 0; i < stars.Length; i++)
		{
			stars[i].SetActive(i < count);
		}
	}
}
