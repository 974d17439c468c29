using UnityEngine;

namespace ETModel
{
	/// <summary>
	/// The config download for this component lives in ClientStaticConfigComponentSystem.
	/// </summary>
	public class ClientStaicConfigComponent : Component
	{
		public ClientStaicConfigComponent() {
		}
	}
}
