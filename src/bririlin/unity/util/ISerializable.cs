// SCAFFOLD
namespace bririlin.unity.util
{
	public interface ISerializable { }
}
