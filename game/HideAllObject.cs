using UnityEngine;

/// <summary>
/// Hides every object in hideObject; GameController calls it on the way into the album.
/// </summary>
public class HideAllObject : Singleton<HideAllObject> {

	public GameObject[] hideObject;

	public void HideObject () {
		for (int i = 0, length = hideObject.Length; i < length; i++) {
			hideObject [i].SetActive (false);
		}
	}
}
