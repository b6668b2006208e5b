using UnityEngine;

/// <summary>
/// A sprite whose alpha goes to its SpriteRenderer.
/// </summary>
public class MSprite : MUIComponent {

	public float alpha {
		get { return GetComponent<SpriteRenderer>().color.a; }
		set {
			SpriteRenderer sprite = GetComponent<SpriteRenderer>();
			Color color = sprite.color;
			color.a = value;
			sprite.color = color;
		}
	}
}
