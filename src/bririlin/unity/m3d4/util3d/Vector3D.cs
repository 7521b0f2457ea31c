// SCAFFOLD
namespace bririlin.unity.m3d4.util3d
{
	public class Vector3D { }
}
