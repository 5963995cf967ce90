/*
 * Stand-in for Unity's event system (UnityEngine.EventSystems): it tells whether the pointer lies
 * on an active UI element.
 */
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;

		void Awake()
		{
			current = this;
		}

		public bool IsPointerOverGameObject() => Engine.objects.Any(o => o.activeInHierarchy && o.transform is RectTransform rt
			&& o.GetComponent<Graphic>() is Graphic g && g.enabled && RectTransformUtility.RectangleContainsScreenPoint(rt, Input.mousePosition));
	}
}
