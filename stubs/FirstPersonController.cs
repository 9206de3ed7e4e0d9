// Stand-in for the standard assets' first-person controller: only LookAt.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
	public class FirstPersonController : MonoBehaviour
	{
		public void LookAt(Transform target) { transform.forward = target.position - transform.position; }
	}
}
