using UnityEngine;

namespace Util
{
	public static class GameObjectExtensions
	{
		/// <summary>
		/// Parents child under parent with a local identity pose and gives the whole child tree the
		/// parent's layer, as the editor's GameObjectUtility.SetParentAndAlign does.
		/// </summary>
		public static void SetParentAndAlign(this GameObject child, GameObject parent)
		{
			var transform = child.transform;
			transform.SetParent(parent.transform);
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;

			foreach (var descendant in transform.GetComponentsInChildren<Transform>(true))
			{
				descendant.gameObject.layer = parent.layer;
			}
		}
	}
}
