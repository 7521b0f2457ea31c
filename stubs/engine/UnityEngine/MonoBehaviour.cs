// Stands in for the Unity engine's UnityEngine.MonoBehaviour: the player calls Start once, then
// Update every frame.
namespace UnityEngine
{
	public class MonoBehaviour
	{
		public virtual void Start()
		{
		}

		public virtual void Update()
		{
		}
	}
}
