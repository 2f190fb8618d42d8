using UnityEngine;

/// <summary>
/// On the copter: touching a wall ends the round.
/// </summary>
public class HeliCollision : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other){
		GameScene.gameOver = true;
	}
}
