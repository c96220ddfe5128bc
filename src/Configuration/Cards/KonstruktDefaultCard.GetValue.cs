namespace Konstrukt.Configuration.Cards
{
    public sealed partial class KonstruktDefaultCard
    {
        /// <summary>
        /// A default card's value is the count of the entities its where clause matches, which
        /// needs the collection's repository: KonstruktEntityService.GetCardValue counts it.
        /// </summary>
        public override object GetValue(object parentId = null)
        {
            throw new NotSupportedException($"The value of the default card `{Alias}` is counted by KonstruktEntityService.GetCardValue");
        }
    }
}
