/*
 * Lowers the object at spd units per second and stops it exactly at yEnd.
 */
using UnityEngine;

public class Fado : MonoBehaviour {

    public float spd = 15f;
 public float yEnd;

    void Update ()
    {
        float step = spd * Time.deltaTime;
  // Snapping stops the last step from overshooting yEnd, and disabling the component ends further
  // Update calls.
  if(transform.position.y - step < yEnd)
  {
   transform.position = new Vector3(transform.position.x, yEnd, transform.position.z);
   enabled = false;
   return;
  }
  transform.position -= new Vector3(0f, step, 0f);
    }
}
