/*
 * Breaks the enemy apart. Children with a box collider are destroyed; the rest get physics and
 * fading and are detached. The loop runs backward because detaching changes the child list.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneEnemy : MonoBehaviour {

	public void Explode()
	{
		for (int i = transform.childCount-1; i >=0; i--)
		{
			var child = transform.GetChild(i).gameObject;
			
			if (child.GetComponent<BoxCollider>()!=null)
			{
				
				Destroy(child);
			}
			else
			{
				child.AddComponent<BoxCollider>();
				child.AddComponent<Rigidbody>();
				child.AddComponent<Fadero>();
				child.transform.SetParent(null);
			}

		}
	}
}
