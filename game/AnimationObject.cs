/*
 * Wraps the Animator on its own GameObject so other code can play one Inspector-configured state
 * by name and hide or show the object.
 */
using UnityEngine;

public class AnimationObject : MonoBehaviour {

    private Animator Animator;

    public string playAnimationName;

	void Awake () {
        Animator = GetComponent<Animator>();
    }

	void Update () {
	
	}

    public void Play () {
        Animator.Play(playAnimationName);
    }

    public void hideObject()
    {
        gameObject.SetActive(false);
    }

    public void showObject()
    {
        gameObject.SetActive(true);
    }

}
