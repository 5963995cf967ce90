/*
 * Turns a held mouse button or touch into a projectile that spawns at the gun point and stretches
 * along z while the press lasts. Each Update first returns early when dead, when the OneShop,
 * CakesCont or GControl flags say so, or when the pointer is over the listed rects or any UI
 * object. While shooting, the projectile follows the gun point; once shooting stops, its Move
 * component is enabled and the reference is cleared, so the next press spawns a new one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PControl : MonoBehaviour {

	public Transform gunPoint;
	public GameObject projectile;
	float lastTm;
	float prevTm;
	public bool dead;
	public bool started;
	public static PControl instance;
	float holdT;
	public FollowMount gun;
	bool decr;
	public GameObject particle;
	public bool shoot;
	bool soundPlayed;
	private void Awake() {
		instance=this;
	}
	private void Start() {
	}
	public float delta = 0.1f;
	float maxDlt=1f;
    private List<Rect> noPoses = new List<Rect>();
	/// <summary>
	/// Returns true if the mouse position lies inside any of the given rects; an empty array gives
	/// false.
	/// </summary>
	public bool Checko(RectTransform[] obj) {
		bool inside=false;
		for(int i = 0; i < obj.Length; i++) {
			if(RectTransformUtility.RectangleContainsScreenPoint(obj[i],Input.mousePosition)) {
				inside=true;
				break;
			}
		}
		return inside;
	}
	int projNum;
	GameObject _lasto;
	public GameObject lastProjectile;
	public RectTransform[] nos;
	public GameObject uiBegin;
	public RectTransform[] audo;
	/// <summary>
	/// The first call after a release instantiates a projectile with GControl's current material
	/// and a numbered name. Later calls only grow its z scale by 60 per second, so holding for 0.5
	/// s adds 30.
	/// </summary>
	public void Press() {
		if(lastProjectile!=null) {
			Vector3 scl=lastProjectile.transform.localScale;

			lastProjectile.transform.localScale = new Vector3(scl.x,scl.y,scl.z+Time.deltaTime*60);
			return;
		}
		GameObject inst = Instantiate(projectile);
		inst.GetComponentInChildren<Renderer>().material=GControl.instance.curMat;
		inst.transform.position = gunPoint.position;
		inst.name+=projNum;
		lastProjectile=inst;
		projNum++;
	}
	void LateUpdate() {
		if(prevTm>Time.time) {
			if(lastProjectile != null && shoot==false) {
				lastProjectile.GetComponent<Move>().enabled=true;
				lastProjectile=null;
			}
		}
	}
	void Update () {
		shoot=false;
		if(dead)return;
		if(OneShop.instance==null)return;
		if(OneShop.instance.state)return;
		if(CakesCont.instance.opened)return;
		if(GControl.instance.roundComplete)return;
		if(GControl.instance.loading.activeSelf)return;
		if(uiBegin.activeSelf) {
			if(Checko(nos))return;
		}
		if(Checko(audo))return;
		if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) { return; }
		if(GControl.instance.dailyObj.activeSelf)return;
		if(GControl.instance.inTrans) { particle.SetActive(false); shoot=false;}
		// Resetting the flag whenever the particle is hidden makes the shot sound play once per
		// press, not every frame.
		if(!particle.activeSelf)soundPlayed=false;
		if(Input.GetMouseButton(0)&&!GControl.instance.inTrans) {
			if(!started) {started=true;GControl.instance.StartGame();}
			if(!soundPlayed) {
				soundPlayed=true;
				SoundControl.instance.PlaySound(GControl.instance.shot);
			}
			shoot=true;particle.SetActive(true); lastTm=Time.time; Press();prevTm=Time.time;
		}
		// holdT rises while held and falls after release, clamped to 0..maxDlt; holding 0.3 s
		// then releasing for 0.1 s leaves 0.2, which is passed to the gun.
		if(Input.GetMouseButton(0)) {
			decr=false;
			holdT+=Time.deltaTime;
			if(holdT>maxDlt)holdT=maxDlt;
		}
		if(!Input.GetMouseButton(0)) {
			decr=true;
		}
		if(Input.GetMouseButtonUp(0)&&!GControl.instance.inTrans) { shoot=false; particle.SetActive(false);}
		if(decr) {
			holdT-=Time.deltaTime;
			if(holdT<0)holdT=0;
		}
		gun.dlt=holdT;
		if(shoot) {
			if(lastProjectile!=null) {
				lastProjectile.transform.position = gunPoint.position;
			}
		}
		// Once shooting stops, the projectile is launched and released, so the next Press creates
		// a fresh one.
		if(shoot==false) {
			if(lastProjectile!=null) {
				lastProjectile.GetComponent<Move>().enabled=true;
				lastProjectile=null;
			}
		}
	}
}
