using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades its Image from opaque to clear at each screen change. The fade runs on unscaled time, so
/// it plays in paused menus too.
/// </summary>
public class scr_SceneTransition : MonoBehaviour {
	public float fadeSpeed = 2.0f;
	private float alpha;
	private Image myImage;

	void Awake ()
	{
		myImage = GetComponent<Image>();
	}

	public void sceneTransition ()
	{
		alpha = 1.0f;
		myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, alpha);
	}

	void Update ()
	{
		if(alpha > 0.0f)
		{
			alpha = Mathf.Max(alpha - fadeSpeed * Time.unscaledDeltaTime, 0.0f);
			myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, alpha);
		}
	}
}
