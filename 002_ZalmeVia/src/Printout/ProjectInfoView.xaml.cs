using System.Windows.Controls;

namespace ZalmeVia.Printout
{
    /// <summary>
    /// Project details for the datasheet header.
    /// </summary>
    public partial class ProjectInfoView : UserControl
    {
        public ProjectInfoView()
        {
            InitializeComponent();
        }
    }
}
