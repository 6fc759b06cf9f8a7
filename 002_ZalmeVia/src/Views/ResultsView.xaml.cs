using System.Windows.Controls;

namespace ZalmeVia.Views
{
    /// <summary>
    /// Main results of the winter and, when IsSummer, the summer calculation.
    /// </summary>
    public partial class ResultsView : UserControl
    {
        public ResultsView()
        {
            InitializeComponent();
        }
    }
}
