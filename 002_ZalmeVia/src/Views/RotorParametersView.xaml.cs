using System.Windows.Controls;

namespace ZalmeVia.Views
{
    /// <summary>
    /// Diameter, foil, wave and wheel of the rotor.
    /// </summary>
    public partial class RotorParametersView : UserControl
    {
        public RotorParametersView()
        {
            InitializeComponent();
        }
    }
}
