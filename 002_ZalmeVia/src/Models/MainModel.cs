/*
 * Turns the user's winter and optional summer inputs into rotor results and renders them as a
 * protected PDF data sheet. The full constructor copies view-model values into input records and
 * runs a Calculation for winter and, when asked, for summer. It stores each returned record in
 * two-slot arrays, with index 0 for winter and index 1 for summer. CreatePdf lays those arrays out
 * in one seven-column FlowDocument table, with logos, a housing scheme and a foil drawing spanning
 * blocks of rows, and passes the paginated result to ExportToPdf. ExportToPdf renders it to XPS in
 * memory, converts that to PDF in the temporary folder, stamps a content hash and permissions,
 * saves and opens the file. CalcRotorDiam is a separate path that packs the winter inputs into a
 * semicolon-separated request for an external routine and splits the reply.
 */
using ARotor;
using ZalmeVia.Properties;
using ZalmeVia.ViewModels;

using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Security;
using PdfSharp.Xps;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
using System.Xml;

namespace ZalmeVia.Models
{
	/// <summary>
	/// Each result array has a private setter and is only assigned in the constructors. Callers
	/// read one season's value by index, and CreatePdf assumes index 0 is always filled.
	/// </summary>
	public class MainModel
	{
		#region Properties

		/// <summary>
		/// Air states at the four rotor ports, one record per season. All four slots are filled
		/// from the records the calculation returns, not from the local input objects built in the
		/// constructor.
		/// </summary>
		public AirStateData[] SupplyOutdoorData { get; private set; }
		public AirStateData[] SupplyIndoorData { get; private set; }
		public AirStateData[] ExhaustIndoorData { get; private set; }
		public AirStateData[] ExhaustOutdoorData { get; private set; }

		/// <summary>
		/// Per-stream results for the supply and exhaust sides. CreatePdf reads efficiencies,
		/// pressure drop, velocity, capacities, moisture recovery and condensate from these.
		/// </summary>
		public RotorFlowRelatedOutData[] SupplyOutputData { get; private set; }
		public RotorFlowRelatedOutData[] ExhaustOutputData { get; private set; }
		/// <summary>
		/// Results for the wheel as a whole. CreatePdf reads price, status, designation, diameter,
		/// mass, drive-independent figures and the foil dimensions drawn on the sheet from here.
		/// </summary>
		public RotorGenericOutData[] RotorOutputData { get; private set; }

		/// <summary>
		/// Housing and drive details as returned by the calculation. CreatePdf uses HasHousing and
		/// PurgeType from slot 0 to choose between its two table layouts and among the scheme
		/// drawings.
		/// </summary>
		public HousingData[] HousingData { get; private set; }
		public ARotor.DriveInfo[] DriveInfo { get; private set; }

