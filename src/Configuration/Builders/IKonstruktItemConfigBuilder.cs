namespace Konstrukt.Configuration.Builders
{
    public interface IKonstruktItemConfigBuilder
    {
        /// <summary>
        /// Turns the item settings into its config object.
        /// </summary>
        KonstruktItemConfig Build();
    }
}
