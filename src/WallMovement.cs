/*
 * Scrolls this object left at GameScene.speedWall while a game runs and recycles four named wall
 * pieces found in Start. When a piece passes x = -21 it jumps 21 past its partner, top pieces at
 * -diffY and bottom ones at -13 + diffY, so a larger diffY brings top and bottom pieces closer
 * together.
 */
using UnityEngine;

public class WallMovement : MonoBehaviour {
	
	private GameObject WallUpL;
	private GameObject WallUpR;
	private GameObject WallDownL;
	private GameObject WallDownR;

	public static float diffY;
	
	void Start () {

		WallUpL = GameObject.Find("Wall Up L");
		WallUpR = GameObject.Find("Wall Up R");
		WallDownL = GameObject.Find ("Wall Down L");
		WallDownR = GameObject.Find ("Wall Down R");
		diffY = 0;
	
	}
	
	// Update is called once per frame
	void Update () {

		if (!GameScene.gameOver && GameScene.gameStart) {

			//Movimiento del muro
			Vector3 left = new Vector3(-1, 0, 0);
			gameObject.transform.Translate(left * GameScene.speedWall * Time.deltaTime);
			
			//If the wall is out the scene, change the position
			if(WallUpL.transform.position.x < -21){
				WallUpL.transform.position = new Vector2(WallUpR.transform.position.x + 21, 0 - diffY);
			}else if(WallUpR.transform.position.x < -21){
				WallUpR.transform.position = new Vector2(WallUpL.transform.position.x + 21, 0 - diffY);
			}else if(WallDownL.transform.position.x < -21){
				WallDownL.transform.position = new Vector2(WallDownR.transform.position.x + 21, -13 + diffY);
			}else if(WallDownR.transform.position.x < -21){
				WallDownR.transform.position = new Vector2(WallDownL.transform.position.x + 21, -13 + diffY);
			}
		}


	}
}
