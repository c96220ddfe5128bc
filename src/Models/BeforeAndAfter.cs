/*
 * Pairs an entity's before and after states; either may be null.
 */
namespace Konstrukt.Models;

public class BeforeAndAfter<TEntityType>
{
    public TEntityType? Before { get; set; }

    public TEntityType? After { get; set; }
}
