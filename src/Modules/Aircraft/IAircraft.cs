using UnityEngine;

namespace Modules.Aircraft
{
	/// <summary>
	/// The plane of a session: moved by the controllers, with a swappable visual model.
	/// </summary>
	public interface IAircraft
	{
		Transform transform { get; }
		Vector3 Position { get; }

		void MoveTo(Vector3 position);
		void MoveBy(Vector3 translation);
		void LookAt(Vector3 target);
		void Roll(float roll);
		void OffsetRotation(Vector3 offset);
		void ClearRollEffect();
		void TriggerAnim(EAircraftAnim anim);
		void TriggerEvent(string eventName);
		void UpdateVisual(GameObject visual, Vector3 positionOffset, EAircraftAnim anim);
	}
}
