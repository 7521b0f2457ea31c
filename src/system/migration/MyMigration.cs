// SCAFFOLD
namespace system.migration
{
	public class MyMigration { }
}
