using System.Windows.Controls;

namespace ZalmeVia.Views
{
    /// <summary>
    /// The price, and whether the printout shows it.
    /// </summary>
    public partial class PriceView : UserControl
    {
        public PriceView()
        {
            InitializeComponent();
        }
    }
}
