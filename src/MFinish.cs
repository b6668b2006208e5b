/*
 * Drives the end-of-level popup: Start wires menu, levels and replay buttons, moves the sprites to
 * the popup sorting layer and makes the backdrop half transparent. showStars stores a clamped star
 * count on a win, or hides the stars on a loss, and resets timeScale to 1 so Update can run its
 * timer. Update then reveals one star per second and freezes time with timeScale 0 once none are
 * left.
 */
using UnityEngine;

public class MFinish : MonoBehaviour {

	public tk2dTextMesh label;
	public GameObject back;
	public MButton menuBtn, resumeBtn, replayBtn;
	public GameObject[] stars;
	public GameObject[] starsFill;
	private int countStar;
	private int setStarNumber;
	private float timer;

	void Start()
	{
		menuBtn.onClick = delegate(MButton a) {};
		menuBtn.onClick = delegate(MButton target)
		{
			Application.LoadLevel("Menu");
		};
		
		resumeBtn.onDown = delegate(MButton a) {};
		resumeBtn.onClick = delegate(MButton target)
		{
			MApplication.instance.pause = false;
			Application.LoadLevel("Levels");
		};
		
		replayBtn.onDown = delegate(MButton a) {};
		replayBtn.onClick = delegate(MButton target)
		{
			Application.LoadLevel("Game");
		};
		
		back.renderer.sortingLayerName = "popup";
		menuBtn.renderer.sortingLayerName = "popup";
		resumeBtn.renderer.sortingLayerName = "popup";
		replayBtn.renderer.sortingLayerName = "popup";
		
		
		MSprite backSprite = back.GetComponent(typeof(MSprite)) as MSprite;
		backSprite.scaleX = backSprite.scaleY = 1;
		
		backSprite.alpha = 0.5f;
	}

	public void showStars(int count, bool complete){
		if (complete) {
			Time.timeScale = 1;
			Debug.Log("aa");
			countStar = count;
			if (countStar > 3) {
				countStar = 3;
			}
			if (countStar < 0) {
				countStar = 0;
			}
		}else{
			foreach (GameObject star in stars){
				star.SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Time.deltaTime is scaled, so this timer stops once timeScale is 0.
		timer += Time.deltaTime;
		if (timer >= 1f) {
			// Stars fill in index order; after a loss the count stays 0, so time freezes one
			// second after the popup appears.
			if(countStar > 0)
			{
				timer = 0f;
				Debug.Log("Count stars left: " + countStar);
				countStar--;
				if(starsFill[setStarNumber] != null)
					starsFill[setStarNumber].SetActive(true);
				stars[setStarNumber].transform.GetChild(0).GetComponent<CFX_MyScript>().play();
				setStarNumber++;
			}else{
				Time.timeScale = 0;
			}
		}
	}

	void OnDestroy(){
		// Clears the global pause when the popup goes away, for instance on a scene load.
		MApplication.instance.pause = false;
	}
	
}
