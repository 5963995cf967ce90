/*
 * Fades the renderer's material alpha down from 1 at spd per second and destroys the object once
 * alpha falls below zero.
 */
using UnityEngine;

public class Fadero : MonoBehaviour
{
    private float t = 1;
    private float spd = 4f;
    private Renderer ren;
    private Color color;

    void Start ()
    {
  ren = GetComponent<Renderer>();
  if(ren == null)
  {
   Destroy(this.gameObject);
   return;
  }
  color = ren.material.color;
     }

    void Update()
    {
  // With spd 4, alpha reaches zero after about 0.25 seconds.
  t -= Time.deltaTime * spd;
  ren.material.color = new Color(color.r, color.g, color.b, t);
  if(t < 0)
  {
   Destroy(this.gameObject);
  }
 }
}
