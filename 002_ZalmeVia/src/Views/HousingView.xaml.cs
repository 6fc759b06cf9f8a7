using System.Windows.Controls;

namespace ZalmeVia.Views
{
    /// <summary>
    /// Housing, purge, drive position, drive and casing.
    /// </summary>
    public partial class HousingView : UserControl
    {
        public HousingView()
        {
            InitializeComponent();
        }
    }
}
