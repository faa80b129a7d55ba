/*
 * Closes UDictionary over EScreen and ScreenConfig so Unity can serialize the map.
 */
using System;
using Core.Interface;

namespace Modules.UI
{
	[Serializable]
	public class EScreenToScreenConfigDictionary : UDictionary<EScreen, ScreenConfig> { }
}
