/*
 * Pins the rules of the rotor calculation down case by case: parsing of the input line, which
 * error code wins when several checks fail, the diameter window of each drive, purge codes, casing
 * sizes, efficiency and price rules, and the EN 13053 class. Line edits a fixed base line by field
 * index, and Calc sends it through JobTests.Calc. WithHousing goes through JobTests.Direct with a
 * housing switched on and both flows at 3000.
 */
using System.Linq;
using ARotor;
using Xunit;

namespace ARotor.Tests
{
    /// <summary>
    /// The rules the calculation rests on: parsing, error precedence, drive windows, purge codes,
    /// casing, the efficiency rules, the price and the EN 13053 class.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// A valid line of 16 fields (indexes 0 to 15): foil N, diameter 1000, wave L, flows 3000,
        /// outdoor -15/95, indoor 20/40, purge PN-A1, drive ST, housing off, pressure 101325.
        /// </summary>
        private static readonly string[] BaseLine = "N;;;1000;L;3000;-15;95;3000;20;40;PN-A1;ST;0;101325;0".Split(';');

        /// <summary>
        /// The base input line with some fields replaced; index 20 and up appends.
        /// </summary>
        private static string Line(params (int index, string value)[] changes)
        {
            // A copy, so that edits never leak into BaseLine for later tests.
            var fields = BaseLine.ToList();
            foreach (var (index, value) in changes)
            {
                // Pads with empty fields so an index past the end lands at its own position. With
                // 16 base fields, a change at index 18 adds three fields, and 16 and 17 stay
                // empty.
                while (fields.Count <= index)
                    fields.Add("");
                fields[index] = value;
            }
            // Changes apply in order, so a later change to the same index wins.
            return string.Join(";", fields);
        }

        private static string[] Calc(out int result, params (int index, string value)[] changes)
        {
            return JobTests.Calc(Line(changes), out result);
        }

        /// <summary>
        /// Winter conditions and a 90 wheel; the default price code is one PriceCodes shows to give
        /// a positive price.
        /// </summary>
        private static Calculation WithHousing(double diameter, DriveType drive, PurgeType purge, string priceCode = "25xWK1")
        {
            return JobTests.Direct(-15, 95, 20, 40, WheelDepth.Wheel90, supplyFlow: 3000, extractFlow: 3000, diameter: diameter,
                housing: new HousingData { HasHousing = true, DriveType = drive, PurgeType = purge }, priceCode: priceCode);
        }

        #region Input parsing

        [Fact]
        public void CommaAndPointAreBothDecimalSeparators()
        {
            // A comma and a point must give identical replies, and reply field 14 echoes the
            // outdoor -15.5.
            var comma = Calc(out _, (6, "-15,5"), (10, "40,5"));
            var point = Calc(out _, (6, "-15.5"), (10, "40.5"));

            Assert.Equal(point, comma);
            Assert.Equal(-15.5, double.Parse(point[14]));
        }

        [Theory]
        [InlineData(3, "abc", 2)]       // diameter read as 0
        [InlineData(5, "3000.5", 5)]    // an integer flow with decimals reads as 0
        [InlineData(14, "", 17)]        // pressure read as 0
        public void UnparsableNumberCountsAsZero(int index, string value, int error)
        {
            // A value that fails to parse becomes 0 and then fails that field's own range check.
            // So "abc" as diameter gives 2, and "3000.5" as flow gives 5, because the flow is read
            // as an integer.
            Calc(out int result, (index, value));

            Assert.Equal(error, result);
        }

        [Fact]
        public void OptionalFieldsMayBeMissing()
        {
            // With housing on, casing fields 16 to 18 and field 19 left out must behave exactly as
            // if each were given as 0.
            var shortLine = Calc(out int result, (13, "1"));
            var longLine = Calc(out _, (13, "1"), (16, "0"), (17, "0"), (18, "0"), (19, "0"));

            Assert.Equal(0, result);
            Assert.Equal(longLine, shortLine);
        }

        #endregion

        #region Error precedence

        [Theory]
        [InlineData(1, 0, "Q", 4, "Q")]      // foil before wave and the ranges
        [InlineData(4, 4, "Q", 3, "100")]    // wave before the ranges
        [InlineData(20, 12, "Q", 11, "Q")]   // drive before purge
        [InlineData(19, 11, "Q", 3, "100")]  // purge before the ranges
        public void CodeChecksReturnAtOnce(int error, int first, string firstValue, int second, string secondValue)
        {
            // The first bad code check returns at once, so the second fault, which alone would
            // give its own code, goes unreported. For example, foil Q and wave Q together give 1,
            // not 4.
            var fields = Calc(out int result, (13, "1"), (first, firstValue), (second, secondValue));

            Assert.Equal(error, result);
            Assert.Equal(error.ToString(), fields[0]);
        }

