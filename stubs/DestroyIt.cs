/*
 * Stand-in for the DestroyIt destruction asset, which no registry serves: small working
 * replacements for the members that ShockWall calls. A Destructible loses hit points to damage and
 * is destroyed at zero; ChipAwayDebris breaks off as a loose rigidbody under the explosion force.
 */
using UnityEngine;

namespace DestroyIt
{
	public class ExplosiveDamage
	{
		public float BlastForce { get; set; }
		public Vector3 Position { get; set; }
		public float Radius { get; set; }
		public float UpwardModifier { get; set; }
	}

	public class Destructible : MonoBehaviour
	{
		public float hitPoints = 100;

		public void ApplyDamage(ExplosiveDamage damage)
		{
			hitPoints -= damage.BlastForce;
			Debug.Log($"{name} takes {damage.BlastForce} damage, {hitPoints} hit points left");
			if (hitPoints <= 0)
				Destroy(gameObject);
		}
	}

	public class ChipAwayDebris : MonoBehaviour
	{
		public void BreakOff(float blastForce, Vector3 origin, float radius, float upwardModifier)
		{
			transform.SetParent(null);
			gameObject.AddComponent<Rigidbody>().AddExplosionForce(blastForce, origin, radius, upwardModifier);
			Debug.Log(name + " breaks off");
		}
	}
}
