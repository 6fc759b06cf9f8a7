/*
 * Runs the rotor library through its text entry point, ExportInterface.CalcRotor, and through the
 * Calculation constructor, checking the reply fields and results its callers read. Calc sends one
 * semicolon-separated input line and trims the reply to 62 fields. Direct builds a Calculation
 * from outdoor, supply and extract air states at 101325 Pa, with defaults for the rest. RuleTests
 * reuses both helpers.
 */
using System.Linq;
using ARotor;
using Xunit;

namespace ARotor.Tests
{
    /// <summary>
    /// One test a job of the library, as its callers run it.
    /// </summary>
    public class JobTests
    {
        internal static string[] Calc(string input, out int result)
        {
            // CalcRotor writes the reply into output through the ref parameter and returns the
            // error code separately, and the tests compare that code with reply field 0.
            string output = "";
            result = ExportInterface.CalcRotor(input, ref output);
            // every reply ends with the separator, so the last split item is empty
            return output.Split(';').Take(62).ToArray();
        }

        [Fact]
        public void RotorWithoutHousing()
        {
            // Input field 13 is 0, so there is no housing: the nomenclature has no casing part and
            // reply field 34 reads 0.
            var fields = Calc("N;;;1000;L;3000;-15;95;3000;20;40;PN-A1;ST;0;101325;0", out int result);

            Assert.Equal(0, result);
            Assert.Equal(62, fields.Length);
            Assert.Equal("0", fields[0]);
            Assert.Equal("RR-AL-1000-L-O-N", fields[1]);
            // Supply air leaving the wheel must lie between the outdoor -15 and the indoor 20 °C.
            double supplyOut = double.Parse(fields[22]);
            Assert.InRange(supplyOut, -15, 20);
            Assert.Equal("0", fields[34]);
        }

        [Fact]
        public void RotorWithHousing()
        {
            // This line differs from the one in bare only in field 13, so any change in field 39
            // comes from the housing alone.
            var fields = Calc("N;;;1000;L;3000;-15;95;3000;20;40;PN-A1;ST;1;101325;0", out int result);
            var bare = Calc("N;;;1000;L;3000;-15;95;3000;20;40;PN-A1;ST;0;101325;0", out _);

            Assert.Equal(0, result);
            Assert.Equal("RR-AL-1000-L-O-S(1100x1100x290)-PN-A1-ST", fields[1]);
            // Diameter 1000 gets the default casing 1100x1100x290, which is diameter + 100 with
            // depth 290 below 1300 (see DefaultCasing). The drive code follows in field 37.
            Assert.Equal(new[] { "1100", "1100", "290", "ST" }, fields.Skip(34).Take(4));
            Assert.Equal("IP54", fields[51]);
            Assert.True(double.Parse(fields[38]) > 0);
            Assert.True(double.Parse(fields[39]) > double.Parse(bare[39]));
        }

        [Fact]
        public void PriceCodes()
        {
            // Input field 1 is the price code. Reply field 13 must be positive for the first code
            // and exactly three times that (to 6 places) for the second. An unknown code gives 0.
            var single = Calc("N;25xWK1;1;1000;L;3000;-15;95;3000;20;40;PN-A1;ST;1;101325;0", out _);
            var triple = Calc("N;9xWpZ1;1;1000;L;3000;-15;95;3000;20;40;PN-A1;ST;1;101325;0", out _);
            var none = Calc("N;nocode;1;1000;L;3000;-15;95;3000;20;40;PN-A1;ST;1;101325;0", out _);

            Assert.True(double.Parse(single[13]) > 0);
            Assert.Equal(3 * double.Parse(single[13]), double.Parse(triple[13]), 6);
            Assert.Equal("0", none[13]);
        }

        [Fact]
        public void BadInputIsRejected()
        {
            // Foil code Q at input field 0 is invalid: the return code is 1, field 0 repeats it
            // and every other field is 0.
            var fields = Calc("Q;;;1000;L;3000;-15;95;3000;20;40;PN-A1;ST;0;101325;0", out int result);

            Assert.Equal(1, result);
            Assert.Equal("1", fields[0]);
            Assert.All(fields.Skip(1), f => Assert.Equal("0", f));
        }

        [Fact]
        public void CalculationAsTheDesktopProgramCallsIt()
        {
            // The 90 wheel must report internal length 200 and the 120 wheel 120, and summer
            // temperature efficiency must stay below winter.
            var winter = Direct(-15, 95, 20, 40, WheelDepth.Wheel90);
            var summer = Direct(30, 40, 23, 45, WheelDepth.Wheel120);

            Assert.Equal(0, winter.RotorOutputData.ErrorCode);
            Assert.InRange(winter.SupplyIndoorData.Temperature, -15, 20);
            Assert.InRange(summer.SupplyIndoorData.Temperature, 23, 30);
            Assert.Equal(200, winter.RotorOutputData.InternalLength);
            Assert.Equal(120, summer.RotorOutputData.InternalLength);
            Assert.True(summer.SupplyOutputData.TemperatureEfficiency < winter.SupplyOutputData.TemperatureEfficiency);
        }

        internal static Calculation Direct(double outdoorT, double outdoorRh, double indoorT, double indoorRh, WheelDepth depth,
            FoilType foil = FoilType.AL, WaveType wave = WaveType.L, double supplyFlow = 1500, double extractFlow = 1500,
            double diameter = 800, HousingData housing = default(HousingData), string priceCode = "PRICE_CODE_PLACEHOLDER")
        {
            // The supply state carries only a standard flow; the outdoor state supplies its
            // temperature and humidity. The remaining numeric and bool arguments are passed as 0
            // and false, and the price coefficient is 1.
            return new Calculation(
                new AirStateData { Temperature = outdoorT, RelHumidity = outdoorRh, AtmPressure = 101325 },
                new AirStateData { VolumeFlowrateStandard = supplyFlow, AtmPressure = 101325 },
                new AirStateData { Temperature = indoorT, RelHumidity = indoorRh, VolumeFlowrateStandard = extractFlow, AtmPressure = 101325 },
                diameter,
                new WaveFoil { FoilType = foil, WaveType = wave, WheelDepth = depth },
                housing,
                0,
                new PricePassword { PriceCode = priceCode, PriceCoefficient = 1 },
                0,
                false,
                0);
        }
    }
}
