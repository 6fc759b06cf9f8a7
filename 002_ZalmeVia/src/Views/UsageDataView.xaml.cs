using System.Windows.Controls;

namespace ZalmeVia.Views
{
    /// <summary>
    /// Flows, temperatures and humidities for winter and summer, pressure and Δp 22-11.
    /// </summary>
    public partial class UsageDataView : UserControl
    {
        public UsageDataView()
        {
            InitializeComponent();
        }
    }
}
