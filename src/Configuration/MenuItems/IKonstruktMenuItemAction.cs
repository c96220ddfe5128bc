namespace Konstrukt.Configuration.MenuItems
{
    /// <summary>
    /// Marks what a <see cref="KonstruktMenuItem"/> does when it is clicked.
    /// </summary>
    public interface IKonstruktMenuItemAction
    {
    }
}
