/*
 * Whether a filter allows several options or one; MultipleChoice is 0 and the default.
 */
namespace Konstrukt.Configuration.Filters
{
    public enum KonstruktFilterMode
    {
        MultipleChoice,
        SingleChoice
    }
}
