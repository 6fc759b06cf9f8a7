/*
 * Holds the customer, project name, author and date that ResultsView.MainModel.CreatePdf receives
 * from MainViewModel for the printout, raising a change notification on every set.
 */
using System;
using System.ComponentModel.Composition;
using Caliburn.Micro;

namespace ZalmeVia.ViewModels
{
    /// <summary>
    /// Exported under its own type so MainViewModel can import this instance as ProjectInfoView.
    /// </summary>
    [Export(typeof(ProjectInfoViewModel))]
    public class ProjectInfoViewModel : PropertyChangedBase,
        IShell
    {
        /// <summary>
        /// Starts at creation time; ShowPrintout overwrites it with the current time whenever the
        /// printout tab opens.
        /// </summary>
        private DateTime projectDate = DateTime.Now;
        private string customerName;
        private string projectName;
        private string preparedBy;

        public DateTime ProjectDate
        {
            get { return projectDate; }
            set
            {
                projectDate = value;
                NotifyOfPropertyChange(() => ProjectDate);
            }
        }

        public string CustomerName
        {
            get { return customerName; }
            set
            {
                customerName = value;
                NotifyOfPropertyChange(() => CustomerName);
            }
        }

        public string ProjectName
        {
            get { return projectName; }
            set
            {
                projectName = value;
                NotifyOfPropertyChange(() => ProjectName);
            }
        }

        public string PreparedBy
        {
            get { return preparedBy; }
            set
            {
                preparedBy = value;
                NotifyOfPropertyChange(() => PreparedBy);
            }
        }
    }
}
