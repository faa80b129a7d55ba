/*
 * Switches a LayoutElement's preferred height or width between spacingOn and spacingOff, so
 * toggling changes the space the element takes up in its layout group.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI
{
	[RequireComponent(typeof(LayoutElement))]
	public class DynamicLayoutPusher : MonoBehaviour
	{
		[SerializeField] private LayoutElement layoutElement;
		
		[SerializeField] private int spacingOn;
		[SerializeField] private int spacingOff;
		
		[SerializeField] private EDynamicLayoutType layoutType;
		public enum EDynamicLayoutType
		{
			Vertical,
			Horizontal,
		}
		
		/// <summary>
		/// Only the axis chosen by layoutType is written; the other preferred size is left as it
		/// was.
		/// </summary>
		public void Toggle(bool toggle)
		{
			switch (layoutType)
			{
				case EDynamicLayoutType.Vertical:
					layoutElement.preferredHeight = toggle ? spacingOn : spacingOff;
					break;
				case EDynamicLayoutType.Horizontal:
					layoutElement.preferredWidth = toggle ? spacingOn : spacingOff;
					break;
			}
		}
	}
}
