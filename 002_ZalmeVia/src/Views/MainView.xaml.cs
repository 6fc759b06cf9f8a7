using MahApps.Metro.Controls;

namespace ZalmeVia.Views
{
    /// <summary>
    /// The shell window: the input, results and printout tabs, window commands and flyouts.
    /// </summary>
    public partial class MainView : MetroWindow
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
