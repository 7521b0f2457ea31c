// SCAFFOLD
namespace UnityEngine
{
	public class RenderTextureFormat { }
}
