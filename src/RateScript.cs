/*
 * Five-star rating widget: Start shrinks it to 70 percent of the view width if wider, then calls
 * init after a tenth of a second. init lights the first rating stars, disables their colliders and
 * rebinds each star to store its rating and rerun init.
 */
using UnityEngine;

public class RateScript : MUIComponent {

	public GameObject[] stars;

	public MLabel rateLabel;

	void Start () {
		// Example: view width 10 and widget width 8 give a scale of 7 / 8.
		if (width > MApplication.instance.worldViewArea.width * 0.7f) {
			scaleX = scaleY = MApplication.instance.worldViewArea.width * 0.7f / width;
		}
		Invoke("init", 0.1f);
	}
	
	void init(){
		if(MApplication.instance.profile.rating > 0){
			for(int i = 0; i < MApplication.instance.profile.rating; i++){
				// Lit stars also lose their colliders, so a given rating cannot be lowered by
				// clicking an earlier star.
				stars[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
				stars[i].GetComponent<MButton>().collider2D.enabled = false;
			}
		}
		
		if(MApplication.instance.profile.rating == 5){
			rateLabel.GetComponent<MLabel>().text = "Your Rating:";
		}
		
		stars[0].GetComponent<MButton>().onClick = delegate(MButton a) {
			MApplication.instance.profile.rating = 1;
			init();
		};
		stars[1].GetComponent<MButton>().onClick = delegate(MButton a) {
			MApplication.instance.profile.rating = 2;
			init();
		};
		stars[2].GetComponent<MButton>().onClick = delegate(MButton a) {
			MApplication.instance.profile.rating = 3;
			init();
		};
		stars[3].GetComponent<MButton>().onClick = delegate(MButton a) {
			MApplication.instance.profile.rating = 4;
			init();
		};
		stars[4].GetComponent<MButton>().onClick = delegate(MButton a) {
			MApplication.instance.profile.rating = 5;
			init();
			// Only the fifth star opens the address read from the AppURL text resource.
			TextAsset url = Resources.Load("AppURL") as TextAsset;
			Application.OpenURL(url.text);
		};
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
