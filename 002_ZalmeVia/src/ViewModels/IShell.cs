namespace ZalmeVia.ViewModels
{
    /// <summary>
    /// Marker of the view models the shell is built from; MEF exports MainViewModel as IShell.
    /// </summary>
    public interface IShell
    {
    }
}
