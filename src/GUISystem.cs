/*
 * Drives the animated menus with coroutines. Each Transpo names a target and two anchor
 * transforms, and DoMove slides a target between those anchors along the curve. StartDoing slides
 * the title elements in and pulses the tap-to-play text until EndDoing clears the shared menuShown
 * flag; on its first call only, it also starts the endless scale and drift loops. StartEnding and
 * EndEnding slide the end-screen set in and out. The buttons are wired in Awake, where the static
 * instance is set. StartShop and BackShop swap the menu slide for the shop panel slide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;


/// <summary>
/// One animated element: target is the moved object and beg and end are its anchor points. dir is
/// read only by DoMoveDir.
/// </summary>
[System.Serializable]
public class Transpo
{
	public Transform target;
	public Transform beg;
	public Transform end;
	public Vector3 dir = new Vector3(0,1,0);
}

public class GUISystem : MonoBehaviour {
	public AnimationCurve curv;
	public Text tap2play;
	public Transpo[] stf;
	public Image[] fades;
	public Transpo[] mdirs;
	public Transpo[] endo;
	public Transpo shop;
	public static GUISystem instance;
	/// <summary>
	/// EndDoing clears this to stop the pulse and fade loops, and StartDoing sets it again.
	/// </summary>
	bool menuShown = true;
	/// <summary>
	/// Counts StartDoing calls so that the endless loops start only once.
	/// </summary>
	int startCount = 0;
	float tim = 1;
	public GameObject[] hints;
	public Button backShop;
	public Button startShop;
	public Button play;

	void Awake()
	{
		instance = this;
		AssignButtons();
	}

	public void AssignButtons()
	{
		backShop?.onClick.AddListener(()=>{BackShop(); });
		startShop?.onClick.AddListener(()=>{StartShop(); });
		play?.onClick.AddListener(()=>{Play(); });
	}

	/// <summary>
	/// Endless drift: each second of frame time, the target snaps back to from and then moves along
	/// dir at 100 units per second. For a unit dir it repeats a path about 100 units long.
	/// </summary>
	public IEnumerator DoMoveDir(Transform what, Transform from, Vector3 dir)
	{
		int spd = 100;
		while (true)
		{
			float t = 0;
			what.position = from.position;
			while (t < 1)
			{
				t+=Time.deltaTime;
				what.position += dir*Time.deltaTime*spd;
				yield return null;
			}
		}
	}



	public void EnableHint(int index, float t)
	{
		StartCoroutine(EnHint(index,t));
	}

	/// <summary>
	/// Waits t seconds, fades the hint's CanvasGroup in over about one second, holds for one
	/// second, then fades it out. The hint object needs a CanvasGroup.
	/// </summary>
	public IEnumerator EnHint(int index, float t)
	{
		yield return new WaitForSeconds(t);
		float al = 0;
		while (al  < 1)
		{
			al += Time.deltaTime;
			hints[index].GetComponent<CanvasGroup>().alpha =  al;
			yield return null;
		}
		yield return new WaitForSeconds(1);
		while (al  > 0)
		{
			al -= Time.deltaTime;
			hints[index].GetComponent<CanvasGroup>().alpha =  al;
			yield return null;
		}

	}

	/// <summary>
	/// Optionally waits, then slides what from from toward to. It samples curv as t runs from 0 to
	/// 1 over about one second, so the curve shapes the easing.
	/// </summary>
	public IEnumerator DoMove(Transform what, Transform from, Transform to, float wait=0)
	{
		yield return new WaitForSeconds(wait);
		Vector3 dir = to.position - from.position;
		float t = 0;
		while (t < 1)
		{
			float act = curv.Evaluate(t);
			what.position = from.position+dir*act;
			t+= Time.deltaTime;
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Endless pulse: the scale bounces between 1 and 1.5 at one unit per second. Alpha falls
	/// linearly with scale, so scale 1 gives alpha 1 and scale 1.25 gives alpha 0.5.
	/// </summary>
	public IEnumerator FadeNScale(Image img)
	{
		float t0 = 1;
		float max = 1.5f;
		float t = 1;
		float dir = 1;
		float spd = 1;

		while (true)
		{
			float act = t + dir*Time.deltaTime*spd;
			// Reverses before stepping past a bound, which keeps the scale between 1 and 1.5.
			if (act>max || act < t0)
			{
				dir*=-1;
			}
			act= t + dir*Time.deltaTime*spd;
			img.transform.localScale = new Vector3(act, act, act);
			img.color = new Color(img.color.r, img.color.g, img.color.b, 1-((act-t0)/(max-t0)));
			t = act;
			yield return null;
		}
	}

	/// <summary>
	/// Grows the image to 1.5 and back once; the second reversal ends the loop, and the scale is
	/// then reset to 1.
	/// </summary>
	public IEnumerator ScalePong(Image img, int num)
	{
		float t0 = 1;
		float max = 1.5f;
		float t = 1;
		float dir = 1;

		int turns = 0;
		while (true)
		{
			float act = t + dir*Time.deltaTime;
			if (act>max || act < t0)
			{
				dir*=-1;
				turns++;
				if (turns == 2)
				break;
			}
			act= t + dir*Time.deltaTime;
			img.transform.localScale = new Vector3(act, act, act);
			t = act;
			yield return null;
		}
		
		img.transform.localScale = new Vector3(1, 1, 1);
		yield return null;
	}

	/// <summary>
	/// After tm seconds, and once text is non-null, shows the text and swings its alpha between 1
	/// and 0 until menuShown is cleared. It then hides the text.
	/// </summary>
	public IEnumerator FadePong(float tm, Text text)
	{
		yield return new WaitForSeconds(tm);
		while (true)
		{
			if (text != null)
			break;
			yield return null;
		}
		
		text.gameObject.SetActive(true);
		float t0 = 1;
		float dir = -1;
		float spd = 1;
		float act = t0;
		while (true)
		{
			if (!menuShown)
			break;
			float next = act + dir*Time.deltaTime*spd;
			if (next < 0 || next>1)
			{
				dir*=-1;
			}
			next= act + dir*Time.deltaTime*spd;
			
			
			text.color = new Color(text.color.r, text.color.g, text.color.b,next);
			act = next;
			yield return null;
		}
		text.gameObject.SetActive(false);
	}

	/// <summary>
	/// Fades the text in from 0 to 1, holds for stay seconds, fades it out, then hides it. Clearing
	/// menuShown cuts this short.
	/// </summary>
	public IEnumerator FadeOnce(float tm, Text text, float stay)
	{
		yield return new WaitForSeconds(tm);
		
		text.gameObject.SetActive(true);
		float t0 = 0;
		float dir = 1;
		float spd = 1;
		float act = t0;
		int turns = 0;
		while (true)
		{
			if (!menuShown)
			break;
			float next = act + dir*Time.deltaTime*spd;
			if (next < 0 || next>1)
			{
				dir*=-1;
				turns++;
				if (turns==2)
				break;
				yield return new WaitForSeconds(stay);
			}
			next= act + dir*Time.deltaTime*spd;
			
			
			text.color = new Color(text.color.r, text.color.g, text.color.b,next);
			act = next;
			yield return null;
		}
		text.gameObject.SetActive(false);
	}

	/// <summary>
	/// wait delays each slide-in. BackShop passes 1 so the menu returns after the shop has slid
	/// out.
	/// </summary>
	public void StartDoing(float wait = 0)
	{
		menuShown = true;
		StartCoroutine(FadePong(1, tap2play));
		for (int i = 0; i < stf.Length; i++)
		{
			StartCoroutine(DoMove(stf[i].target, stf[i].beg, stf[i].end, wait));
		}
		startCount++;
		if (startCount==1)
		{
			for (int i = 0; i < fades.Length; i++)
			{
				StartCoroutine(FadeNScale(fades[i]));
			}
			for (int i = 0; i < mdirs.Length; i++)
			{
				StartCoroutine(DoMoveDir(mdirs[i].target, mdirs[i].beg, mdirs[i].dir));
			}
		}
	}

	/// <summary>
	/// Slides the menu elements back from end to beg. Clearing menuShown ends only the tap-to-play
	/// pulse; the scale and drift loops keep running.
	/// </summary>
	public void EndDoing()
	{
		
		menuShown = false;
		for (int i = 0; i < stf.Length; i++)
		{
			StartCoroutine(DoMove(stf[i].target, stf[i].end, stf[i].beg));
		}
	}

		public void StartEnding()
	{
		for (int i = 0; i < endo.Length; i++)
		{
			StartCoroutine(DoMove(endo[i].target, endo[i].beg, endo[i].end));
		}
	}

		public void EndEnding()
	{
		
		for (int i = 0; i < endo.Length; i++)
		{
			StartCoroutine(DoMove(endo[i].target, endo[i].end, endo[i].beg));
		}
	}

	public void Play()
	{
		EndDoing();
	}


	// Use this for initialization
	void Start () {
		
	}

	public void VisualizeShop(Shop shop)
	{
	}

	/// <summary>
	/// The menu slides out at once, while the shop panel waits one second before sliding in.
	/// </summary>
	public void StartShop()
	{
		EndDoing();
		StartCoroutine(DoMove(shop.target, shop.beg, shop.end, 1));
	}

	public void BackShop()
	{
		StartCoroutine(DoMove(shop.target, shop.end, shop.beg));
		StartDoing(1);
	}
}
