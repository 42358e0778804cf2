using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the loading screen for a few seconds, then hands on to the caller.
/// </summary>
public class LoadingScreen : MonoBehaviour
{

	public static LoadingScreen Instance;
	public float seconds = 3f;

	void Awake () {
		Instance = this;
	}

	public void LoadFake (System.Action done) {
		StartCoroutine(Load(done));
	}

	IEnumerator Load (System.Action done) {
		GetComponent<dfSprite>().enabled = true;
		yield return new WaitForSeconds(seconds);
		GetComponent<dfSprite>().enabled = false;
		done();
	}
}
