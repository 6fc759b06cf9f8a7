/*
 * Holds the latest price published as PriceChanged, together with two display switches. The
 * subscription made in the constructor is the only way a price arrives: HandleAsync copies the
 * message's value into Price. PriceVisibility and ShowPrice are only stored here and raise their
 * own notifications.
 */
using Caliburn.Micro;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ZalmeVia.Events;

namespace ZalmeVia.ViewModels
{
    /// <summary>
    /// The price from PriceChanged; shown only when MainViewModel.ShowPrintout makes it visible,
    /// and on the printout only when ShowPrice is chosen.
    /// </summary>
    [Export(typeof(PriceViewModel))]
    public class PriceViewModel : PropertyChangedBase,
        IHandle<PriceChanged>
    {
        private double price;
        /// <summary>
        /// Hidden until set otherwise, so no price shows at start. Unlike Collapsed, Hidden keeps
        /// the layout space.
        /// </summary>
        private Visibility priceVisibility = Visibility.Hidden;
        private bool showPrice;

        [ImportingConstructor]
        public PriceViewModel(IEventAggregator events)
        {
            // The aggregator is not kept; this class only listens.
            events.SubscribeOnPublishedThread(this);
        }

        public double Price
        {
            get { return price; }
            set
            {
                price = value;
                NotifyOfPropertyChange(() => Price);
            }
        }

        public Visibility PriceVisibility
        {
            get { return priceVisibility; }
            set
            {
                priceVisibility = value;
                NotifyOfPropertyChange(() => PriceVisibility);
            }
        }

        public bool ShowPrice
        {
            get { return showPrice; }
            set
            {
                showPrice = value;
                NotifyOfPropertyChange(() => ShowPrice);
            }
        }

        public Task HandleAsync(PriceChanged message, CancellationToken cancellationToken)
        {
            Price = message.Price;
            // All the work is synchronous, so a completed task is returned.
            return Task.FromResult(false);
        }
    }
}
