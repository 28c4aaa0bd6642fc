/*
 * Serializable copy of a player's progress, filled by Refresh from general.players[id]. The lists
 * are assigned by reference, so after Refresh they are the same List objects that the live Player
 * keeps changing until the data is written. id must be a valid index into general.players.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerData 
{
	public int id;
	public int levelsGainedEver;

	public List<int> resources = new List<int>();
	public List<int> resourcesHarvestedEver = new List<int>();
	public List<int> thingsOfTypeCreatedEver = new List<int>();
	public List<int> thingsOfTypeFraggedEver = new List<int>();

	public PlayerData()
	{
	}

	public PlayerData (int tid)
	{
		id = tid;
	}

	public void Refresh()
	{
		General general = GameObject.Find("Manager").GetComponent<General>();
		Player player = general.players[id];


		levelsGainedEver = player.levelsGainedEver;
		resources = player.resources;
		resourcesHarvestedEver = player.resourcesHarvestedEver;
		thingsOfTypeCreatedEver = player.thingsOfTypeCreatedEver;
		thingsOfTypeFraggedEver = player.thingsOfTypeFraggedEver;
	}

	
}
