/*
 * Shows a label with a circle's owner name and combined strength value. Update hides the label
 * every frame while the circle belongs to players[1] and shows it otherwise. Awake finds the child
 * objects and the Manager, so Init must be called after Awake. A mouse click destroys the badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleBadge : MonoBehaviour {

	public Circle circle;
	public GameObject visualObject;
	public Text text;

	GameObject manager;
	ManageUI manageUI;
	General general;

	void Awake () 
	{
		visualObject = transform.FindChild("Visual").gameObject;
		text = visualObject.transform.FindChild("Text").gameObject.GetComponent<Text>();

		manager = GameObject.Find("Manager");

		manageUI = manager.GetComponent<ManageUI>();
		general = manager.GetComponent<General>();

	}

	public void Init(Circle tcircle)
	{
		circle = tcircle;
		RefreshInfo();
	}

	void Update ()
	{
		RefreshVisibility();
	
	}

	void OnMouseDown()
	{
		Debug.Log("Click");
		Destroy();
	}

	void RefreshVisibility()
	{
		// players[1] is compared by reference. Checking activeSelf first means SetActive is called
		// only when the state actually has to change.
		if (circle.owner == general.players[1])
		{
			if (visualObject.activeSelf == true)
			{
				Hide();
			}
		}
		else
		{
			if (visualObject.activeSelf == false)
			{
				Show();
			}
		}
	}

	/// <summary>
	/// Update never calls this, so the text changes only when Init or an outside caller runs
	/// RefreshInfo.
	/// </summary>
	public void RefreshInfo()
	{
		string str = "Owner: " + circle.owner.name;
		str += "\nStrength: " + circle.ownerCombinedAIValue;
		text.text = str;
	}

	public void Destroy ()
	{
		Destroy(this.gameObject);
	}
	public void Show()
	{
		visualObject.SetActive(true);
	}
	public void Hide()
	{
		visualObject.SetActive(false);
	}
}