		/// <summary>
		/// The wheel description echoed back by the calculation. Its FoilType decides the
		/// rotor-type label and which foil drawing is loaded.
		/// </summary>
		public WaveFoil[] RotorWheel { get; private set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Gives every array length 2 but leaves the entries null. CreatePdf may therefore only be
		/// used on a model whose full constructor ran past its first check.
		/// </summary>
		public MainModel()
		{
			SupplyOutdoorData = new AirStateData[2];
			SupplyIndoorData = new AirStateData[2];
			ExhaustIndoorData = new AirStateData[2];
			ExhaustOutdoorData = new AirStateData[2];

			SupplyOutputData = new RotorFlowRelatedOutData[2];
			ExhaustOutputData = new RotorFlowRelatedOutData[2];
			RotorOutputData = new RotorGenericOutData[2];

			HousingData = new HousingData[2];
			DriveInfo = new ARotor.DriveInfo[2];

			RotorWheel = new WaveFoil[2];
		}

		/// <summary>
		/// Always runs the winter calculation and runs the summer one only when isSummer is true;
		/// otherwise slot 1 of every array stays null. Each season builds fresh input records from
		/// the same view models. Only the temperatures, humidities and flows differ between the
		/// seasons, while the rotor and housing settings are read again unchanged.
		/// </summary>
		public MainModel(UsageDataViewModel UsageDataViewModel, RotorParametersViewModel RotorParametersViewModel, HousingViewModel HousingViewModel, bool isSummer) : this()
		{
			// With no wave height selected, no calculation runs at all and every slot stays null,
			// which CreatePdf cannot render.
			if (RotorParametersViewModel.SelectedWaveHeight == null) return;

			// Calculation. Winter
			var wSOD = new AirStateData()
			{
				Temperature = UsageDataViewModel.OutdoorTemperatureWinter,
				RelHumidity = UsageDataViewModel.OutdoorRelHumWinter,
				AtmPressure = UsageDataViewModel.AtmPressure
			};

			// The supply air toward the room gets only its standard volume flow and pressure. Its
			// temperature and humidity come from the calculation, and CreatePdf shows the returned
			// values as outputs.
			var wSID = new AirStateData()
			{
				VolumeFlowrateStandard = UsageDataViewModel.SupplyVolFlowWinter,
				AtmPressure = UsageDataViewModel.AtmPressure
			};

			// The extract air entering from the room is the only stream given every user value:
			// temperature, humidity, standard flow and pressure.
			var wEID = new AirStateData()
			{
				Temperature = UsageDataViewModel.IndoorTemperatureWinter,
				RelHumidity = UsageDataViewModel.IndoorRelHumWinter,
				VolumeFlowrateStandard = UsageDataViewModel.ExtractVolFlowWinter,
				AtmPressure = UsageDataViewModel.AtmPressure
			};

			// The diameter is passed on as selected; no sizing happens in this constructor.
			var rotorDiameter = RotorParametersViewModel.SelectedRotorDiameter;

			// Enum values are recovered from the description strings shown in the view model's
			// selections. The depth flag chooses between the two wheel depths, Wheel120 when set
			// and Wheel90 otherwise.
			var waveFoil = new WaveFoil()
			{
				FoilType = RotorParametersViewModel.SelectedFoilType.GetValueFromDescription<FoilType>(),
				WaveType = RotorParametersViewModel.SelectedWaveHeight.GetValueFromDescription<WaveType>(),
				WheelDepth = RotorParametersViewModel.Wheel120 ? WheelDepth.Wheel120 : WheelDepth.Wheel90
			};

			// The housing inputs are copied field by field, except the drive type, which is
			// recovered from its description text.
			var housingData = new HousingData()
			{
				DrivePosition = HousingViewModel.DrivePosition,
				HasHousing = HousingViewModel.HasHousing,
				HousingType = HousingViewModel.HousingType,
				PurgeType = HousingViewModel.PurgeType,
				DriveType = HousingViewModel.SelectedDriveType.GetValueFromDescription<ARotor.DriveType>(),
				CasingWidth = HousingViewModel.CasingWidth,
				CasingHeight = HousingViewModel.CasingHeight,
				CasingDepth = HousingViewModel.CasingDepth,
				IsCoated = HousingViewModel.IsCoated
			};

			// The calculation takes the three input states, the wheel, the housing, the pressure
			// difference Dp2211, a price record and three further fixed arguments. Its public
			// records are then read back into slot 0.
			var calculation = new Calculation(
				wSOD,
				wSID,
				wEID,
				rotorDiameter,
				waveFoil,
				housingData,
				UsageDataViewModel.Dp2211,
				new PricePassword { PriceCode = "PRICE_CODE_PLACEHOLDER", PriceCoefficient = 1 },
				0,
				false,
				0);

			// Slot 0 is winter in every array, and CreatePdf reads all single-season values from
			// this slot.
			SupplyOutdoorData[0] = calculation.SupplyOutdoorData;
			SupplyIndoorData[0] = calculation.SupplyIndoorData;
			ExhaustIndoorData[0] = calculation.ExhaustIndoorData;
			ExhaustOutdoorData[0] = calculation.ExhaustOutdoorData;

			SupplyOutputData[0] = calculation.SupplyOutputData;
			ExhaustOutputData[0] = calculation.ExhaustOutputData;
			RotorOutputData[0] = calculation.RotorOutputData;

			HousingData[0] = calculation.HousingData;
			DriveInfo[0] = calculation.DriveInfo;

			RotorWheel[0] = calculation.RotorWheel;

			// A winter-only run stops here with every slot 1 still null.
			if (!isSummer) return;

			// Calculation. Summer
			var sSOD = new AirStateData()
			{
				Temperature = UsageDataViewModel.OutdoorTemperatureSummer,
				RelHumidity = UsageDataViewModel.OutdoorRelHumSummer,
				AtmPressure = UsageDataViewModel.AtmPressure
			};

			var sSID = new AirStateData()
			{
				VolumeFlowrateStandard = UsageDataViewModel.SupplyVolFlowSummer,
				AtmPressure = UsageDataViewModel.AtmPressure
			};

			var sEID = new AirStateData()
			{
				Temperature = UsageDataViewModel.IndoorTemperatureSummer,
				RelHumidity = UsageDataViewModel.IndoorRelHumSummer,
				VolumeFlowrateStandard = UsageDataViewModel.ExtractVolFlowSummer,
				AtmPressure = UsageDataViewModel.AtmPressure
			};

			// The rotor and housing inputs are rebuilt from the same view-model selections, so
			// both seasons describe the same wheel and casing.
			rotorDiameter = RotorParametersViewModel.SelectedRotorDiameter;

			waveFoil = new WaveFoil()
			{
				FoilType = RotorParametersViewModel.SelectedFoilType.GetValueFromDescription<FoilType>(),
				WaveType = RotorParametersViewModel.SelectedWaveHeight.GetValueFromDescription<WaveType>(),
				WheelDepth = RotorParametersViewModel.Wheel120 ? WheelDepth.Wheel120 : WheelDepth.Wheel90,
			};

			housingData = new HousingData()
			{
				DrivePosition = HousingViewModel.DrivePosition,
				HasHousing = HousingViewModel.HasHousing,
				HousingType = HousingViewModel.HousingType,
				PurgeType = HousingViewModel.PurgeType,
				DriveType = HousingViewModel.SelectedDriveType.GetValueFromDescription<ARotor.DriveType>(),
				CasingWidth = HousingViewModel.CasingWidth,
				CasingHeight = HousingViewModel.CasingHeight,
				CasingDepth = HousingViewModel.CasingDepth,
				IsCoated = HousingViewModel.IsCoated
			};

			calculation = new Calculation(
				sSOD,
				sSID,
				sEID,
				rotorDiameter,
				waveFoil,
				housingData,
				UsageDataViewModel.Dp2211,
				new PricePassword { PriceCode = "", PriceCoefficient = 1 },
				0,
				false,
				0);

			// Slot 1 holds summer. CreatePdf reads it only when its own IsSummer argument is true,
			// so that argument must match the isSummer used here.
			SupplyOutdoorData[1] = calculation.SupplyOutdoorData;
			SupplyIndoorData[1] = calculation.SupplyIndoorData;
			ExhaustIndoorData[1] = calculation.ExhaustIndoorData;
			ExhaustOutdoorData[1] = calculation.ExhaustOutdoorData;

			SupplyOutputData[1] = calculation.SupplyOutputData;
			ExhaustOutputData[1] = calculation.ExhaustOutputData;
			RotorOutputData[1] = calculation.RotorOutputData;

			HousingData[1] = calculation.HousingData;
			DriveInfo[1] = calculation.DriveInfo;

			RotorWheel[1] = calculation.RotorWheel;
		}

		#endregion Constructors

		#region Dirty multithreading crutches

		/// <summary>
		/// The text source for every label in the PDF, taken once from the first merged dictionary
		/// of the running application when the class is first used. Application.Current and that
		/// dictionary must exist by then. Each key looked up later must be present, because every
		/// lookup result is converted with ToString.
		/// </summary>
		private static readonly ResourceDictionary repDict = Application.Current.Resources.MergedDictionaries[0];

		/// <summary>
		/// Packs the selected rotor and the winter inputs into one semicolon-separated request for
		/// ExportInterface.CalcRotor and returns its reply split on semicolons. The result is
		/// either a single-element array holding the nonzero return code, or an array of at least
		/// 53 fields. Any other reply makes the method call itself again with the same inputs. The
		/// attribute lets the AccessViolationException catch below take effect under the .NET
		/// Framework runtime.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		internal string[] CalcRotorDiam(UsageDataViewModel UsageDataViewModel, RotorParametersViewModel RotorParametersViewModel, HousingViewModel HousingViewModel)
		{
			// The diameter goes into field [3] as an integer, exactly as selected.
			int rotorDiameter = RotorParametersViewModel.SelectedRotorDiameter;

			// Input data string initialization
			string strFoilType = "";
			// Both codes stay empty when an enum name matches no case below, which leaves an empty
			// field in the request.
			string strWaveType = "";

			#region Define FoilType and WaveType for diameter calculation

			// The foil enum name is mapped to a one-letter code: AL gives N, AH gives H, AZ gives
			// Z and AZM gives M.
			string typeString = RotorParametersViewModel.SelectedFoilType.GetValueFromDescription<FoilType>().ToString();
			switch (typeString)
			{
				case "AL":
					strFoilType = "N";
					break;

				case "AH":
					strFoilType = "H";
					break;

				case "AZ":
					strFoilType = "Z";
					break;

				case "AZM":
					strFoilType = "M";
					break;
			}

			// The five listed wave names pass through unchanged.
			typeString = RotorParametersViewModel.SelectedWaveHeight.GetValueFromDescription<WaveType>().ToString();
			switch (typeString)
			{
				case "UL":
					strWaveType = "UL";
					break;

				case "SL":
					strWaveType = "SL";
					break;

				case "XL":
					strWaveType = "XL";
					break;

				case "L":
					strWaveType = "L";
					break;

				case "M":
					strWaveType = "M";
					break;
			}

			#endregion Define FoilType and WaveType for diameter calculation

			// Each value is written with its default ToString under the current culture, and none
			// may contain a semicolon, or every later field shifts. Field [11] is a fixed literal,
			// [12] is the drive-type text as selected, and [13] is 1 or 0 for housing. The
			// semicolon after the pressure leaves one empty trailing field.
			string strVDATFile =
				strFoilType + ";" +     // [0]  - Foil type
				";;" +                  // [1],[2]  - just for backwards compatibility
				rotorDiameter.ToString() + ";" +	// [3]  - Rotor diameter
				strWaveType + ";" +     // [4]  - Wave type
				UsageDataViewModel.SupplyFlowWinter.ToString() + ";" +        // [5]  - Winter unit rating (Extract air supply side) [m3/h]
				UsageDataViewModel.OutdoorTemperatureWinter.ToString() + ";" +        // [6]  - Winter outdoor temperature (Outdoor air supply side) [C]
				UsageDataViewModel.OutdoorRelHumWinter.ToString() + ";" +      // [7]  - Winter outdoor humidity (Outdoor air supply side) [%]
				UsageDataViewModel.ExtractFlowWinter.ToString() + ";" +         // [8]  - Winter unit rating (Indoor air extract air side) [m3/h]
				UsageDataViewModel.IndoorTemperatureWinter.ToString() + ";" +         // [9]  - Winter indoor temperature (Indoor air extract air side) [C]
				UsageDataViewModel.IndoorRelHumWinter.ToString() + ";" +       // [10] - Winter indoor humidity (Indoor air extract air side) [C]
				"PN-A1" + ";" +         // [11] - Rotor type
				HousingViewModel.SelectedDriveType + ";" +	// [12] Drive type
				(HousingViewModel.HasHousing ? "1" : "0") + ";" + //[13] - Is housing?
				UsageDataViewModel.AtmPressure.ToString() + ";";

			// Null string init
			string buffer = new string('\0', 200);

			// The routine writes its reply into buffer, which is passed by reference and
			// pre-filled with 200 NUL characters.
			int outValue = ExportInterface.CalcRotor(strVDATFile, ref buffer); // return value

			// A nonzero code is returned as the only element, so a code of 3 yields an array
			// holding just "3". Callers can tell this apart from a result by its length of 1.
			if (outValue != 0) return new string[1] { outValue.ToString() };

			string[] defItems = new string[0];
			// An empty array stands in until the split succeeds, and both failure paths below
			// replace it by recursing.
			try
			{
				// An access violation raised while splitting the reply is caught here, and the
				// whole request is sent again.
				defItems = buffer.Split(';');
			}
			catch (AccessViolationException)
			{
				return CalcRotorDiam(UsageDataViewModel, RotorParametersViewModel, HousingViewModel);
			}
			// A reply with fewer than 53 fields counts as incomplete; for example, 40 fields makes
			// the method start over with a new request.
			if (defItems.Length < 53) return CalcRotorDiam(UsageDataViewModel, RotorParametersViewModel, HousingViewModel);

			return defItems;
		}

		#endregion Dirty multithreading crutches

		#region PDF export function

		/// <summary>
		/// Builds the data sheet as one table of seven columns and hands it to ExportToPdf under
		/// the rotor's designation. Winter values fill columns 2–3, and column 4 is a narrow gap.
		/// Summer values fill columns 5–6 only when IsSummer is true, which needs slot 1 filled by
		/// the constructor. Rows are appended in order, and tableRow always points at the row being
		/// filled. The only exceptions are three lookups back to earlier rows for the logos and the
		/// drawings.
		/// </summary>
		internal void CreatePdf(ProjectInfoViewModel ProjectInfoViewModel, HousingViewModel HousingViewModel, bool IsSummer, bool showPrice)
		{
			#region Create a FlowDocument
			// Millimetres are converted to WPF units at 96 per inch: 210 / 25.4 * 96 ≈ 793.7 wide
			// and 297 / 25.4 * 96 ≈ 1122.5 high. A column width equal to the page width keeps the
			// content in a single column.
			FlowDocument mcFlowDoc = new()
			{
				PageWidth = 210 / 25.4 * 96, // equivalent to A4 210
				PageHeight = 297 / 25.4 * 96, // equivalent to A4 297
				ColumnWidth = 210 / 25.4 * 96
			};
			// Left and right padding of 67.2 leave 793.7 − 134.4 ≈ 659.3 units, which the column
			// widths below fill (225 + 75 + 88 + 88 + 7 + 88 + 88 = 659).
			mcFlowDoc.PagePadding = new Thickness(
				left: 67.2,
				top: 93.2,
				right: 67.2,
				bottom: 40.0);
			#endregion

			// Calibri is used where installed, with Times New Roman as the fallback.
			FontFamily fontFamily = new ("Calibri, Times New Roman");
			int fontSize = 12;

			#region Define a paragraps with left alignment
			Table tableOne = new()
			{
				Margin = new Thickness(0, 7, 0, 0),
				FontFamily = fontFamily,
				FontSize = fontSize,
				CellSpacing = 0
			};

			// The columns are label, unit, winter supply, winter exhaust, a 7-unit gap, summer
			// supply and summer exhaust. A row with fewer cells simply leaves its remaining
			// columns empty.
			for (int i = 0; i < 7; i++)
			{
				tableOne.Columns.Add(new TableColumn());
			}

			tableOne.Columns[0].Width = new GridLength(225);
			tableOne.Columns[1].Width = new GridLength(75);
			tableOne.Columns[2].Width = new GridLength(88);
			tableOne.Columns[3].Width = new GridLength(88);
			tableOne.Columns[4].Width = new GridLength(7);
			tableOne.Columns[5].Width = new GridLength(88);
			tableOne.Columns[6].Width = new GridLength(88);

			tableOne.RowGroups.Add(new TableRowGroup());
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			// This is row 0. Later code returns to Rows[0] and Rows[6] by index, so the order of
			// the first rows must not change.
			var tableRow = tableOne.RowGroups[0].Rows[0];

			// Date
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["date"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ProjectInfoViewModel.ProjectDate.ToShortDateString()))));
			// The value spans columns 1–3, leaving columns 4–6 for the logo cells added to this
			// row later.
			tableRow.Cells[1].ColumnSpan = 3;

