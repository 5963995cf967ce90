/*
 * Runs the shop. The Shop item list is saved as JSON in PlayerPrefs under "shop" and reloaded in
 * Start. Icons sit in three tier groups under iconRoot's parent. Start wires each icon button to
 * Clicked, unlocks bought items and re-equips the saved one. Upgrade spends curPrice berries to
 * unlock a random unbought item of the current tier. Clicked equips an item, highlights it, shows
 * its upgrade object and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class Shop
{
	public List<Item> items = new List<Item>();
}

public class OneShop : MonoBehaviour {

	public int curPrice = 500;
	public Shop shop;
	public static OneShop instance;

	public Transform upgrades;
	public Transform iconRoot;
	public GameObject view;
	public GameObject[] toHide;

	/// <summary>
	/// True while the shop view is open.
	/// </summary>
	public bool state = false;

	public Color swap;

	void Awake()
	{
		instance = this;
	}

	public void SaveShop()
	{
		string json = JsonUtility.ToJson(shop);
		PlayerPrefs.SetString("shop", json);
	}

	public void Close()
	{
		GoogleMobileAdsDemoScript.instance.ShowBanner();
		state = false;
		view.SetActive(false);
		GControl.instance.ShowAdd(true);

		for (int i = 0; i < toHide.Length; i++)
		{
			toHide[i].SetActive(true);
		}
	}

	public void Show()
	{
		GoogleMobileAdsDemoScript.instance.HideBanner();
		state = true;
		GControl.instance.ShowAdd(false);
		view.SetActive(true);
		for (int i = 0; i < toHide.Length; i++)
		{
			toHide[i].SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
		// Without a saved key, the item list set in the inspector is used.
		if (PlayerPrefs.HasKey("shop"))
		shop = JsonUtility.FromJson<Shop>(PlayerPrefs.GetString("shop"));

		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < iconRoot.parent.GetChild(i).childCount; j++)
			{
				if (iconRoot.parent.GetChild(i).GetChild(j).GetComponent<Text>()!=null)
				{
					// Text children are labels, not item icons.
					continue;
				}
				// Copied into a loop-local variable so that each listener keeps its own name.
				string itemName = iconRoot.parent.GetChild(i).GetChild(j).name;
				iconRoot.parent.GetChild(i).GetChild(j).GetComponentInChildren<Button>().onClick.AddListener(()=> {Clicked(itemName);});
			}
		}

		ClearItems();
	

		ParseShop();
		Item item = shop.items.Find(x=>x.equipped==1);
		if (item!=null)
		Clicked(item.itemName);
	
	}

	public void ChangeRoot(int l)
	{
		// Switches the active tier. curRoot decides which items Upgrade can unlock.
		iconRoot = iconRoot.parent.GetChild(l);
		curRoot = l;
	}

	public void ParseShop()
	{
		foreach (var k in shop.items)
		{
			if (k.buyed==1)
			{
				EnableItem(k.itemName);

			}
		}
	}
	
	public void ClearItems()
	{
		for (int j = 0; j < 3; j++)
		{
			for (int i = 0; i < iconRoot.parent.GetChild(j).childCount; i++)
			{
				if (iconRoot.parent.GetChild(j).GetChild(i).GetComponent<Text>()!=null)
				{
					continue;
				}
				
				iconRoot.parent.GetChild(j).GetChild(i).GetComponent<Image>().color = Color.white;
			}
		}

		for (int i = 0; i < upgrades.childCount; i++)
		{
			upgrades.GetChild(i).gameObject.SetActive(false);
		}
	}

	public Transform FindItem(string itm)
	{
		for (int i = 0; i < 3; i++)
		{
			var res = iconRoot.parent.GetChild(i).Find(itm);
			if (res!=null)
			{
				return res;
			}
		}
		return null;
		
	}

	public void EnableItem(string itm)
	{
		var res = FindItem(itm);
		Debug.Log(itm);
		// Each icon needs chose and lock children. This removes the lock and hides the selection
		// frame.
		res.Find("chose").gameObject.SetActive(false);
		res.Find("lock").gameObject.SetActive(false);
	}

	[ContextMenu("ClearPrefs")]
	public void ClearAll()
	{
		PlayerPrefs.DeleteAll();
	}

	int curRoot = 0;
	public void Clicked(string s)
	{	
		ClearItems();
		
		Item item = shop.items.Find(x=>x.itemName==s);
	
		// Only one item stays equipped, and clicking an item also marks it bought.
		shop.items.ForEach(x=>x.equipped=0);
		item.buyed = 1;
		item.equipped = 1;
		
		FindItem(s).GetComponent<Image>().color = swap;

		SaveShop();
		upgrades.Find(s).gameObject.SetActive(true);
		EnableItem(s);
	}

	public void Upgrade()
	{
		StartCoroutine(GetUpgrade());
	}

	public IEnumerator GetUpgrade()
	{
		if (GControl.berCount<curPrice)
		{

			yield break;
		}

		int flickers = 4;
		
		var filtered = shop.items.FindAll(x=> x.buyed==0 && x.tier == curRoot);

		// Returns before charging when the tier has nothing left to unlock.
		if (filtered.Count == 0)
		yield break;

		GControl.instance.SpendMoney(curPrice);

		int fin = Random.Range(0,filtered.Count);

		GameObject prev = null;

		// Flickers the selection frame over four random candidates, 0.1 s apart. The last one
		// shown is the item unlocked, so the first fin pick is overwritten.
		for (int i = 0; i < flickers; i++)
		{
			fin = Random.Range(0,filtered.Count);
			Debug.Log(filtered[fin].itemName);
			var icon= FindItem(filtered[fin].itemName);
			icon.Find("chose").gameObject.SetActive(true);
			if (prev!=null)
			prev.SetActive(false);

			yield return new WaitForSeconds(0.1f);
			prev = icon.Find("chose").gameObject;
		}

		prev.transform.parent.Find("lock").gameObject.SetActive(false);

		prev.SetActive(false);

		Clicked(filtered[fin].itemName);
	}
	

	// Update is called once per frame
	void Update () {
		
	}
}
