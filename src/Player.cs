/*
 * One side in the game, with a name fixed by id and a color taken from ManageUI.playerColors[id].
 * It keeps counters per resource type and per thing type. The constructor sizes these lists from
 * ManageContent's resource and thing type counts, so those must be loaded first, and index i in
 * each list refers to the i-th type.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player {

	public Color color;

	public int id;
	public string name;
	public int levelsGainedEver;

	public List<Thing> things = new List<Thing>();
	public List<int> thingsOfType = new List<int>();
	public List<int> resources = new List<int>();
	public List<int> resourcesHarvestedEver = new List<int>();
	public List<int> thingsOfTypeCreatedEver = new List<int>();
	public List<int> thingsOfTypeFraggedEver = new List<int>();




	public Player (int tid)
	{
		GameObject manager = GameObject.Find("Manager");
		General general = manager.GetComponent<General>();
		ManageContent manageContent = manager.GetComponent<ManageContent>();
		
		id = tid;
		switch(id)
		{
		case 0:
			name = "Monsters";
			break;
		case 1:
			name = "You";
			break;
		case 2:
			name = "Evil Kingdom";
			break;
		default:
			name = "Unknown";
			break;
		}
		// id must be a valid index into playerColors.
		color = GameObject.Find("Manager").GetComponent<ManageUI>().playerColors[id];
		levelsGainedEver = 0;
		for (int i = 0; i < manageContent.resourceTypes.Count; i++)
		{
			resources.Add(0);
			resourcesHarvestedEver.Add(0);
		}
		
		// The first four resources get starting amounts by position, so at least four resource
		// types must exist or this throws.
		resources[0] = general.startWood;
		resources[1] = general.startFood;
		resources[2] = general.startGold;
		resources[3] = general.startDiamonds;
		
		for (int i = 0; i < manageContent.thingTypes.Count; i++)
		{
			thingsOfType.Add(0);
			thingsOfTypeCreatedEver.Add(0);
			thingsOfTypeFraggedEver.Add(0);
		}
	}

	/// <summary>
	/// Adds to both the spendable amount and the lifetime harvest total; a negative amount lowers
	/// both.
	/// </summary>
	public void GetResource(int resourceTypeId, int tamount)
	{
		resources[resourceTypeId] += tamount;
		resourcesHarvestedEver[resourceTypeId] += tamount;
	}
}
