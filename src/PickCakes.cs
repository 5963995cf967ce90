/*
 * Level and stage pairs, gathered in a list that Unity can serialize.
 */
using System.Collections.Generic;

[System.Serializable]
public class LevelStage
{
	public int level;
	public int stage;
}

[System.Serializable]
public class PickCakes
{
	public List<LevelStage> piko = new List<LevelStage>();
}
