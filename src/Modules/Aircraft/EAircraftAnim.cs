namespace Modules.Aircraft
{
	/// <summary>
	/// Animation triggers of an aircraft visual; each name is the Animator trigger it sets.
	/// </summary>
	public enum EAircraftAnim
	{
		StartEngine,
		TakeOff,
		Land,
	}
}
