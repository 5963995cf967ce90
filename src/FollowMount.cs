/*
 * Each LateUpdate, places the object dlt plus dltTrans units behind mount along its own forward
 * axis.
 */
using UnityEngine;

public class FollowMount : MonoBehaviour {

 public Transform mount;
 public float dlt;
 public float dltTrans;
    private void LateUpdate()
 {
  this.transform.position = mount.position - this.transform.forward * (dlt + dltTrans);
 }
}
