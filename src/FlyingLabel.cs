/*
 * Floating text that rises 0.3 units per second and destroys itself after 2 seconds of unpaused
 * time. Init puts the same text on the label and its shadow but colors only the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyingLabel : MonoBehaviour {

	Text textRenderer;
	Text textShadowRenderer;
	GameObject textObject;
	GameObject textShadowObject;

	float duration;
	Vector3 moveVector;

	GameObject manager;
	General general;

	void Awake () 
	{
		manager = GameObject.Find("Manager");
		general = manager.GetComponent<General>();


		textObject = this.transform.FindChild("Text").gameObject;
		textShadowObject = this.transform.FindChild("TextShadow").gameObject;

		textRenderer = textObject.GetComponent<Text>();
		textShadowRenderer = textShadowObject.GetComponent<Text>();

		duration = 2f;
		moveVector = new Vector3(0, 0.3f, 0);
	}
	
	void Update () 
	{
		// While paused, both the countdown and the upward movement stop, so the label stays in
		// place.
		if (general.isPaused != 0)
		{
			return;
		}

		duration -= Time.deltaTime;
		if (duration <= 0f)
		{
			Destroy(this.gameObject);
		}
		this.transform.Translate(moveVector * Time.deltaTime);
	}
	public void Init(string ttext, Color tcolor)
	{
		textRenderer.text = ttext;
		textShadowRenderer.text = ttext;
		textRenderer.color = tcolor;
	}
}
