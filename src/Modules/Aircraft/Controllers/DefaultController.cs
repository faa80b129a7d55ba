using UnityEngine;

namespace Modules.Aircraft.Controllers
{
	/// <summary>
	/// Leaves every hook at the empty base behaviour, so it never moves the aircraft.
	/// </summary>
	[CreateAssetMenu(menuName = "Aircraft/AircraftController/DefaultController", fileName = "DefaultController")]
	public class DefaultController : BaseAircraftController
	{
	}
}
