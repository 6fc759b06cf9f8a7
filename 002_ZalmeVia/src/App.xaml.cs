using System.Windows;

namespace ZalmeVia
{
    /// <summary>
    /// The application; AppBootstrapper in its resources starts the shell.
    /// </summary>
    public partial class App : Application
    {
    }
}
