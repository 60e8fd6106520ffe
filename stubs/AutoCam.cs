// Replacement for the Standard Assets camera rig (UnityStandardAssets.Cameras.AutoCam): its object follows m_Target at the offset it had when the target was set.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
	public class AutoCam : MonoBehaviour
	{
		public Transform m_Target;
		public Rigidbody targetRigidbody;
		Transform followed;
		Vector3 offset;

		void LateUpdate()
		{
			if (m_Target == null) return;
			if (followed != m_Target) { followed = m_Target; offset = transform.position - m_Target.position; }
			transform.position = m_Target.position + offset;
		}
	}
}
