using DG.Tweening;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

/// <summary>
/// A pool of floating texts. Items are reused and never destroyed, and the pool grows whenever
/// every item is busy.
/// </summary>
public class InGameContextualInfoManager : MonoBehaviour
{
	// Singleton
	public static InGameContextualInfoManager current;

	[SerializeField]
	private GameObject CtxItemPrefab1;
	public Transform LevelContainer;
	public Transform ItemsContainer;

	private List<InGameContextualItemPrefabManager> ItemsList;
	private int startSize = 10;

	bool canGrow = true;

	// To use it in "LevelContainer" :
	private Vector3 DeltaPosition = new Vector3(0f, 0.15f, 0f);

	void Awake()
	{
		current = this;
	}

	void Start()
	{
		InitMe();
	}

	private void InitMe()
	{
		// ItemsList stays null until this delayed call runs. PlaceContextualItem must not be
		// called before then.
		Invoke("DelayedInit", 0.2f);
	}

	private void DelayedInit()
	{
		//Deletes junk game objects created for pooling purpose in Editor mode (TESTING ONLY)
		DeleteElements();

		//Initializes the item list and creates new items based on the initial pool size.
		ItemsList = new List<InGameContextualItemPrefabManager>();
		for (int i = 0; i < startSize; i++)
		{
			AddItemToList();
		}
	}

	//Deletes all items in container (for editor tests)
	private void DeleteElements()
	{
		// Removes any children left in the container before the pool is filled, so only items made
		// here are tracked.
		foreach (Transform child in ItemsContainer)
		{
			Destroy(child.gameObject);
		}
	}

	//Creates a new item and places it in the pool
	private InGameContextualItemPrefabManager AddItemToList()
	{
		GameObject newItemGO;
		InGameContextualItemPrefabManager newItem;

		newItemGO = Instantiate(CtxItemPrefab1, ItemsContainer);

		newItem = newItemGO.GetComponent<InGameContextualItemPrefabManager>();
		newItem.InitInList(this);
		ItemsList.Add(newItem);

		return newItem;
	}

	//Displays a contextual item (from the pool).
	public void PlaceContextualItem(InGameContextualItemType type, string text, Vector3 position, Transform parent = null, int textsizeIndex = 0) // TEXT SIZE INDEX CAN BE: 0 DEFAULT, 1 BIG, 2 VERY BIG
	{
		InGameContextualItemPrefabManager newItem;

		newItem = GetAvailableItem();
		// Lifts the text 0.15 units above the given position.
		newItem.SetAndStartItem(type, text, position + DeltaPosition, parent, textsizeIndex);
	}

	//Gets an available (not being displayed) item from the pool.
	private InGameContextualItemPrefabManager GetAvailableItem()
	{
		foreach (InGameContextualItemPrefabManager item in ItemsList)
		{
			if (item.isAvailable == true)
			{
				return item;
			}
		}

		//No available items, we add a new item
		return AddItemToList();
	}
}
