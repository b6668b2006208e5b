/*
 * Builds the level selection grid: cols by raws copies of the tile fill the view area below the
 * back button, numbered row by row. Buttons whose index is below profile.levels show their saved
 * stars and, on click, store that index as currentLevel and open the loading screen; the rest are
 * disabled. OnResize repositions the same buttons, relying on btns holding them in the order
 * showBtns added them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Levels : MScene {
	private List<GameObject> btns;

	public int cols = 5;
	public int raws = 1;
	public GameObject tile;

	protected override void InitGui ()
	{
		
		base.InitGui ();
		
		getButton("BackBtn").onClick = delegate(MButton a) { Application.LoadLevel("Menu"); };
		getButton("BackBtn").onDown  = delegate(MButton a) {  };
		

		showBtns();
	}

	
	private void showBtns(){
		btns = new List<GameObject>();
		

		Debug.Log("start");
		
		// Keeps 1.1 times the back button's height free at the top of the view.
		float BeakBtnHeigth = getButton("BackBtn").height * 1.1f;
		
		// With a view 10 units wide and 5 columns each cell is 2 wide, so centres fall at x + 1, x
		// + 3 and so on.
		float btnWidth 		= MApplication.instance.worldViewArea.width / cols;
		float btnHeigth     = (MApplication.instance.worldViewArea.height - BeakBtnHeigth)	/ raws;
		
		for(int i = 0; i < raws; i++){
			for(int j = 0; j < cols; j++){

				float xPos = MApplication.instance.worldViewArea.x + btnWidth	* (j + 0.5f);
				float yPos = MApplication.instance.worldViewArea.yMax - BeakBtnHeigth - btnHeigth	* (i + 0.5f) + 0.1f;
				
				GameObject obj = Instantiate(tile, new Vector3(xPos, yPos, 0), Quaternion.identity) as GameObject;
				Debug.Log("instance created");
				MLevelButton mButton = obj.GetComponent(typeof(MLevelButton)) as MLevelButton;

				// Each button is scaled to 80 percent of the Back sprite's scale on top of its
				// own.
				mButton.scaleX *= GameObject.Find("Back").GetComponent<MSprite>().scaleX * 0.8f;
				mButton.scaleY *= GameObject.Find("Back").GetComponent<MSprite>().scaleY * 0.8f;

				// Level index is row-major: row 1, column 2 with 5 columns is level 7, labelled
				// "8".
				int star = MApplication.instance.profile.getStars(i * cols + j);
				int levels = MApplication.instance.profile.levels;
				
				if( i * cols + j < levels ){
					mButton.SetStars(star);
					
					mButton.onClick = delegate(MButton target) {
						// The index is looked up at click time; it matches the row-major index
						// because buttons are added in that order.
						MApplication.instance.currentLevel = btns.IndexOf(target.gameObject);
						LoadingScreen.ShowLoadingScreen();
					};
					
					mButton.onDown = delegate(MButton a) {};
				}else{
					mButton.enable = false;
				}
				
				tk2dTextMesh text = obj.GetComponentInChildren(typeof(tk2dTextMesh)) as tk2dTextMesh;
				text.text = (i * cols + j + 1).ToString();

				btns.Add ( obj );
			}
		}
		
		// The template tile is removed once all copies exist.
		Destroy(tile);
	}
	
	
	protected override void OnResize ()
	{
		base.OnResize ();
		
		float BeakBtnHeigth = getButton("BackBtn").height * 1.1f;
		
		float btnWidth 		= MApplication.instance.worldViewArea.width / cols;
		float btnHeigth     = (MApplication.instance.worldViewArea.height - BeakBtnHeigth)	/ raws;
		
		for(int i = 0; i < raws; i++){
			for(int j = 0; j < cols; j++){
				
				GameObject obj = btns[i*cols+j];
				MButton mButton = obj.GetComponent(typeof(MButton)) as MButton;
				
				mButton.x = MApplication.instance.worldViewArea.x + btnWidth	* (j + 0.5f);
				mButton.y = MApplication.instance.worldViewArea.yMax - BeakBtnHeigth - btnHeigth	* (i + 0.5f);
			}
		}
	}
	
	protected override void OnBackClick ()
	{
		base.OnBackClick ();
		Application.LoadLevel("Menu");
	}
}