        [Theory]
        [InlineData(17, "100", "80000")]   // diameter (2), flows (5, 7), then pressure (17)
        [InlineData(7, "100", "101325")]   // diameter (2), supply flow (5), then extract flow (7)
        public void LastFailingRangeCheckIsReported(int error, string diameter, string pressure)
        {
            // Range checks do not return: each failing one overwrites the code, so the last in
            // order wins. Diameter 100 and flows 100 all fail. With pressure 80000 as well the
            // result is 17; with 101325 it is 7, from the extract flow.
            Calc(out int result, (3, diameter), (5, "100"), (8, "100"), (14, pressure));

            Assert.Equal(error, result);
        }

        [Fact]
        public void RangeCheckReplacesDriveDiameterError()
        {
            Calc(out int alone, (13, "1"), (3, "800"));
            // ST at 800 lies outside its window and gives 21 alone. Adding a bad pressure gives
            // 17, so the range checks run after the window check and overwrite it.
            Calc(out int replaced, (13, "1"), (3, "800"), (14, "80000"));

            Assert.Equal(21, alone);
            Assert.Equal(17, replaced);
        }

        [Theory]
        [InlineData("MM", "2600", 22)]
        [InlineData("SZ", "600", 22)]
        [InlineData("ST", "1800", 22)]
        [InlineData("ST", "1700", 0)]
        [InlineData("VM", "1800", 0)]
        public void TopLeftDrive(string drive, string diameter, int error)
        {
            // Each diameter here lies inside its drive's own window, yet with purge P2-B2 code 22
            // appears. For ST the limit lies between 1700 and 1800, and VM at 1800 passes.
            Calc(out int result, (13, "1"), (11, "P2-B2"), (12, drive), (3, diameter));

            Assert.Equal(error, result);
        }

        #endregion

        [Theory]
        [InlineData("ST", 999, 21)]
        [InlineData("ST", 1000, 0)]
        [InlineData("ST", 3000, 0)]
        [InlineData("VM", 599, 21)]
        [InlineData("VM", 600, 0)]
        [InlineData("VM", 2599, 0)]
        [InlineData("VM", 2600, 21)]
        [InlineData("MM", 2599, 21)]
        [InlineData("MM", 2600, 0)]
        [InlineData("SZ", 610, 0)]
        [InlineData("SZ", 611, 21)]
        [InlineData("SP", 499, 21)]
        [InlineData("SP", 500, 0)]
        [InlineData("SP", 999, 0)]
        [InlineData("SP", 1000, 21)]
        [InlineData("SPT", 499, 21)]
        [InlineData("SPT", 999, 0)]
        [InlineData("SPT", 1000, 21)]
        public void DriveDiameterWindows(string drive, int diameter, int error)
        {
            // Windows read from the rows: ST from 1000 up to at least 3000, VM 600 to 2599, MM
            // from 2600, SZ up to 610, SP and SPT 500 to 999. Outside a window the result is 21;
            // inside it the nomenclature ends with "-" and the drive code.
            var fields = Calc(out int result, (13, "1"), (12, drive), (3, diameter.ToString()), (5, "1500"), (8, "1500"));

            Assert.Equal(error, result);
            if (error == 0)
                Assert.EndsWith("-" + drive, fields[1]);
        }

        #region Purge codes

        [Theory]
        [InlineData("PN-A1", "2000", "-PN-A1-VM")]
        [InlineData("PN-E2", "2000", "-PN-E2-VM")]
        [InlineData("PN-A1", "2100", "-PN1-A1-VM")]
        [InlineData("P2-A1", "2100", "-P2-A1-VM")]
        [InlineData("P2-B2", "2000", "-P2-B2-VM")]
        [InlineData("P2-C1", "2000", "-P2-C1-VM")]
        [InlineData("P2-D2", "2000", "-P2-D2-VM")]
        [InlineData("P2-E1", "2000", "-P2-E1-VM")]
        [InlineData("P2-F2", "2000", "-P2-F2-VM")]
        [InlineData("P2-G1", "2000", "-P2-G1-VM")]
        [InlineData("P2-H2", "2000", "-P2-H2-VM")]
        public void PurgeCodeInNomenclature(string purge, string diameter, string ending)
        {
            // The purge code stands before the drive code. PN-A1 is written as PN1-A1 at 2100 but
            // stays PN-A1 at 2000, while the P2 codes pass through unchanged.
            var fields = Calc(out int result, (13, "1"), (11, purge), (12, "VM"), (3, diameter));

            Assert.Equal(0, result);
            Assert.EndsWith(ending, fields[1]);
        }

