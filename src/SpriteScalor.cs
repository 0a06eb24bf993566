/*
 * Stretches this object's sprite so it fills the main orthographic camera's view exactly, without
 * keeping the sprite's aspect ratio.
 */
using UnityEngine;

public class SpriteScalor : MonoBehaviour
{
	void Start()
	{
		ResizeSpriteToScreen();
	}

	void ResizeSpriteToScreen()
	{
		var sr = GetComponent<SpriteRenderer>();

		if (sr == null) return;

		transform.localScale = new Vector3(1, 1, 1);

		var width = sr.sprite.bounds.size.x;
		var height = sr.sprite.bounds.size.y;

		// For example, orthographicSize 5 on a 1920x1080 screen gives a view of about 17.8 by 10
		// world units, so a 1x1 sprite gets scale (17.8, 10).
		var worldScreenHeight = Camera.main.orthographicSize * 2.0;
		var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		transform.localScale = new Vector3((float)worldScreenWidth / width, (float)worldScreenHeight / height, 1);
	}
}
