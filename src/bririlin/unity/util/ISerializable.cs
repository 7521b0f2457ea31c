using java.io;

namespace bririlin.unity.util
{
	/// <summary>
	/// An object that writes itself to a stream and reads itself back in the same order
	/// (MyFormEditor.Rect).
	/// </summary>
	public interface ISerializable
	{
		void Serialize(OutputStream stream);

		void Deserialize(InputStream stream);
	}
}