        [Fact]
        public void OnlyAPurgeHasAPurgePrice()
        {
            var noPurge = WithHousing(1000, DriveType.ST, PurgeType.NoPurge);
            var purge = WithHousing(1000, DriveType.ST, PurgeType.LeftOpposite);

            Assert.Equal(0, noPurge.RotorOutputData.ElementsPrice.PurgePrice);
            Assert.True(purge.RotorOutputData.ElementsPrice.PurgePrice > 0);
            // The total price difference must equal the purge price exactly, so adding a purge
            // changes no other element.
            Assert.Equal(purge.RotorOutputData.ElementsPrice.PurgePrice, purge.RotorOutputData.Price - noPurge.RotorOutputData.Price, 6);
        }

        #endregion

        #region Casing

        [Theory]
        [InlineData(1299, "290")]
        [InlineData(1300, "310")]
        [InlineData(2199, "310")]
        [InlineData(2200, "330")]
        public void DefaultCasing(int diameter, string depth)
        {
            // Width and height are diameter + 100. Depth is 290 below 1300, 310 from 1300 below
            // 2200, and 330 from there, so 1299 gives 1399x1399x290. Reply fields 34 to 36 and the
            // nomenclature's S(...) part must agree.
            var fields = Calc(out _, (13, "1"), (12, "VM"), (3, diameter.ToString()));

            Assert.Equal(new[] { (diameter + 100).ToString(), (diameter + 100).ToString(), depth }, fields.Skip(34).Take(3));
            Assert.Contains($"-S({diameter + 100}x{diameter + 100}x{depth})-", fields[1]);
        }

        [Fact]
        public void EnforcedCasingWins()
        {
            // Nonzero input fields 16 to 18 replace all three defaults and come back in the same
            // width, height, depth order.
            var fields = Calc(out _, (13, "1"), (16, "1500"), (17, "1600"), (18, "400"));

            Assert.Equal(new[] { "1500", "1600", "400" }, fields.Skip(34).Take(3));
        }

        [Fact]
        public void CalculationGivesZeroCasingSizesTheirDefaults()
        {
            // The Calculation writes the defaults back into its own HousingData: 2200 becomes
            // 2300x2300x330.
            var calc = WithHousing(2200, DriveType.VM, PurgeType.NoPurge);

            Assert.Equal(2300, calc.HousingData.CasingWidth);
            Assert.Equal(2300, calc.HousingData.CasingHeight);
            Assert.Equal(330, calc.HousingData.CasingDepth);
        }

        #endregion

        #region Calculation

        [Fact]
        public void FlowRatioCorrectsSmallerAndLargerStream()
        {
            // Each unbalanced stream is compared with the balanced case of its own flow: the 1000
            // supply against 1000/1000, and the 2000 extract against 2000/2000.
            var balancedSmall = JobTests.Direct(-15, 95, 20, 40, WheelDepth.Wheel90, supplyFlow: 1000, extractFlow: 1000);
            var balancedLarge = JobTests.Direct(-15, 95, 20, 40, WheelDepth.Wheel90, supplyFlow: 2000, extractFlow: 2000);
            var unbalanced = JobTests.Direct(-15, 95, 20, 40, WheelDepth.Wheel90, supplyFlow: 1000, extractFlow: 2000);

            Assert.Equal(balancedSmall.SupplyOutputData.TemperatureEfficiency, balancedSmall.ExhaustOutputData.TemperatureEfficiency);
            Assert.True(unbalanced.SupplyOutputData.TemperatureEfficiency > balancedSmall.SupplyOutputData.TemperatureEfficiency);
            Assert.True(unbalanced.ExhaustOutputData.TemperatureEfficiency < balancedLarge.ExhaustOutputData.TemperatureEfficiency);
        }

        [Fact]
        public void EqualTemperaturesGiveZeroTemperatureEfficiency()
        {
            // Both sides are at 20 °C and differ only in humidity; both temperature efficiencies
            // must be exactly 0.
            var calc = JobTests.Direct(20, 60, 20, 40, WheelDepth.Wheel90);

            Assert.Equal(0, calc.SupplyOutputData.TemperatureEfficiency);
            Assert.Equal(0, calc.ExhaustOutputData.TemperatureEfficiency);
            Assert.Equal(20, calc.SupplyIndoorData.Temperature, 9);
        }

