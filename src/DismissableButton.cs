/*
 * Click destroys the GameObject this component sits on, dismissing it with its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class DismissableButton : MonoBehaviour {

	public void Click ()
	{
		Destroy(this.gameObject);
	}
}
