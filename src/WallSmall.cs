using UnityEngine;

public class WallSmall : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (!GameScene.gameOver && GameScene.gameStart) {

			//Movimiento del muro
			Vector3 left = new Vector3(-1, 0, 0);
			gameObject.transform.Translate(left * GameScene.speedWall * Time.deltaTime);
			
			//Destruyo la wall si ya ha salido de la escena
			if(gameObject.transform.position.x < -10){
				GameScene.makeNewWall = true;
				Destroy(gameObject);
			}
		}

	}
}
