/*
 * On each trigger contact, pushes a non-kinematic rigidbody away from origin, then either breaks
 * off ChipAwayDebris on a random roll or, if there is none, sends ExplosiveDamage to a
 * Destructible on the collider's object or its parents; force and damage both use blastForce and
 * origin.
 */
using UnityEngine;


namespace DestroyIt
{
    public class ShockWall : MonoBehaviour
    {
        public float blastForce = 200;
        public Vector3 origin;


        private void OnTriggerEnter(Collider col)
        {
            // Check if object is destructible and affect it.
            var destructible = col.gameObject.GetComponentInParent<Destructible>();
            var rb = col.attachedRigidbody;

            if (rb != null && !rb.isKinematic)
            {
                // A radius of 0 applies the full force at any distance, and the 0.5 upward
                // modifier lifts the push.
                rb.AddExplosionForce(blastForce, origin, 0, 0.5f);
            }

            var chipAway = col.gameObject.GetComponent<ChipAwayDebris>();
            if (chipAway != null)
            {
                // Roll a d100 to somewhat randomize the chip away debris that's destroyed.
                if(Random.Range(1,100) > 50)
                {
                    chipAway.BreakOff(blastForce, origin, 0, 0.5f);
                }
            }
            else if (destructible != null)
            {
                // Apply explosive damage equal to the blastForce amount.
                destructible.ApplyDamage(new ExplosiveDamage { BlastForce = blastForce, Position = origin, Radius = 0, UpwardModifier = 0.5f });
            }
        }
    }
}
