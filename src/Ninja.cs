using UnityEngine;
using System.Collections;

/// <summary>
/// A ninja at one hole. pop shows it for a second, less than the 1.5 s its hole stays taken; a tap
/// while it is up is a hit.
/// </summary>
public class Ninja : MonoBehaviour {

	private SpriteRenderer spriteRenderer;
	private bool isUp;

	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		hide();
	}

	public void pop(){
		isUp = true;
		spriteRenderer.enabled = true;
		GetComponent<Animator>().SetTrigger("pop");
		StartCoroutine(hideLater());
	}

	IEnumerator hideLater(){
		yield return new WaitForSeconds(1f);
		hide();
	}

	void hide(){
		isUp = false;
		spriteRenderer.enabled = false;
	}

	void OnMouseDown(){
		if(isUp){
			TimerGameScene.updateScore();
			TimerGameScene.showBlam(transform.position);
			hide();
		}
	}
}