        [Theory]
        [InlineData(FoilType.AL, true)]
        [InlineData(FoilType.AZ, false)]
        public void SummerWithAlFoilMovesNoMoisture(FoilType foil, bool zero)
        {
            // In summer (30 outdoor, 23 indoor), AL foil must give zero humidity efficiency on
            // both streams, while AZ must not.
            var calc = JobTests.Direct(30, 40, 23, 45, WheelDepth.Wheel90, foil);

            Assert.Equal(zero, calc.SupplyOutputData.HumidityEfficiency == 0);
            Assert.Equal(zero, calc.ExhaustOutputData.HumidityEfficiency == 0);
        }

        [Theory]
        [InlineData(FoilType.AL, 95)]
        [InlineData(FoilType.AZ, 92.5)]
        public void HumidityEfficiencyIsCapped(FoilType foil, double cap)
        {
            // An extreme humidity difference (-15/95 against 40/90) drives both streams to the
            // cap: 95 for AL, 92.5 for AZ.
            var calc = JobTests.Direct(-15, 95, 40, 90, WheelDepth.Wheel90, foil);

            Assert.Equal(cap, calc.SupplyOutputData.HumidityEfficiency);
            Assert.Equal(cap, calc.ExhaustOutputData.HumidityEfficiency);
        }

        [Theory]
        [InlineData(FoilType.AH, WaveType.L, WheelDepth.Wheel90)]
        [InlineData(FoilType.AL, WaveType.XL, WheelDepth.Wheel90)]
        [InlineData(FoilType.AZ, WaveType.L, WheelDepth.Wheel120)]
        public void NoModelGivesError21(FoilType foil, WaveType wave, WheelDepth depth)
        {
            // These foil, wave and depth combinations have no model. They give 21, the same code
            // the text path uses for a drive window, and leave the nomenclature null.
            var calc = JobTests.Direct(-15, 95, 20, 40, depth, foil, wave);

            Assert.Equal(21, calc.RotorOutputData.ErrorCode);
            Assert.Null(calc.RotorOutputData.Nomenclature);
        }

        [Fact]
        public void NoDriveForDiameterGivesError20()
        {
            // On this path ST at 800 gives 20, not the 21 the text path reports. The efficiencies
            // stay 0, so no heat transfer result is produced.
            var calc = WithHousing(800, DriveType.ST, PurgeType.NoPurge);

            Assert.Equal(20, calc.RotorOutputData.ErrorCode);
            Assert.Equal(0, calc.SupplyOutputData.TemperatureEfficiency);
        }

        #endregion

        #region Price

        [Fact]
        public void PriceBlendsNeighbouringHundreds()
        {
            // 1250 lies halfway between 1200 and 1300, so the belt, drive and purge prices must
            // each be the mean of the neighbouring prices.
            var low = WithHousing(1200, DriveType.VM, PurgeType.RightFront).RotorOutputData.ElementsPrice;
            var mid = WithHousing(1250, DriveType.VM, PurgeType.RightFront).RotorOutputData.ElementsPrice;
            var high = WithHousing(1300, DriveType.VM, PurgeType.RightFront).RotorOutputData.ElementsPrice;

            Assert.NotEqual(low.BeltPrice, high.BeltPrice);
            Assert.Equal(0.5 * (low.BeltPrice + high.BeltPrice), mid.BeltPrice, 9);
            Assert.Equal(0.5 * (low.DrivePrice + high.DrivePrice), mid.DrivePrice, 9);
            Assert.Equal(0.5 * (low.PurgePrice + high.PurgePrice), mid.PurgePrice, 9);
        }

        [Fact]
        public void ElementPricesAddUpToThePrice()
        {
            // The five element prices must add up to the total, to 6 places, also for the second
            // price code.
            var output = WithHousing(1250, DriveType.VM, PurgeType.RightFront, "9xWpZ1").RotorOutputData;
            var parts = output.ElementsPrice;

            Assert.True(parts.WheelPrice > 0 && parts.HousingPrice > 0);
            Assert.Equal(output.Price, parts.BeltPrice + parts.DrivePrice + parts.HousingPrice + parts.PurgePrice + parts.WheelPrice, 6);
        }

        #endregion

        [Theory]
        [InlineData("3000", "H1", 74, 100)]
        [InlineData("3600", "H2", 70, 74)]
        [InlineData("4600", "H3", 65, 70)]
        [InlineData("5400", "H4", 60, 65)]
        [InlineData("9000", "H6", -100, 60)]
        public void En13053ClassThresholds(string flow, string expected, double from, double below)
        {
            // Equal flows in fields 5 and 8 set the class in reply field 52 from the value in
            // field 53. Each class covers a half-open range: H1 from 74, H2 from 70 below 74, down
            // to H6 below 60.
            var fields = Calc(out _, (5, flow), (8, flow));

            Assert.Equal(expected, fields[52]);
            Assert.InRange(double.Parse(fields[53]), from, below - 1e-9);
        }
    }
}
