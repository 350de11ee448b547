/*
 * Sets the Animator trigger named TriggerName once, when the component starts.
 */
using UnityEngine;

public class MashAnimatorTrigger : MonoBehaviour {

	public string TriggerName;
	private Animator animator;

	private bool done = false;

	void Start () {
		animator = GetComponent<Animator>();
		animator.SetTrigger(TriggerName);
	}
	
	void Update () {
		done = true;
	}
}
