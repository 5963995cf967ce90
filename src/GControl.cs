/*
 * Runs the game. Start sets up the saved level's cake and level icons and starts the title menu.
 * WeHit takes what Trigo reports: a projectile picks a berry, breaks an enemy, or counts a hit on
 * the cake's current stage, which is filled once the level's data says it is full. When every
 * stage is full the round is complete, the end screen slides in and the next level is saved;
 * NextLevel slides it out and sets up that level's cake. Berries are saved under "berries".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GControl : MonoBehaviour {
	public static GControl instance;
	public static int berCount;
	public Material curMat;
	public Material[] mats;
	public GameObject cakePrefab;
	public OneCake curCake;
	public OneLevel[] levelIcons;
	public Image progress;
	public Text berText;
	public GameObject loading;
	public GameObject dailyObj;
	public GameObject addObj;
	public AudioClip shot;
	public AudioClip pickBerry;
	public AudioClip music;
	public bool roundComplete;
	public bool inTrans;
	public int level;
	public int stage;
	int hits;

	void Awake()
	{
		instance = this;
		berCount = PlayerPrefs.GetInt("berries");
	}

	void Start()
	{
		SaveBerries();
		SetupLevel();
		GUISystem.instance.StartDoing();
	}

	public void SetupLevel()
	{
		level = PlayerPrefs.GetInt("level", 1);
		stage = 0;
		hits = 0;
		roundComplete = false;
		progress.fillAmount = 0;
		if (curCake != null)
		Destroy(curCake.gameObject);
		curCake = Instantiate(cakePrefab).GetComponent<OneCake>();
		curCake.pieces = LevelParser.instance.lvls[level].stages.Count;
		curCake.EnableMe();
		curCake.AssignProps(GetRandomMat());
		curCake.Activate();
		// Each icon stands for one level of the row that holds the current one.
		for (int i = 0; i < levelIcons.Length; i++)
		{
			int num = (level-1)/levelIcons.Length*levelIcons.Length+1+i;
			levelIcons[i].Fill(num<level ? 2 : num==level ? 1 : 0);
		}
	}

	public Material GetRandomMat()
	{
		return mats[Random.Range(0, mats.Length)];
	}

	/// <summary>
	/// The saved counter runs on; the model it gives stays within the cakes unlocked by the level.
	/// </summary>
	public int GetCake()
	{
		int count = System.Math.Min(LevelParser.instance.GetNumCakes(level), curCake.cake.Length);
		return PlayerPrefs.GetInt("cake")%count;
	}

	public void PickCake(int num)
	{
		PlayerPrefs.SetInt("cake", num);
	}

	public void ShowAdd(bool show)
	{
		addObj.SetActive(show);
	}

	public void SpendMoney(int sum)
	{
		berCount -= sum;
		SaveBerries();
	}

	void SaveBerries()
	{
		PlayerPrefs.SetInt("berries", berCount);
		berText.text = berCount.ToString();
	}

	public void StartGame()
	{
		GUISystem.instance.Play();
		GUISystem.instance.EnableHint(0, 0);
	}

	public void WeHit(GameObject obj, string tag)
	{
		if (tag != "Projectile")
		return;
		if (obj.GetComponent<OneBerry>() != null)
		{
			obj.GetComponent<OneBerry>().Pickup();
			berCount++;
			SaveBerries();
		}
		else if (obj.GetComponent<OneEnemy>() != null)
		{
			obj.GetComponent<OneEnemy>().Explode();
		}
		else if (obj.GetComponent<OneCake>() != null && !roundComplete)
		{
			HitCake();
		}
	}

	void HitCake()
	{
		var stages = LevelParser.instance.lvls[level].stages;
		hits++;
		curCake.HitPart(stage+1);
		if (hits >= stages[stage])
		{
			curCake.FillMat(curMat, stage);
			curCake.FillPart(stage);
			stage++;
			hits = 0;
		}
		progress.fillAmount = LevelParser.instance.GetAllC(level, stage, hits)/LevelParser.instance.GetAll(level);
		if (stage < stages.Count)
		return;
		roundComplete = true;
		curCake.Animo();
		GUISystem.instance.StartEnding();
		// After the last level in the data, that level is played again.
		PlayerPrefs.SetInt("level", LevelParser.instance.lvls.ContainsKey(level+1) ? level+1 : level);
	}

	public void NextLevel()
	{
		StartCoroutine(Going());
	}

	IEnumerator Going()
	{
		inTrans = true;
		GUISystem.instance.EndEnding();
		yield return new WaitForSeconds(1);
		SetupLevel();
		inTrans = false;
	}
}
