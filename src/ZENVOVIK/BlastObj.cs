/*
 * Spawns a damaged replacement at this object's position and rotation on its first destruction per
 * activation, then hands off to the base disable logic.
 */
using UnityEngine;
namespace ZENVOVIK 
{
	public class BlastObj : GenericControllable {
		[SerializeField]
		private Transform m_DamagedObj;
		private bool m_IsDamageObjSpawned = false;
		private void OnEnable()
		{
			m_IsDamageObjSpawned = false;
		}
		public override void DisableOnDamage()
		{
			// Later calls do nothing until OnEnable clears the flag.
			if (!m_IsDamageObjSpawned) {
				m_IsDamageObjSpawned = true;
				if (m_DamagedObj) {
					m_DamagedObj.Spawn (transform.position, transform.rotation);
				}
				base.DisableOnDamage ();
			}
		}
	}
}