			// Customer name
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			// Every new row is fetched as the last one in the group, a pattern repeated for each
			// row below.
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["customer"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ProjectInfoViewModel.CustomerName))));
			tableRow.Cells[1].ColumnSpan = 3;

			// Project name
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["project"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ProjectInfoViewModel.ProjectName))));
			tableRow.Cells[1].ColumnSpan = 3;

			// Selection by engg.
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["preparedBy"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ProjectInfoViewModel.PreparedBy))));
			tableRow.Cells[1].ColumnSpan = 3;

			// Price
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["price"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[€]"))));
			// The price cell appears only when the stored setting, the showPrice argument and a
			// price above zero all hold. A price of 0, for example, leaves the row with just its
			// label and unit.
			if (Settings.Default.slaptas && showPrice && RotorOutputData[0].Price > 0)
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(RotorOutputData[0].Price.ToString("0.00")))));

			#region Add logos
			// Eurovent certification
			InlineUIContainer certification = new();
			Viewbox viewBox = (Viewbox)XamlReader.Load(new XmlTextReader(Application.GetResourceStream(new Uri("EvveVio;component/Resources/Logos/EuroventRotor.xaml", UriKind.Relative)).Stream));
			certification.Child = viewBox;

			// Adding a row 1
			tableRow = tableOne.RowGroups[0].Rows[0];
			tableRow.Cells.Add(new TableCell(new Paragraph()));
			if (RotorOutputData[0].Status == FactoringStatus.Not)
				certification = new();   // Resetting if nonsertificated rotor

			// Add certification element
			certification = new();
			tableRow.Cells.Add(new TableCell(new Paragraph(certification)));
			// Index 3 is row 0's fourth cell. Its RowSpan of 5 covers rows 0–4 (date to price),
			// which is why those rows add nothing in columns 5–6.
			tableRow.Cells[3].ColumnSpan = 2;
			tableRow.Cells[3].RowSpan = 5;

			// Adding a row 2
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph()));
			// Font size 6 keeps this empty spacer row short. The same device separates the
			// sections further down.
			tableRow.Cells[0].FontSize = 6;

			// Add Model index
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			// The model designation is shown in bold across columns 0–3.
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(RotorOutputData[0].Nomenclature))));
			tableRow.Cells[0].FontWeight = FontWeights.DemiBold;
			tableRow.Cells[0].ColumnSpan = 4;

			// Adding a row 3
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["rotorType"].ToString()))));
			// The unit column shows a dash, and the rotor-type text takes columns 2–3.
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("-"))));
			tableRow.Cells.Add(new TableCell());
			tableRow.Cells[2].ColumnSpan = 2;
			// An AL foil is labelled as a condensation rotor, and every other foil type as an
			// enthalpy rotor.
			if (RotorWheel[0].FoilType == FoilType.AL)
				tableRow.Cells[2].Blocks.Add(new Paragraph(new Run(repDict["condensationRotor"].ToString())));
			else
				tableRow.Cells[2].Blocks.Add(new Paragraph(new Run(repDict["enthalpyRotor"].ToString())));

			// Adding a row 7
			tableRow = tableOne.RowGroups[0].Rows[6];
			tableRow.Cells.Add(new TableCell());
			tableRow.Cells.Add(new TableCell());
			BitmapImage bitmap = new(new Uri("pack://application:,,,/EvveVio;component/Resources/Logos/TUV_logo.jpg", UriKind.RelativeOrAbsolute));
			Image image = new()
			{
				Source = bitmap,
				Width = 90
			};
			// The bitmap is drawn 90 units wide, with high-quality scaling and aliased edges.
			RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.HighQuality);
			RenderOptions.SetEdgeMode(image, EdgeMode.Aliased);
			// For a rotor whose status is FactoringStatus.Not, an empty Image takes the logo's
			// place. The cell and its spans stay, so the rows below keep their layout.
			if (RotorOutputData[0].Status == FactoringStatus.Not)
				image = new Image();
			tableRow.Cells[2].Blocks.Add(new BlockUIContainer(image));
			tableRow.Cells[2].ColumnSpan = 2;
			tableRow.Cells[2].RowSpan = 6;
			#endregion

			// Adding a row 4
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["atmosphericPressure"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["paDim"].ToString() + "]"))));
			// The atmospheric pressure comes from the winter supply-indoor record and spans
			// columns 2–3, beside the logo span.
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyIndoorData[0].AtmPressure.ToString()))));
			tableRow.Cells[2].ColumnSpan = 2;

			// Adding a row 5
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["rotatingSpeed"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["rpmDim"].ToString() + "]"))));
			// The rotating speed is printed with its default ToString, without a fixed format.
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(RotorOutputData[0].RotatingSpeed.ToString()))));
			tableRow.Cells[2].ColumnSpan = 2;

			// Adding a row 6
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["energyEfficiency"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[%]"))));
			// One decimal is followed by the class in parentheses; 78.43 prints as 78.4 with the
			// class text after it.
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(RotorOutputData[0].EN13053Efficiency.ToString("0.0") + " (" + RotorOutputData[0].EN13053EfficiencyClass + ")"))));
			tableRow.Cells[2].ColumnSpan = 2;

			// Adding a row 7
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			// This one-cell row is the last of the six rows covered by the logo span (rows 6–11).
			tableRow.Cells.Add(new TableCell());

			// Adding a row 8
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			// Cell 0 covers the label and unit columns, and the heating heading sits over columns
			// 2–3 with a gray bottom line. In summer, an empty gap cell comes first, then the
			// cooling heading over columns 5–6 in the same style.
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[9]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(""))));
			tableRow.Cells[0].ColumnSpan = 2;
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["heatingMode"].ToString()))));
			tableRow.Cells[1].FontWeight = FontWeights.DemiBold;
			tableRow.Cells[1].ColumnSpan = 2;
			tableRow.Cells[1].BorderBrush = Brushes.Gray;
			tableRow.Cells[1].BorderThickness = new Thickness(0, 0, 0, 1);
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["coolingMode"].ToString()))));
				tableRow.Cells[3].FontWeight = FontWeights.DemiBold;
				tableRow.Cells[3].ColumnSpan = 2;
				tableRow.Cells[3].BorderBrush = Brushes.Gray;
				tableRow.Cells[3].BorderThickness = new Thickness(0, 0, 0, 1);
			}
			//Adding a row 9
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			// Supply and exhaust sub-headings sit under each season heading.
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[9]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(""))));
			tableRow.Cells[0].ColumnSpan = 2;
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["supply"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["exhaust"].ToString()))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["supply"].ToString()))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["exhaust"].ToString()))));
			}

			// Adding a row 10
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			// At 67 or more, three spaces and a 12-unit check mark are appended, followed by one
			// label text for 73 or more and the other below 73. For example, 70.0 gets the mark
			// and the second text, while 66.9 gets neither.
			Paragraph paragraph = new();
			paragraph.Inlines.Add(repDict["tempEfficiency"].ToString());
			if (SupplyOutputData[0].TemperatureEfficiency >= 67)
			{
				InlineUIContainer checkMark = new();
				Viewbox checkMarkBox = (Viewbox)XamlReader.Load(new XmlTextReader(Application.GetResourceStream(new Uri("EvveVio;component/Resources/Logos/checked.xaml", UriKind.Relative)).Stream));
				checkMarkBox.Height = 12;
				checkMarkBox.Width = 12;
				checkMark.Child = checkMarkBox;
				checkMark.BaselineAlignment = BaselineAlignment.Center;
				paragraph.Inlines.Add("   ");
				paragraph.Inlines.Add(checkMark);
				if (SupplyOutputData[0].TemperatureEfficiency >= 73)
					paragraph.Inlines.Add("ErP 2018");
				else paragraph.Inlines.Add("ErP 2016");
			}
			// Efficiency rows show the supply value only. The exhaust column gets an empty run, so
			// the summer cells still land in columns 4–6.
			tableRow.Cells.Add(new TableCell(paragraph));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[%]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutputData[0].TemperatureEfficiency.ToString("0.0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(""))));
			if (IsSummer)
			{
				// The empty cell fills gap column 4, so the summer values line up under the
				// cooling heading; every summer block below repeats this.
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutputData[1].TemperatureEfficiency.ToString("0.0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(""))));
			}
			//Adding a row 11
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[11]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["humEfficiency"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[%]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutputData[0].HumidityEfficiency.ToString("0.0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(""))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutputData[1].HumidityEfficiency.ToString("0.0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(""))));
			}
			//Adding a row 12
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[12]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["enthalpyEfficiency"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[%]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutputData[0].EnthalpyEfficiency.ToString("0.0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(""))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutputData[1].EnthalpyEfficiency.ToString("0.0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(""))));
			}
			//Adding a row 13
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[13]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["pressureDrop"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["paDim"].ToString() + "]"))));
			// Pressure drops are printed without decimals for each stream.
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutputData[0].PressureDrop.ToString("0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustOutputData[0].PressureDrop.ToString("0")))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutputData[1].PressureDrop.ToString("0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustOutputData[1].PressureDrop.ToString("0")))));
			}
			//Adding a row 14
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[14]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["airFaceVelocity"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["mpsDim"].ToString() + "]"))));
			// Face velocities are printed with two decimals.
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutputData[0].Velocity.ToString("0.00")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustOutputData[0].Velocity.ToString("0.00")))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutputData[1].Velocity.ToString("0.00")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustOutputData[1].Velocity.ToString("0.00")))));
			}
			//Adding a row 15
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[15]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["standardAirFlowRate"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["m3phDim"].ToString() + "]"))));
			// Standard flows come from the supply-indoor and exhaust-indoor records, which hold
			// the flows given as inputs.
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyIndoorData[0].VolumeFlowrateStandard.ToString("0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustIndoorData[0].VolumeFlowrateStandard.ToString("0")))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyIndoorData[1].VolumeFlowrateStandard.ToString("0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustIndoorData[1].VolumeFlowrateStandard.ToString("0")))));
			}

			// Adding a row 16
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));
			tableRow.Cells[0].FontSize = 6;

			// Adding a row 17
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["inputParameters"].ToString()))));
			tableRow.Cells[0].FontWeight = FontWeights.DemiBold;
			// This section title spans all seven columns.
			tableRow.Cells[0].ColumnSpan = 7;

			// Adding a row 18
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[16]
			// The input section lists the streams entering the rotor: outdoor air on the supply
			// side and indoor air on the extract side.
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["massFlowRate"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["kgphDim"].ToString() + "]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutdoorData[0].MassFlowrateKgH.ToString("0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustIndoorData[0].MassFlowrateKgH.ToString("0")))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutdoorData[1].MassFlowrateKgH.ToString("0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustIndoorData[1].MassFlowrateKgH.ToString("0")))));
			}

			// Adding a row 19
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[17]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["temperature"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["cDim"].ToString() + "]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutdoorData[0].Temperature.ToString("0.0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustIndoorData[0].Temperature.ToString("0.0")))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutdoorData[1].Temperature.ToString("0.0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustIndoorData[1].Temperature.ToString("0.0")))));
			}

			// Adding a row 20
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[18]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["relativeHumidity"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[%]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutdoorData[0].RelHumidity.ToString("0.0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustIndoorData[0].RelHumidity.ToString("0.0")))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutdoorData[1].RelHumidity.ToString("0.0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustIndoorData[1].RelHumidity.ToString("0.0")))));
			}

			// Adding a row 21
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[19]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["humidityRatio"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["gpkgDim"].ToString() + "]"))));
			// The humidity ratio is multiplied by 1000 to suit the gpkgDim unit label; 0.00523,
			// for example, prints as 5.23.
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run((1000.0 * SupplyOutdoorData[0].HumRatio).ToString("0.00")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run((1000.0 * ExhaustIndoorData[0].HumRatio).ToString("0.00")))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run((1000.0 * SupplyOutdoorData[1].HumRatio).ToString("0.00")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run((1000.0 * ExhaustIndoorData[1].HumRatio).ToString("0.00")))));
			}

			// Adding a row 21
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[19]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["enthalpy"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["kjpkgDim"].ToString() + "]"))));
			// Enthalpy is scaled by 0.001 for the kjpkgDim label; 21500, for example, prints as
			// 21.5.
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run((0.001 * SupplyOutdoorData[0].Enthalpy).ToString("0.0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run((0.001 * ExhaustIndoorData[0].Enthalpy).ToString("0.0")))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run((0.001 * SupplyOutdoorData[1].Enthalpy).ToString("0.0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run((0.001 * ExhaustIndoorData[1].Enthalpy).ToString("0.0")))));
			}

			// Adding a row 22
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));
			tableRow.Cells[0].FontSize = 6;

			// Adding a row 23
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["outputParameters"].ToString()))));
			tableRow.Cells[0].FontWeight = FontWeights.DemiBold;
			tableRow.Cells[0].ColumnSpan = 7;

			// Adding a row 24
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			// The output section lists the streams leaving the rotor: supply air toward the room
			// and exhaust air to the outside.
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[20]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["massFlowRate"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["kgphDim"].ToString() + "]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyIndoorData[0].MassFlowrateKgH.ToString("0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustOutdoorData[0].MassFlowrateKgH.ToString("0")))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyIndoorData[1].MassFlowrateKgH.ToString("0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustOutdoorData[1].MassFlowrateKgH.ToString("0")))));
			}

			// Adding a row 25
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[21]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["temperature"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["cDim"].ToString() + "]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyIndoorData[0].Temperature.ToString("0.0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustOutdoorData[0].Temperature.ToString("0.0")))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyIndoorData[1].Temperature.ToString("0.0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustOutdoorData[1].Temperature.ToString("0.0")))));
			}

			// Adding a row 26
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[22]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["relativeHumidity"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[%]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyIndoorData[0].RelHumidity.ToString("0.0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustOutdoorData[0].RelHumidity.ToString("0.0")))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyIndoorData[1].RelHumidity.ToString("0.0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustOutdoorData[1].RelHumidity.ToString("0.0")))));
			}

			// Adding a row 27
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[23]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["humidityRatio"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["gpkgDim"].ToString() + "]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run((1000.0 * SupplyIndoorData[0].HumRatio).ToString("0.00")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run((1000.0 * ExhaustOutdoorData[0].HumRatio).ToString("0.00")))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run((1000.0 * SupplyIndoorData[1].HumRatio).ToString("0.00")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run((1000.0 * ExhaustOutdoorData[1].HumRatio).ToString("0.00")))));
			}

			// Adding a row 28
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[24]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["enthalpy"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["kjpkgDim"].ToString() + "]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run((0.001 * SupplyIndoorData[0].Enthalpy).ToString("0.0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run((0.001 * ExhaustOutdoorData[0].Enthalpy).ToString("0.0")))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run((0.001 * SupplyIndoorData[1].Enthalpy).ToString("0.0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run((0.001 * ExhaustOutdoorData[1].Enthalpy).ToString("0.0")))));
			}

			// Adding a row 31
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));
			tableRow.Cells[0].FontSize = 6;

			//ADDED FOR 2016-11-29
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["totalHeat"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["kwDim"].ToString() + "]"))));
			// Capacities are scaled by 0.001 to suit the kwDim label; 12345, for example, prints
			// as 12.3. The exhaust column stays empty.
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run((0.001 * SupplyOutputData[0].TotalCapacity).ToString("0.0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(""))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run((0.001 * SupplyOutputData[1].TotalCapacity).ToString("0.0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(""))));
			}

			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["sensibleHeat"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["kwDim"].ToString() + "]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run((0.001 * SupplyOutputData[0].SensibleCapacity).ToString("0.0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(""))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run((0.001 * SupplyOutputData[1].SensibleCapacity).ToString("0.0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(""))));
			}

			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["latentHeat"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["kwDim"].ToString() + "]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run((0.001 * SupplyOutputData[0].LatentCapacity).ToString("0.0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(""))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run((0.001 * SupplyOutputData[1].LatentCapacity).ToString("0.0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(""))));
			}

			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));
			tableRow.Cells[0].FontSize = 6;

			//Adding a row 32
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["moistureRecovery"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["gpkgDim"].ToString() + "]"))));
			// Moisture recovery is multiplied by 1000 for the gpkgDim label and printed with one
			// decimal per stream.
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run((1000.0 * SupplyOutputData[0].MoistureRecovery).ToString("0.0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run((1000.0 * ExhaustOutputData[0].MoistureRecovery).ToString("0.0")))));

			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run((1000.0 * SupplyOutputData[1].MoistureRecovery).ToString("0.0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run((1000.0 * ExhaustOutputData[1].MoistureRecovery).ToString("0.0")))));
			}

			//Adding a row 41
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];//[27]
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["condensateFlowRate"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["kgphDim"].ToString() + "]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutputData[0].Condensation.ToString("0.0")))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustOutputData[0].Condensation.ToString("0.0")))));
			if (IsSummer)
			{
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(SupplyOutputData[1].Condensation.ToString("0.0")))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(ExhaustOutputData[1].Condensation.ToString("0.0")))));
			}
			else
			{
				// Without summer, three empty cells are still added, so this row always has seven
				// cells, which the border loop below relies on.
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell());
			}
			// A gray bottom line across all seven cells closes the results block.
			for (int i2 = 0; i2 < 7; i2++)
			{
				tableRow.Cells[i2].BorderBrush = Brushes.Gray;
				tableRow.Cells[i2].BorderThickness = new Thickness(0, 0, 0, 1);
			}

			// Housing data only if included
			if (HousingData[0].HasHousing)
			{
				// Adding a row 23
				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));
				// The housing-only rows start with a spacer.
				tableRow.Cells[0].FontSize = 6;

				// Adding a row 32+
				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				// The pressure difference Dp2211 is read back from the rotor results, under a
				// fixed symbol as its label.
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("Δ𝑝₂₂_₁₁"))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["paDim"].ToString() + "]"))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(RotorOutputData[0].Dp2211.ToString("0")))));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				// The abbreviations are followed by their localized long names. The values are
				// printed with two decimals.
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("OACF (" + repDict["oacf"].ToString() + ")"))));
				tableRow.Cells[0].TextAlignment = TextAlignment.Left;
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[-]"))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(RotorOutputData[0].OACF.ToString("0.00")))));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("EATR (" + repDict["eatr"].ToString() + ")"))));
				tableRow.Cells[0].TextAlignment = TextAlignment.Left;
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[%]"))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(RotorOutputData[0].EATR.ToString("0.00")))));

				// The purge-angle row appears only with a purge, and its value is the literal 5.
				if (HousingData[0].PurgeType != PurgeType.NoPurge)
				{
					tableOne.RowGroups[0].Rows.Add(new TableRow());
					tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
					tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["purgeAngle"].ToString()))));
					tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[°]"))));
					tableRow.Cells.Add(new TableCell(new Paragraph(new Run("5"))));
				}
			}
			// Underlines the first three cells of whichever row came last: the purge row, the EATR
			// row, or, without housing, the condensate row. Each of these has at least three
			// cells.
			for (int i2 = 0; i2 < 3; i2++) {
				tableRow.Cells[i2].BorderBrush = Brushes.Gray;
				tableRow.Cells[i2].BorderThickness = new Thickness(0, 0, 0, 1);
			}

			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));
			tableRow.Cells[0].FontSize = 6;

			// Both branches add exactly three rows, so the row count before the drawings stays the
			// same. The Rows.Count - 15 lookups further down depend on this.
			if (HousingData[0].HasHousing)
			{
				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["drive"].ToString()))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[-]"))));
				// The drive type is printed as its enum name.
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(DriveInfo[0].DriveType.ToString()))));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["power"].ToString()))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["wDim"].ToString() + "]"))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(DriveInfo[0].Power.ToString("0")))));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["protectionClass"].ToString()))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[-]"))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(DriveInfo[0].ProtectionClass))));

				// The protection-class row is underlined as the end of the drive block.
				for (int i2 = 0; i2 < 3; i2++) {
					tableRow.Cells[i2].BorderBrush = Brushes.Gray;
					tableRow.Cells[i2].BorderThickness = new Thickness(0, 0, 0, 1);
				}
			}
			else
			{
				// Three empty rows take the place of the drive, power and protection rows.
				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));
			}

			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));
			tableRow.Cells[0].FontSize = 6;

			// The diameter, internal length and basic material rows appear in every layout.
			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["rotorDiameter"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["mmDim"].ToString() + "]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(RotorOutputData[0].Diameter.ToString()))));

			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["internalLength"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["mmDim"].ToString() + "]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(RotorOutputData[0].InternalLength.ToString()))));

			tableOne.RowGroups[0].Rows.Add(new TableRow());
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["basicMaterial"].ToString()))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[-]"))));
			tableRow.Cells.Add(new TableCell(new Paragraph(new Run(RotorOutputData[0].BasicMaterial))));
			// The basic-material row closes the rotor block with a gray line.
			for (int i2 = 0; i2 < 3; i2++)
			{
				tableRow.Cells[i2].BorderBrush = Brushes.Gray;
				tableRow.Cells[i2].BorderThickness = new Thickness(0, 0, 0, 1);
			}
			// Housing data only if included
			if (HousingData[0].HasHousing)
			{
				// The housing layout adds eight rows here: a spacer, casing A, B and C, the mass
				// and three empty rows.
				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));
				tableRow.Cells[0].FontSize = 6;

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				// A, B and C carry the casing width, height and depth under the millimetre label.
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("A"))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["mmDim"].ToString() + "]"))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(HousingData[0].CasingWidth.ToString()))));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("B"))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["mmDim"].ToString() + "]"))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(HousingData[0].CasingHeight.ToString()))));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("C"))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["mmDim"].ToString() + "]"))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(HousingData[0].CasingDepth.ToString()))));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["massApprox"].ToString()))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["kgDim"].ToString() + "]"))));
				// The approximate mass is printed without decimals.
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(RotorOutputData[0].Mass.ToString("0")))));

				// These three empty rows pad the block so that exactly 15 rows, counted back from
				// the end, start at the drive row.
				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));

				//Adding a row 23
				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));

				//housing scheme
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 15];

				InlineUIContainer sheme = new();
				string fileSheme = "";
				// The scheme file depends on housing type (Horizontal or Vertical) and purge type.
				// With no purge, only the housing type matters.
				if (HousingData[0].PurgeType == PurgeType.NoPurge)
				{
					if (HousingData[0].HousingType == HousingType.Horizontal)
						fileSheme = "EvveVio;component/Resources/Schemos/PN-A1.xaml";
					else
						fileSheme = "EvveVio;component/Resources/Schemos/PN-E1.xaml";
				}
				else if (HousingData[0].HousingType == HousingType.Horizontal)
				{
					if (HousingData[0].PurgeType == PurgeType.RightFront)
						fileSheme = "EvveVio;component/Resources/Schemos/A1.xaml";
					else if (HousingData[0].PurgeType == PurgeType.LeftFront)
						fileSheme = "EvveVio;component/Resources/Schemos/B1.xaml";
					else if (HousingData[0].PurgeType == PurgeType.RightOpposite)
						fileSheme = "EvveVio;component/Resources/Schemos/C1.xaml";
					else if (HousingData[0].PurgeType == PurgeType.LeftOpposite)
						fileSheme = "EvveVio;component/Resources/Schemos/D1.xaml";
				}
				else
				{
					if (HousingData[0].PurgeType == PurgeType.RightFront)
						fileSheme = "EvveVio;component/Resources/Schemos/E1.xaml";
					else if (HousingData[0].PurgeType == PurgeType.LeftFront)
						fileSheme = "EvveVio;component/Resources/Schemos/F1.xaml";
					else if (HousingData[0].PurgeType == PurgeType.RightOpposite)
						fileSheme = "EvveVio;component/Resources/Schemos/G1.xaml";
					else if (HousingData[0].PurgeType == PurgeType.LeftOpposite)
						fileSheme = "EvveVio;component/Resources/Schemos/H1.xaml";
				}
				// The chosen scheme file must have a Viewbox as its root. It is drawn 150 units
				// wide.
				Viewbox shemeBox = (Viewbox)XamlReader.Load(new XmlTextReader(Application.GetResourceStream(new Uri(fileSheme, UriKind.Relative)).Stream));
				shemeBox.Width = 150;
				sheme.Child = shemeBox;

				tableRow.Cells.Add(new TableCell());
				tableRow.Cells[3].ColumnSpan = 3;
				// The margin keeps the scheme 10 units off the left edge and off the rows above
				// and below.
				tableRow.Cells[3].Blocks.Add(new Paragraph(sheme) { Margin = new Thickness(10, 10, 0, 10) });
				tableRow.Cells[3].RowSpan = 15;

			}
			else
			{
				// Without housing, this block adds eight rows: a spacer, the mass and six empty
				// rows. Counted back with the three empty rows, the spacer and the three rotor
				// rows, this again gives 15.
				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));
				tableRow.Cells[0].FontSize = 6;

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(repDict["massApprox"].ToString()))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run("[" + repDict["kgDim"].ToString() + "]"))));
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run(RotorOutputData[0].Mass.ToString("0")))));

				InlineUIContainer sheme = new();
				// A single scheme drawing is used whenever there is no housing.
				Viewbox shemeBox = (Viewbox)XamlReader.Load(new XmlTextReader(Application.GetResourceStream(new Uri("EvveVio;component/Resources/Schemos/N.xaml", UriKind.Relative)).Stream));
				shemeBox.Width = 150;
				sheme.Child = shemeBox;

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));

				tableOne.RowGroups[0].Rows.Add(new TableRow());
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 1];
				tableRow.Cells.Add(new TableCell(new Paragraph(new Run())));

				// Here the row 15 from the end is the first of the three empty rows added earlier,
				// which holds one cell. Three empty cells are added so the scheme becomes index 3,
				// in columns 3–5.
				tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 15];
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells.Add(new TableCell());
				tableRow.Cells[3].ColumnSpan = 3;
				// A larger top margin of 34 is used here instead of 10.
				tableRow.Cells[3].Blocks.Add(new Paragraph(sheme) { Margin = new Thickness(10, 34, 0, 0) });
				tableRow.Cells[3].RowSpan = 15;
			}

			string fileFoil = "";
			// Only AL and AZ have a profile drawing: AH takes AL's, and AZM takes AZ's with its
			// fixed thickness label below.
			switch (RotorWheel[0].FoilType)
			{
				case FoilType.AH:
				case FoilType.AL:
					fileFoil = "EvveVio;component/Resources/Schemos/FoilType/repAL.xaml";
					break;
				case FoilType.AZ:
				case FoilType.AZM:
					fileFoil = "EvveVio;component/Resources/Schemos/FoilType/repAZ.xaml";
					break;
			}
			InlineUIContainer foil = new();
			Viewbox foilBox = (Viewbox)XamlReader.Load(new XmlTextReader(Application.GetResourceStream(new Uri(fileFoil, UriKind.Relative)).Stream));
			// The foil file must be a Viewbox around a Canvas whose children 1–4 are TextBlocks,
			// drawn 70 units wide. Children 1 and 2 get the wave height and length in the format
			// 0.0#, so 2.25 stays 2.25 and 3 becomes 3.0. Child 3 gets the thickness with two
			// decimals.
			foilBox.Width = 70;

			#region Replace text in an image
			((foilBox.Child as Canvas).Children[1] as TextBlock).Text = RotorOutputData[0].WaveHeight.ToString("0.0#") + " " + repDict["mmDim"].ToString();
			((foilBox.Child as Canvas).Children[2] as TextBlock).Text = RotorOutputData[0].WaveLength.ToString("0.0#") + " " + repDict["mmDim"].ToString();
			((foilBox.Child as Canvas).Children[3] as TextBlock).Text = RotorOutputData[0].Thickness.ToString("0.00") + " " + repDict["mmDim"].ToString();
			// For AZM, the fourth label shows the fixed 0.07; every other foil repeats the rotor
			// thickness.
			if (RotorWheel[0].FoilType == FoilType.AZM)
				((foilBox.Child as Canvas).Children[4] as TextBlock).Text = (0.07).ToString("0.00") + " " + repDict["mmDim"].ToString();
			else
				((foilBox.Child as Canvas).Children[4] as TextBlock).Text = RotorOutputData[0].Thickness.ToString("0.00") + " " + repDict["mmDim"].ToString();
			foil.Child = foilBox;
			#endregion

			// This is the same anchor row as the scheme. The foil drawing becomes cell 4, in
			// column 6, and spans the same 15 rows.
			tableRow = tableOne.RowGroups[0].Rows[tableOne.RowGroups[0].Rows.Count - 15];
			tableRow.Cells.Add(new TableCell());
			tableRow.Cells[4].Blocks.Add(new Paragraph(foil) { Margin = new Thickness(10, 0, 0, 0) });
			tableRow.Cells[4].RowSpan = 15;

			#region Set padding around each cell
			// Runs after every row exists, so all cells, including spacers and logo cells, get
			// half a unit of padding above and below.
			foreach (TableRow tr in tableOne.RowGroups[0].Rows)
				foreach (TableCell cl in tr.Cells)
					cl.Padding = new Thickness(0, 0.5, 0, 0.5);
			#endregion
			#endregion

			mcFlowDoc.Blocks.Add(tableOne);

			// The paginator receives the document and the two localized warning texts.
			DocumentPaginator paginator = new HeaderedFlowDocumentPaginator(mcFlowDoc, repDict["warningRange"].ToString(), repDict["warningFreezing"].ToString());

			// The rotor designation becomes the base of the file name.
			ExportToPdf(paginator, RotorOutputData[0].Nomenclature);
		}

		/// <summary>
		/// Converts the paginated document to a PDF in the temporary folder and adds an MD5 hash of
		/// its page content to the document info. It then limits the permissions with an owner
		/// password, saves over the same file and starts it.
		/// </summary>
		internal void ExportToPdf(DocumentPaginator dp, string name)
		{
			// Only the FileName property of this dialog object is read below.
			var dialog = new Microsoft.Win32.SaveFileDialog
			{
				Filter = "PDF Files (*.pdf)|*.pdf|All Files (*.*)|*.*",
				DefaultExt = "pdf",
				AddExtension = true,
				InitialDirectory = Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)),
				RestoreDirectory = true
			};

			// Avoids name collisions: if the name is R and R.pdf exists, the loop tries R_000.pdf,
			// then R_001.pdf, and so on. The post-increment makes the first suffix 000.
			dialog.FileName = Path.GetTempPath() + name + ".pdf";
			int versionCount = 0;
			while (File.Exists(dialog.FileName))
				dialog.FileName = Path.GetTempPath() + name + "_" + versionCount++.ToString("000") + ".pdf";

			// The XPS package is kept only in memory. The document and the package are closed
			// before conversion so that the written pages are complete in ms.
			MemoryStream ms = new();
			var package = Package.Open(ms, FileMode.Create, FileAccess.ReadWrite);
			var doc = new XpsDocument(package);

			var writer = XpsDocument.CreateXpsDocumentWriter(doc);
			writer.Write(dp);
			doc.Close();
			package.Close();

			// The converter reads the XPS from the same memory stream.
			var xpsDoc = PdfSharp.Xps.XpsModel.XpsDocument.Open(ms);
			if (Path.GetExtension(dialog.FileName).ToLower() != ".pdf")
				dialog.FileName = Path.ChangeExtension(dialog.FileName, "pdf");
			// The PDF is written straight to the target path, and the XPS model is closed
			// afterward.
			XpsConverter.Convert(xpsDoc, dialog.FileName, 0);
			xpsDoc.Close();

			// The file is reopened from disk so that its metadata and security can be changed. The
			// using block disposes it after the save.
			using (PdfDocument pdfDocument = PdfReader.Open(dialog.FileName, "some text"))
			{
				List<byte[]> contentList = new();
				int length = 0;
				// Each page's content is parsed and written back out as bytes, and the lengths are
				// summed to size a single buffer.
				for (int i = 0; i < pdfDocument.PageCount; ++i)
				{
					contentList.Add(ContentReader.ReadContent(pdfDocument.Pages[i]).ToContent());
					length += contentList[i].Length;
				}
				var contentData = new byte[length];
				// Pages are copied back to back, with page i starting at the sum of the earlier
				// lengths. Lengths of 100, 250 and 80, for example, give offsets 0, 100 and 350 in
				// a 430-byte buffer.
				for (int i = 0; i < pdfDocument.PageCount; ++i)
					Buffer.BlockCopy(contentList[i], 0, contentData, contentList.Take(i).Sum(c => c.Length), contentList[i].Length);
				// The 16-byte MD5 digest replaces the buffer, and its 24-character Base64 form is
				// stored as the custom /EncCon info entry.
				using (MD5 md5 = MD5.Create()) { contentData = md5.ComputeHash(contentData); }
				var encKey = Convert.ToBase64String(contentData);

				pdfDocument.Info.Elements.Add(new KeyValuePair<string, PdfItem>("/EncCon", new PdfString(encKey)));
				// Creator and Producer are removed before being added again, so each key ends up
				// holding only the fixed value set here.
				pdfDocument.Info.Elements.Remove("/Creator");
				pdfDocument.Info.Elements.Add(new KeyValuePair<string, PdfItem>("/Creator", new PdfString("ARotor")));
				pdfDocument.Info.Elements.Remove("/Producer");
				pdfDocument.Info.Elements.Add(new KeyValuePair<string, PdfItem>("/Producer", new PdfString("Obrobex")));

				// Setting an owner password makes PDFsharp encrypt the file on save with these
				// permissions. Printing and content extraction are allowed; modification,
				// annotation, form filling, assembly and accessibility extraction are not.
				PdfSecuritySettings securitySettings = pdfDocument.SecuritySettings;
				securitySettings.OwnerPassword = "owner";
				securitySettings.PermitAccessibilityExtractContent = false;
				securitySettings.PermitAnnotations = false;
				securitySettings.PermitAssembleDocument = false;
				securitySettings.PermitExtractContent = true;
				securitySettings.PermitFormsFill = false;
				securitySettings.PermitFullQualityPrint = false;
				securitySettings.PermitModifyDocument = false;
				securitySettings.PermitPrint = true;
				// This second assignment wins, so full-quality printing ends up allowed.
				securitySettings.PermitFullQualityPrint = true;

				// The save overwrites the converted file in place.
				pdfDocument.Save(dialog.FileName);
			}
			ms.Close();
			// The memory stream is released only after the PDF is saved, and the file is then
			// started by its path.
			Process.Start(dialog.FileName);
		}

		#endregion PDF export function
	}
}
