// SCAFFOLD
namespace bririlin.common.cfg
{
	public class Config { }
}
