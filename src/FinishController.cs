/*
 * Handles finish-line entries: a Player asks the level to check completion, and an Enemy is
 * reported to the game.
 */
using UnityEngine;

public class FinishController : MonoBehaviour {

	public LevelController level;
	public Game game;

	void OnTriggerEnter(Collider other) {
		if ("Player".Equals (other.gameObject.tag)) {
			level.Finishiate();
		} else if ("Enemy".Equals (other.gameObject.tag)) {
			game.enemyFinishiated(other.gameObject);
		}
	}
}
