/*
 * Wraps a flow document's paginator so that every page it hands out gets a drawn header and footer
 * around the original content. Page count, size and source pass straight through to the inner
 * paginator, and only GetPage adds anything. Each page is built by stacking the header, the
 * original page visual and then the footer in a ContainerVisual, keeping the original page
 * geometry. The two warning strings given at construction are drawn into every footer.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;

namespace ZalmeVia.Models
{
	public class HeaderedFlowDocumentPaginator : DocumentPaginator
	{
		/// <summary>
		/// All layout and page breaking is delegated to this inner paginator, obtained from the
		/// FlowDocument through its IDocumentPaginatorSource interface.
		/// </summary>
		private readonly DocumentPaginator _flowDocumentpaginator;
		private readonly string WarningRanges;
		private readonly string WarningLowTemp;

		public HeaderedFlowDocumentPaginator(FlowDocument document, string warningRanges, string warningLowTemp)
		{
			WarningRanges = warningRanges;
			WarningLowTemp = warningLowTemp;
			_flowDocumentpaginator = ((IDocumentPaginatorSource)document).DocumentPaginator;
		}

		public override bool IsPageCountValid => _flowDocumentpaginator.IsPageCountValid;

		public override int PageCount => _flowDocumentpaginator.PageCount;

		/// <summary>
		/// A new size is handed to the inner paginator, which lays the flow content out at that
		/// size, so page count and page contents follow it.
		/// </summary>
		public override Size PageSize
		{
			get { return _flowDocumentpaginator.PageSize; }
			set { _flowDocumentpaginator.PageSize = value; }
		}

		public override IDocumentPaginatorSource Source => _flowDocumentpaginator.Source;

		public override DocumentPage GetPage(int pageNumber)
		{
			DocumentPage page = _flowDocumentpaginator.GetPage(pageNumber);

			// Create a wrapper visual for the page and its extras
			ContainerVisual newpage = new ContainerVisual();

			// Create header
			DrawingVisual header = new DrawingVisual();
			using (DrawingContext dc = header.RenderOpen())
			{
				// The XAML resource is loaded and parsed again for every page; if the key is
				// missing or is not a DrawingImage, the `as` cast gives null and the .Drawing
				// access throws.
				ImageSource Icon = new DrawingImage((((ResourceDictionary)XamlReader.Load(
					new XmlTextReader(Application.GetResourceStream(new Uri("EvveVio;component/Resources/Logos/ZalmeViaIcon.xaml", UriKind.Relative)).Stream)))["ZalmeViaIcon"] as DrawingImage).Drawing);
				dc.DrawImage(Icon, new Rect(70, 39, 43, 43));

				FormattedText ft = new FormattedText("ROTOR", CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(new FontFamily("Calibri"), FontStyles.Italic, FontWeights.DemiBold, FontStretches.Normal), 32, new SolidColorBrush(Color.FromArgb(255, 40, 161, 213)));
				dc.DrawText(ft, new Point(120, 42));

				ImageSource logo = new DrawingImage((((ResourceDictionary)XamlReader.Load(
					new XmlTextReader(Application.GetResourceStream(new Uri("EvveVio;component/Resources/Logos/Dorlania_logo.xaml", UriKind.Relative)).Stream)))["KomfoLogo"] as DrawingImage).Drawing);
				// The logo is right-aligned to the 67.2 margin: x = width - 175 - 67.2, so on a
				// 793.7-wide page it starts at 551.5 and ends at 726.5.
				dc.DrawImage(logo, new Rect(page.Size.Width - 175 - 67.2, 47, 175, 29));

				// The header rule at y = 90 spans from the left margin to the right margin, 67.2
				// in from each edge.
				dc.DrawLine(new Pen(Brushes.Black, 1d), new Point(67.2, 90), new Point(page.Size.Width - 67.2, 90));
			}
			newpage.Children.Add(header);

			// Add page content
			newpage.Children.Add(page.Visual);

			// Create footer
			DrawingVisual footer = new DrawingVisual();

			using (DrawingContext dc = footer.RenderOpen())
			{
				Typeface t = new Typeface(new FontFamily("Calibri"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

				// This text is right-aligned by subtracting its measured width from the right
				// margin.
				FormattedText version = new FormattedText("EvveVio " + Assembly.GetExecutingAssembly().GetName().Version.ToString(), CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, t, 9, Brushes.Black);
				// The footer rule sits 47 above the bottom edge, and the footer text lines start 2
				// below it.
				dc.DrawLine(new Pen(Brushes.Black, 1d), new Point(67.2, page.Size.Height - 47), new Point(page.Size.Width - 67.2, page.Size.Height - 47));
				dc.DrawText(version, new Point(page.Size.Width - 67.2 - version.Width, page.Size.Height - 45));

				// The variable is reused for the contact text; its measured width then places the
				// next text 5 units to its right.
				version = new FormattedText("Example Ventilation Ltd., 1 Sample Street, 00000 Sample City, ph. +000 0 0000000, info@rotorvendor.example", CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, t, 9, Brushes.Black);
				dc.DrawText(version, new Point(67.2, page.Size.Height - 45));

				FormattedText link = new FormattedText("www.rotorvendor.example", CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(new FontFamily("Calibri"), FontStyles.Normal, FontWeights.DemiBold, FontStretches.Normal), 9, Brushes.Black);
				dc.DrawText(link, new Point(67.2 + version.Width + 5, page.Size.Height - 45));

				// Both warnings sit above the footer rule in 8-point type, at height - 73 and
				// height - 61, so the range warning is drawn above the low-temperature warning.
				version = new FormattedText(WarningRanges, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, t, 8, Brushes.Black);
				dc.DrawText(version, new Point(67.2, page.Size.Height - 45 - 28));

				version = new FormattedText(WarningLowTemp, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, t, 8, Brushes.Black);
				dc.DrawText(version, new Point(67.2, page.Size.Height - 45 - 16));
			}
			newpage.Children.Add(footer);

			//Return modified page
			return new DocumentPage(newpage, page.Size, page.BleedBox, page.ContentBox);
		}
	}
}
