/*
 * Controls one cake and its stand; the stand variant sits at index pieces-2. EnableMe shows that
 * stand with a random material and decoration. Activate shows the next cake model from the shared
 * counter and gives its renderers random materials from swapCakeMats. The remaining methods play
 * particles or recolor a stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneCake : MonoBehaviour {
	public int pieces = 3;

	public GameObject[] podstavka;
	public GameObject[] colliders;
	public GameObject[] cake;
	public float[] deltaY;
		
	public GameObject ino;

	public Material[] swapCakeMats;
	public ParticleSystem[] hits;
	public ParticleSystem[] fills;
	public float[] scales;

	public void FillPart(int index)
	{
		if (index>=fills.Length)
		return;
		fills[index].Play();
	}

	public void HitPart(int index)
	{
		// The index is one-based here, unlike in FillPart.
		index--;
		if (index>=hits.Length)
		return;
		hits[index].Play();
	}

	public void AssignProps(Material mat)
	{
		// Child 0 is skipped, matching EnableMe, which picks decorations from child 1 onward.
		for (int i = 1; i < podstavka[pieces-2].transform.childCount; i++)
		{
			podstavka[pieces-2].transform.GetChild(i).GetComponent<Renderer>().material = mat;
		}
	}

	public void EnableMe()
	{
		podstavka[pieces-2].SetActive(true);
		podstavka[pieces-2].GetComponent<Renderer>().material = GControl.instance.GetRandomMat();
		// Random.Range with ints excludes the upper bound, so a child from 1 to childCount-1 is
		// shown.
		int decoration = Random.Range(1,podstavka[pieces-2].transform.childCount);
		podstavka[pieces-2].transform.GetChild(decoration).gameObject.SetActive(true);
		for (int i = pieces; i < colliders.Length; i++)
		{	
			colliders[i].SetActive(true);
		}
	}

 public void Activate()
 {
 	// Reads the cake count, then advances it. The old count is this cake's model index.
 	int count = GControl.instance.GetCake();
 	GControl.instance.PickCake(count+1);
 	cake[count].SetActive(true);


		cake[count].transform.localScale = new Vector3(scales[pieces-2], scales[pieces-2], scales[pieces-2]);

		var skinned = cake[count].GetComponentsInChildren<SkinnedMeshRenderer>();
		// Skinned renderers take priority; if any exist, plain mesh renderers are left alone.
		if (skinned != null && skinned.Length!=0)
		{
			for (int i = 0; i < skinned.Length; i++)
			{
				Material[] mat = new Material[skinned[i].materials.Length];
				int prevIndex = -1;
				int curIndex = 0;
				for (int j = 0; j < mat.Length; j++)
				{
					mat[j] = GetMat(prevIndex,ref curIndex);
					prevIndex = curIndex;
				}
				skinned[i].materials = mat;
			}
			return;
		}

		var meshes = cake[count].GetComponentsInChildren<MeshRenderer>();

		for (int i = 0; i < meshes.Length; i++)
			{
				Material[] mat = new Material[meshes[i].materials.Length];
				int prevIndex = -1;
				int curIndex = 0;
				for (int j = 0; j < mat.Length; j++)
				{
					mat[j] = GetMat(prevIndex,ref curIndex);
					prevIndex = curIndex;
				}
				meshes[i].materials = mat;
			}
 }

 /// <summary>
 /// Draws again until the pick differs from prev. With prev at -1, any material is accepted.
 /// </summary>
 public Material GetMat(int prev, ref int cur)
 {		
 	int num = Random.Range(0, swapCakeMats.Length);
 	if (num == prev)
 	return GetMat(prev, ref cur);
 	cur = num;
 	return swapCakeMats[num];

 }

 public void Animo()
 {
 	ino.SetActive(true);
 }

 public void FillMat(Material mat, int stage)
 {
 	// stage is zero-based, while child 0 of this object is skipped.
 	stage++;
	 for (int i = 0; i < transform.GetChild(stage).childCount; i++)
	 {
	 	transform.GetChild(stage).GetChild(i).GetComponent<Renderer>().material = mat;
	 }
	 
 }


}
