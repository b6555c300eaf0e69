namespace Tallenex.LANTAVIA.Pelvodor.UI.ViewModels
{
    /// <summary>
    /// An item of a list shown as a tree.
    /// </summary>
    public interface IHierarchicalViewModel
    {
    }
}
