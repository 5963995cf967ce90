/*
 * Builds level data from a text asset at Awake. Each line holds a level number followed by
 * comma-separated values: a 1 marks a new cake, and any other number is a stage size. lvls maps
 * level to Level, and cakeLevels maps each cake index to the level that unlocks it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class LevelParser : MonoBehaviour {
	public TextAsset levels;
	public static LevelParser instance;

	void Awake()
	{
		instance = this;
		ParseLevels();
	}

	public float GetAll(int lvl)
	{
		float f =0;
		foreach (var item in lvls[lvl].stages)
		{
			f+=item;
		}
		return f;
	}

	/// <summary>
	/// Sums the first fullStages stage sizes and adds hits. For example, stages 3,4,5 with
	/// fullStages 2 and hits 1 give 8.
	/// </summary>
	public float GetAllC(int lvl,int fullStages, int hits)
	{
		float f =0;
		for (int i = 0; i < fullStages; i++)
		{
			f+=lvls[lvl].stages[i];
		}
		f+=hits;
		return f;
	}

	public void ParseLevels()
	{
		string[] lines = levels.text.Split(new string[]{"\n", "\r\n"},StringSplitOptions.RemoveEmptyEntries);
		// Cakes 1 to 4 exist from the start, so cakes unlocked by levels are numbered from 5.
		cakeLevels.Add(1,0);
		cakeLevels.Add(2,0);
		cakeLevels.Add(3,0);
		cakeLevels.Add(4,0);
		int cur = 5;
		int chestCur = 0;
		for (int i = 0; i < lines.Length; i++)
		{
			string[] values = lines[i].Split(new char[]{','});
			// A line without a comma ends parsing.
			if (values.Length<=1)
			break;
			Level l = new Level();
			l.num = int.Parse(values[0]);
			for (int j = 1; j < values.Length; j++)
			{
				if (values[j].Length<1)
				continue;
				int value = int.Parse(values[j]);
				if (value == 1)
				{
					cakeLevels.Add(cur, l.num);
					cur++;
					l.newCake = 1;
				}
				else
				{	
					l.stages.Add(value);
				}
			}
			
			// Every second level without a new cake gets a chest.
			if (l.newCake==0)
			{
				chestCur++;
			}
			if (chestCur == 2)
			{
				l.chest = 1;
				chestCur = 0;
			}
			if (l.num>=37)
			{
				l.newCake=0;
			}
			lvls.Add(l.num, l);
			
		}
	}

	public int GetNumCakes(int lvl)
	{
		int count = 0;
		for (int i = 1; i < lvl; i++)
		{
			
			count+=lvls[i].newCake;
		}
		return count+4;
	}

	public Dictionary<int, Level> lvls = new Dictionary<int, Level>();

	public Dictionary<int, int> cakeLevels = new Dictionary<int, int>();

	// Use this for initialization
	void Start () {
		
	}


	
}

public class Level
{
	public int num;
	public int newCake = 0;
	public int chest = 0;
	public List<int> stages = new List<int>();
}
