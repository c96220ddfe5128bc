/*
 * Declares an empty class in the collections configuration namespace.
 */
namespace Konstrukt.Configuration.Collections
{
	public class KonstruktCollectionPremissionContext
	{
	}
}
