using Caliburn.Micro;
using System.ComponentModel.Composition;
using ZalmeVia.Models;

namespace ZalmeVia.ViewModels
{
    /// <summary>
    /// Results of the MainModel that MainViewModel builds: winter in slot 0, summer in slot 1
    /// when IsSummer.
    /// </summary>
    [Export(typeof(ResultsViewModel))]
    public class ResultsViewModel : PropertyChangedBase
    {
        private bool isSummer;
        private MainModel mainModel;

        public bool IsSummer
        {
            get { return isSummer; }
            set
            {
                isSummer = value;
                NotifyOfPropertyChange(() => IsSummer);
            }
        }

        public MainModel MainModel
        {
            get { return mainModel; }
            set
            {
                mainModel = value;
                NotifyOfPropertyChange(() => MainModel);
            }
        }
    }
}
