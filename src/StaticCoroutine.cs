using UnityEngine;
using System.Collections;

/// <summary>
/// Runs coroutines for static methods on one shared object, made again when the loaded scene has
/// none.
/// </summary>
public class StaticCoroutine : MonoBehaviour {

	private static StaticCoroutine instance;

	public static void DoCoroutine(IEnumerator routine){
		if(instance == null){
			instance = new GameObject("StaticCoroutine").AddComponent<StaticCoroutine>();
		}
		instance.StartCoroutine(routine);
	}
}
