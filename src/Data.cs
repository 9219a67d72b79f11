/*
 * Holds the game's content and choices as an asset: egg foils, machine, backdrop and ramp options,
 * and rows of toy items, each row with a super item. Each read of Foil or ItemWon draws a new
 * random result, and ItemWon also unlocks the drawn item.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Item{
	public bool unlocked;
	public Sprite sprite;
	public string name;
	/// <summary>
	/// Weight in the draw: an item with 3 is three times as likely as one with 1.
	/// </summary>
	[Range(1,10)]
	public int probability = 1;
}

[System.Serializable]
public class SuperItem{
	public bool unlocked;
	public Sprite sprite;
	public string name;
	public int coins;
}

[System.Serializable]
public class ItemArray{
	public List<Item> items;
	public SuperItem superItem;
}

[System.Serializable]
public class SpriteAndMaterial{
	public Sprite sprite;
	public Material material;
	public bool unlocked;
	public UnlockType unlockType;
	public int ramp;
	public int coins;
}

[CreateAssetMenu(fileName = "Data", menuName = "SurpriseEggToys/Data", order = 1)]
public class Data : ScriptableObject{
	public int startingCoins;
	public List<Material> eggFoils;
	public List<SpriteAndMaterial> machines;
	public List<SpriteAndMaterial> MachineBackgrounds;
	public List<SpriteAndMaterial> ramps;

	public int numberOfRamps;
	public int activeRamp;

	public List<ItemArray> itemArrays;
	public Material currentEggFoil;
	private Item itemWon;

	void RandomFoil(){
		currentEggFoil = eggFoils[Random.Range(0,eggFoils.Count)];
	}

	void RandomItemUnlock(){
		// Each item is added once per probability point, so items A at 1 and B at 3 give [A, B, B,
		// B] and B wins 3 times in 4. At least one item is needed.
		List<Item> weightedItems = new List<Item>();
		foreach(ItemArray array in itemArrays){
			foreach (Item it in array.items){
				for(int i=0;i<it.probability;i++){
					weightedItems.Add(it);
				}
			}
		}
		int random = Random.Range(0,weightedItems.Count);
		itemWon = weightedItems[random];
		foreach(ItemArray array in itemArrays){
			bool found = false;
			foreach (Item it in array.items){
				if(it == itemWon){
					// unseenToys grows only when the item was still locked, so drawing a toy
					// already owned adds nothing.
					if(it.unlocked == false)
						GlobalVariables.unseenToys += 1;
					it.unlocked = true;
					found = true;
					break;
				}
			}
			if(found == true)
				break;
		}
		itemWon.unlocked = true;
	}

	public bool UnlockSuperReady(int rowIndex){
		// True only when every item in the row is unlocked; an empty row gives true.
		bool result = true;
		foreach(Item it in itemArrays[rowIndex].items){
			if(it.unlocked == false)
				result = false;
		}
		return result;
	}

	/// <summary>
	/// Each read runs a new draw and unlock, so read it once per egg.
	/// </summary>
	public Item ItemWon{get{ RandomItemUnlock(); return itemWon;}}
	public Material Foil{get{ RandomFoil(); return currentEggFoil;}}
}
