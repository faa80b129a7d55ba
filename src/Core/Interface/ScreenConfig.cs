/*
 * Asset describing one UI screen: its analytics tag, its default variant path and type, a map from
 * variant to asset path, its default controller and a list of auxiliary screens.
 */
using System.Collections.Generic;
using Torrotor.Unity.AssetBundle;
using Modules.UI;
using UnityEngine;

namespace Core.Interface
{
	[CreateAssetMenu(menuName = "UI/ScreenConfig")]
	public class ScreenConfig : ScriptableObject
	{
		public string analyticsScreenTag;
		public AssetPath defaultVariant;
		public EScreenVariant defaultVariantType;
		public ScreenVariantToAssetPath screenVariantDictionary;
		public ScreenControllerHolder defaultControllerType;

		[SerializeField] private List<EScreen> auxiliaryScreens;
		/// <summary>
		/// Builds a new read-only wrapper on every access, so callers cannot change the serialized
		/// list through it.
		/// </summary>
		public IReadOnlyList<EScreen> AuxiliaryScreens => auxiliaryScreens.AsReadOnly();
	}

	[System.Serializable]
	public class ScreenVariantToAssetPath : UDictionary<EScreenVariant, AssetPath> { }
}
