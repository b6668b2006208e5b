/*
 * Sizes and centres this object's MSprite in the application's world view area, sets its alpha,
 * and scales the listed objects by the same factor.
 */
using UnityEngine;

public class BackScript : MonoBehaviour {

	private bool flag = false;
	private MSprite backgroundSprite;
	
	
	public GameObject [] scaleObjects;
	public float alpha = 1;
	
	public bool flagPodlojka;

	void Start () {
		backgroundSprite = GetComponent (typeof(MSprite)) as MSprite;
		backgroundSprite.scaleY = backgroundSprite.scaleX = 1;
		// Max covers the whole area and may crop, while Min fits inside it with the height padded
		// by 0.5. For a 20x10 area and a 10x10 sprite, Max gives 2 and Min gives about 0.95.
		if (!flagPodlojka) {
			backgroundSprite.scaleY = backgroundSprite.scaleX = Mathf.Max (
				MApplication.instance.worldViewArea.width / backgroundSprite.width, MApplication.instance.worldViewArea.height / backgroundSprite.height);
		} else {
				backgroundSprite.scaleY = backgroundSprite.scaleX = Mathf.Min (
					MApplication.instance.worldViewArea.width / backgroundSprite.width, MApplication.instance.worldViewArea.height / (backgroundSprite.height + 0.5f));
		}
		backgroundSprite.x = MApplication.instance.worldViewArea.x + 
			MApplication.instance.worldViewArea.width * 0.5f;
		backgroundSprite.y = MApplication.instance.worldViewArea.y + 
			MApplication.instance.worldViewArea.height * 0.5f;
		GetComponent< MSprite >().alpha = alpha;
		if (scaleObjects != null && scaleObjects.Length > 0) {
			foreach (GameObject obj in scaleObjects) {
				// Each object's scale is multiplied by the background's current local x scale, so
				// it grows along with the background.
				obj.transform.localScale *= backgroundSprite.transform.localScale.x;
			}
		}
	}
	
	void Update () {
	
	}
}
