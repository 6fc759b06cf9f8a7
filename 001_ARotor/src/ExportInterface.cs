/*
 * Exposes one native StdCall entry point. It takes a semicolon-separated parameter string, maps
 * the foil, wave, drive and purge codes onto enums, checks value ranges, runs a Calculation and
 * writes the results back as a semicolon-separated string. Control runs top to bottom: parse every
 * field, map the codes, check ranges, then build the AirStateData, HousingData, WaveFoil and
 * PricePassword values and pass them to the Calculation constructor. Every rejection returns a
 * positive error code. The output is then that code followed by 61 zero fields, the same 62-field
 * shape as a successful result, so a caller can always read fields by position.
 */
namespace ARotor
{
    using RGiesecke.DllExport;
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Text;


    public class ExportInterface
    {
        /// <summary>
        /// Returns 0 on success, or the error code that also leads OutputString. Input fields, in
        /// order: 0 foil code, 1 price code, 2 price coefficient, 3 diameter, 4 wave code, 5 to 7
        /// supply flow, temperature and relative humidity, 8 to 10 the same for exhaust, 11 purge
        /// code, 12 drive code, 13 housing flag, 14 atmospheric pressure, 15 Dp2211, and the
        /// optional 16 to 19: enforced casing width, height and depth, and the coating flag.
        /// </summary>
        [DllExport("CalcRotor", CallingConvention.StdCall)]
        [HandleProcessCorruptedStateExceptions]
        public static int CalcRotor(
            [MarshalAs(UnmanagedType.LPWStr)]string InputString,
            [MarshalAs(UnmanagedType.LPWStr)]ref string OutputString)
        {
            // Both ',' and '.' become the current culture's decimal separator, so "21.5" and
            // "21,5" parse the same under any culture. Fields are split on ';', so this
            // replacement never merges fields. A thousands separator is turned into a decimal one,
            // so "1,013" reads as 1.013.
            string sep = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            InputString = InputString.Replace(",", sep).Replace(".", sep);

            // Fields 0 to 15 are indexed directly, so input with fewer than 16 fields throws
            // IndexOutOfRangeException. An empty InputString gives a one-element array.
            string[] inputParamsStr = InputString.Split(';');

            // Load password

            int ErrorCode = 0;

            string FoilTypeStr = inputParamsStr[0];
            string PriceCode = inputParamsStr[1];
            // TryParse results are not checked. An unparsable or empty field leaves the value at
            // 0, which for most numeric fields then trips a range check below; for example, an
            // empty diameter becomes 0 and gives error 2.
            double.TryParse(inputParamsStr[2], out double PriceCoefficient);

            // Load geometry
            int.TryParse(inputParamsStr[3], out int Diameter);

            string WaveTypeStr = inputParamsStr[4];

            // Flow rates, diameter, housing flag and pressure parse as integers. A value with a
            // fractional part, such as "1200.5", fails to parse and becomes 0, which for the
            // supply flow is rejected as error 5.
            int.TryParse(inputParamsStr[5], out int SupFlowRate);
            double.TryParse(inputParamsStr[6], out double SupTemperature);
            double.TryParse(inputParamsStr[7], out double SupRelHumidity);
            int.TryParse(inputParamsStr[8], out int ExhFlowRate);
            double.TryParse(inputParamsStr[9], out double ExhTemperature);
            double.TryParse(inputParamsStr[10], out double ExhRelHumidity);

            string PurgeTypeStr = inputParamsStr[11];
            string DriveTypeStr = inputParamsStr[12];

            int.TryParse(inputParamsStr[13], out int HasHousing);

            int.TryParse(inputParamsStr[14], out int AtmosphericPressure);
            // Dp2211 gets no range check here and goes straight into Calculation.
            int.TryParse(inputParamsStr[15], out int Dp2211);

            int EnforcedCasingWidth = 0;
            int EnforcedCasingHeight = 0;
            int EnforcedCasingDepth = 0;
            int IsCoated = 0;

            // The optional fields 16 to 19 sit in try blocks. When the input stops after field 15,
            // indexing throws, the exception is swallowed and the variable keeps its initial 0.
            // Below, 0 means "not enforced" for the casing sizes and "uncoated" for IsCoated.
            try { int.TryParse(inputParamsStr[16], out EnforcedCasingWidth); }
            catch (Exception) { }
            try { int.TryParse(inputParamsStr[17], out EnforcedCasingHeight); }
            catch (Exception) { }
            try { int.TryParse(inputParamsStr[18], out EnforcedCasingDepth); }
            catch (Exception) { }
            try { int.TryParse(inputParamsStr[19], out IsCoated); }
            catch (Exception) { }

            // Check values

            // WaveFoil
            WaveFoil waveFoil = new WaveFoil();
            // N, H, Z and M map to AL, AH, AZ and AZM. Matching is exact and case-sensitive, so
            // "n" or " N" gives error 1. The foil is checked first, so a bad foil code hides every
            // other error.
            switch (FoilTypeStr)
            {
                case "N":
                    waveFoil.FoilType = FoilType.AL;
                    break;
                case "H":
                    waveFoil.FoilType = FoilType.AH;
                    break;
                case "Z":
                    waveFoil.FoilType = FoilType.AZ;
                    break;
                case "M":
                    waveFoil.FoilType = FoilType.AZM;
                    break;
                default:
                    ErrorCode = 1;
                    break;
            }
            if (ErrorCode != 0)
            {
                // 1 + 61 = 62 fields, each followed by ';', which matches the count appended on
                // success.
                OutputString = ErrorCode.ToString() + ";" + string.Concat(Enumerable.Repeat("0;", 61));
                return ErrorCode;
            }

            // XL, L, M, ML, UL and SL map one to one onto WaveType. Anything else is error 4,
            // returned before the drive and range checks run.
            switch (WaveTypeStr)
            {
                case "XL":
                    waveFoil.WaveType = WaveType.XL;
                    break;
                case "L":
                    waveFoil.WaveType = WaveType.L;
                    break;
                case "M":
                    waveFoil.WaveType = WaveType.M;
                    break;
                case "ML":
                    waveFoil.WaveType = WaveType.ML;
                    break;
                case "UL":
                    waveFoil.WaveType = WaveType.UL;
                    break;
                case "SL":
                    waveFoil.WaveType = WaveType.SL;
                    break;
                default:
                    ErrorCode = 4;
                    break;
            }
            if (ErrorCode != 0)
            {
                OutputString = ErrorCode.ToString() + ";" + string.Concat(Enumerable.Repeat("0;", 61));
                return ErrorCode;
            }

            // HousingData
            HousingData housingData = new HousingData();

            // Any value other than 1, including an unparsable field read as 0, means no housing.
            switch (HasHousing)
            {
                case 0:
                    housingData.HasHousing = false;
                    break;
                case 1:
                    housingData.HasHousing = true;
                    break;
                default:
                    housingData.HasHousing = false;
                    break;
            }

            // Drive and purge codes are read only when there is housing. Without it, fields 11 and
            // 12 may hold anything, and DriveType, PurgeType, HousingType and DrivePosition keep
            // their default enum values.
            if (housingData.HasHousing)
            {
                // The drive code is checked before the purge code, so when both are invalid the
                // result is 20, not 19.
                switch (DriveTypeStr)
                {
                    case "ST":
                        housingData.DriveType = DriveType.ST;
                        break;
                    case "VM":
                        housingData.DriveType = DriveType.VM;
                        break;
                    case "SZ":
                        housingData.DriveType = DriveType.SZ;
                        break;
                    case "SP":
                        housingData.DriveType = DriveType.SP;
                        break;
                    case "SPT":
                        housingData.DriveType = DriveType.SPT;
                        break;
                    case "MM":
                        housingData.DriveType = DriveType.MM;
                        break;
                    default:
                        ErrorCode = 20;
                        break;
                }
                if (ErrorCode != 0)
                {
                    OutputString = ErrorCode.ToString() + ";" + string.Concat(Enumerable.Repeat("0;", 61));
                    return ErrorCode;
                }

                // The purge code sets three values. PN means no purge. After P2, the letter picks
                // the purge side and housing orientation: A to D are horizontal and E to H
                // vertical; A/E are right front, B/F left front, C/G right opposite and D/H left
                // opposite. The final digit picks the drive position: 1 is bottom-left, 2 is
                // top-left. For example, "P2-F2" gives LeftFront, Vertical, TopLeft.
                switch (PurgeTypeStr)
                {
                    case "PN-A1":
                        housingData.PurgeType = PurgeType.NoPurge;
                        housingData.HousingType = HousingType.Horizontal;
                        housingData.DrivePosition = DrivePosition.BottomLeft;
                        break;
                    case "PN-A2":
                        housingData.PurgeType = PurgeType.NoPurge;
                        housingData.HousingType = HousingType.Horizontal;
                        housingData.DrivePosition = DrivePosition.TopLeft;
                        break;
                    case "PN-E1":
                        housingData.PurgeType = PurgeType.NoPurge;
                        housingData.HousingType = HousingType.Vertical;
                        housingData.DrivePosition = DrivePosition.BottomLeft;
                        break;
                    case "PN-E2":
                        housingData.PurgeType = PurgeType.NoPurge;
                        housingData.HousingType = HousingType.Vertical;
                        housingData.DrivePosition = DrivePosition.TopLeft;
                        break;
                    case "P2-A1":
                        housingData.PurgeType = PurgeType.RightFront;
                        housingData.HousingType = HousingType.Horizontal;
                        housingData.DrivePosition = DrivePosition.BottomLeft;
                        break;
                    case "P2-A2":
                        housingData.PurgeType = PurgeType.RightFront;
                        housingData.HousingType = HousingType.Horizontal;
                        housingData.DrivePosition = DrivePosition.TopLeft;
                        break;
                    case "P2-B1":
                        housingData.PurgeType = PurgeType.LeftFront;
                        housingData.HousingType = HousingType.Horizontal;
                        housingData.DrivePosition = DrivePosition.BottomLeft;
                        break;
                    case "P2-B2":
                        housingData.PurgeType = PurgeType.LeftFront;
                        housingData.HousingType = HousingType.Horizontal;
                        housingData.DrivePosition = DrivePosition.TopLeft;
                        break;
                    case "P2-C1":
                        housingData.PurgeType = PurgeType.RightOpposite;
                        housingData.HousingType = HousingType.Horizontal;
                        housingData.DrivePosition = DrivePosition.BottomLeft;
                        break;
                    case "P2-C2":
                        housingData.PurgeType = PurgeType.RightOpposite;
                        housingData.HousingType = HousingType.Horizontal;
                        housingData.DrivePosition = DrivePosition.TopLeft;
                        break;
                    case "P2-D1":
                        housingData.PurgeType = PurgeType.LeftOpposite;
                        housingData.HousingType = HousingType.Horizontal;
                        housingData.DrivePosition = DrivePosition.BottomLeft;
                        break;
                    case "P2-D2":
                        housingData.PurgeType = PurgeType.LeftOpposite;
                        housingData.HousingType = HousingType.Horizontal;
                        housingData.DrivePosition = DrivePosition.TopLeft;
                        break;
                    case "P2-E1":
                        housingData.PurgeType = PurgeType.RightFront;
                        housingData.HousingType = HousingType.Vertical;
                        housingData.DrivePosition = DrivePosition.BottomLeft;
                        break;
                    case "P2-E2":
                        housingData.PurgeType = PurgeType.RightFront;
                        housingData.HousingType = HousingType.Vertical;
                        housingData.DrivePosition = DrivePosition.TopLeft;
                        break;
                    case "P2-F1":
                        housingData.PurgeType = PurgeType.LeftFront;
                        housingData.HousingType = HousingType.Vertical;
                        housingData.DrivePosition = DrivePosition.BottomLeft;
                        break;
                    case "P2-F2":
                        housingData.PurgeType = PurgeType.LeftFront;
                        housingData.HousingType = HousingType.Vertical;
                        housingData.DrivePosition = DrivePosition.TopLeft;
                        break;
                    case "P2-G1":
                        housingData.PurgeType = PurgeType.RightOpposite;
                        housingData.HousingType = HousingType.Vertical;
                        housingData.DrivePosition = DrivePosition.BottomLeft;
                        break;
                    case "P2-G2":
                        housingData.PurgeType = PurgeType.RightOpposite;
                        housingData.HousingType = HousingType.Vertical;
                        housingData.DrivePosition = DrivePosition.TopLeft;
                        break;
                    case "P2-H1":
                        housingData.PurgeType = PurgeType.LeftOpposite;
                        housingData.HousingType = HousingType.Vertical;
                        housingData.DrivePosition = DrivePosition.BottomLeft;
                        break;
                    case "P2-H2":
                        housingData.PurgeType = PurgeType.LeftOpposite;
                        housingData.HousingType = HousingType.Vertical;
                        housingData.DrivePosition = DrivePosition.TopLeft;
                        break;
                    default:
                        ErrorCode = 19;
                        break;
                }
                if (ErrorCode != 0)
                {
                    OutputString = ErrorCode.ToString() + ";" + string.Concat(Enumerable.Repeat("0;", 61));
                    return ErrorCode;
                }

                // If enforced casing width is set, use it; else default to diameter plus clearance
                if (EnforcedCasingWidth == 0)
                    housingData.CasingWidth = Diameter + 100;
                else
                    housingData.CasingWidth = EnforcedCasingWidth;

                // If enforced casing height is set, use it; else default to diameter plus clearance
                if (EnforcedCasingHeight == 0)
                    housingData.CasingHeight = Diameter + 100;
                else
                    housingData.CasingHeight = EnforcedCasingHeight;

                // If enforced CasingDepth is set, use it. Else default depth from diameter
                if (EnforcedCasingDepth == 0)
                {
                    // The default depth steps with diameter: below 1300 it is 290, from 1300 to
                    // 2199 it is 310, and from 2200 up it is 330. For diameter 1200 with no
                    // enforced sizes, the casing is 1300 × 1300 × 290.
                    if (Diameter < 1300)
                        housingData.CasingDepth = 290;
                    else if (Diameter < 2200)
                        housingData.CasingDepth = 310;
                    else
                        housingData.CasingDepth = 330;
                }
                else
                    housingData.CasingDepth = EnforcedCasingDepth;

                // Only exactly 1 marks the rotor as coated; 0, 2 or a missing field all give
                // false.
                housingData.IsCoated = IsCoated == 1;

                // Check whether Diameter comply with Drive type
                switch (housingData.DriveType)
                {
                    // Allowed diameters per drive: ST from 1000, VM 600 to 2599, MM from 2600, SZ
                    // up to 610, SP and SPT 500 to 999. Error 21 is only recorded here, not
                    // returned. The general range checks below run next and can overwrite it, so
                    // an ST rotor of 350 ends with error 2 rather than 21.
                    case DriveType.ST:
                        if (Diameter < 1000)
                            ErrorCode = 21;
                        break;
                    case DriveType.VM:
                        if (Diameter < 600 || Diameter >= 2600)
                            ErrorCode = 21;
                        break;
                    case DriveType.MM:
                        if (Diameter < 2600)
                            ErrorCode = 21;
                        break;
                    case DriveType.SZ:
                        if (Diameter > 610)
                            ErrorCode = 21;
                        break;
                    case DriveType.SP:
                        if (Diameter < 500 || Diameter >= 1000)
                            ErrorCode = 21;
                        break;
                    case DriveType.SPT:
                        if (Diameter < 500 || Diameter >= 1000)
                            ErrorCode = 21;
                        break;
                    default:
                        break;
                }
            }

            // Integer
            if (Diameter < 400)
                ErrorCode = 2;
            // None of these checks returns on its own. Each failing check overwrites ErrorCode, so
            // with several bad inputs the last one in this order wins; for example, diameter 350
            // and pressure 80000 give 17. All bounds are inclusive, so diameters of 400 and 3000
            // both pass.
            if (Diameter > 3000)
                ErrorCode = 3;
            // Integer
            if (SupFlowRate < 400)
                ErrorCode = 5;
            // Supply and exhaust flows share the range 400 to 63000.
            if (SupFlowRate > 63000)
                ErrorCode = 6;
            // Integer
            if (ExhFlowRate < 400)
                ErrorCode = 7;
            if (ExhFlowRate > 63000)
                ErrorCode = 8;
            // Double
            if (SupTemperature < -40.0)
                ErrorCode = 9;
            if (SupTemperature > 50.0)
                ErrorCode = 10;
            if (ExhTemperature < -40.0)
                ErrorCode = 11;
            // Exhaust temperature is capped at 40, while the supply limit is 50; both share the
            // lower bound of -40.
            if (ExhTemperature > 40.0)
                ErrorCode = 12;
            if (SupRelHumidity < 0.0)
                ErrorCode = 13;
            if (SupRelHumidity > 100.0)
                ErrorCode = 14;
            if (ExhRelHumidity < 0.0)
                ErrorCode = 15;
            if (ExhRelHumidity > 100.0)
                ErrorCode = 16;
            // Integer
            if (AtmosphericPressure < 90000)
                ErrorCode = 17;
            // Pressure must lie between 90000 and 102000, in the unit the output labels as Pa.
            if (AtmosphericPressure > 102000)
                ErrorCode = 18;

            // Any error from the drive-diameter or range checks returns here, before the
            // drive-position checks run.
            if (ErrorCode != 0)
            {

                OutputString = ErrorCode.ToString() + ";" + string.Concat(Enumerable.Repeat("0;", 61));
                return ErrorCode;
            }

            // A top-left drive position is rejected for ST rotors above 1700 and for every MM or
            // SZ rotor. These checks also run when there is no housing, against the default
            // DriveType and DrivePosition left by that path.
            if (housingData.DriveType == DriveType.ST && Diameter > 1700 && housingData.DrivePosition == DrivePosition.TopLeft)
                ErrorCode = 22;
            if (housingData.DriveType == DriveType.MM && housingData.DrivePosition == DrivePosition.TopLeft)
                ErrorCode = 22;
            if (housingData.DriveType == DriveType.SZ && housingData.DrivePosition == DrivePosition.TopLeft)
                ErrorCode = 22;

            if (ErrorCode != 0)
            {
                OutputString = ErrorCode.ToString() + ";" + string.Concat(Enumerable.Repeat("0;", 61));
                return ErrorCode;
            }

            // AtmosphericPressure is an int widened to double. Members left unset stay 0, since
            // struct fields default to zero.
            AirStateData freshAirStateData = new AirStateData
            {
                Temperature = SupTemperature,
                RelHumidity = SupRelHumidity,
                AtmPressure = AtmosphericPressure
            };
            // The supply state gets only the supply flow rate; its temperature and humidity are
            // results of the calculation. The measured exhaust temperature, humidity and flow go
            // into extractAirStateData, in the fresh, supply, extract order of Calculation.
            AirStateData supplyAirStateData = new AirStateData
            {
                VolumeFlowrateStandard = SupFlowRate,
                AtmPressure = AtmosphericPressure
            };
            AirStateData extractAirStateData = new AirStateData
            {
                Temperature = ExhTemperature,
                RelHumidity = ExhRelHumidity,
                VolumeFlowrateStandard = ExhFlowRate,
                AtmPressure = AtmosphericPressure
            };

            // The price code and coefficient go into Calculation unchecked; a coefficient that
            // failed to parse is 0.
            PricePassword pricePassword = new PricePassword()
            {
                PriceCode = PriceCode,
                PriceCoefficient = PriceCoefficient
            };

            // The efficiency correction, RHP use and inspection side are always 0, false and 0
            // here.
            var Calc = new Calculation(freshAirStateData, supplyAirStateData, extractAirStateData, Diameter, waveFoil, housingData, Dp2211, pricePassword, 0, false, 0);

            // StringBuilder.Append formats numbers with the current culture, so decimals in the
            // output use the same separator that the input was converted to.
            StringBuilder SB = new StringBuilder();

            // ErrorCode is always 0 on this path, since every nonzero case returned earlier.
            SB.Append(ErrorCode).Append(";");

            // Rotor nomenclature
            SB.Append(Calc.RotorOutputData.Nomenclature).Append(";");

            // Line velocity m/s
            SB.Append(1.2).Append(";");

            // Atmospheric Pressure Pa
            SB.Append(Calc.SupplyIndoorData.AtmPressure).Append(";");

            // Rotating Speed RPM
            SB.Append(Calc.RotorOutputData.RotatingSpeed).Append(";");

            // Enthalpy Efficiency
            SB.Append(Calc.SupplyOutputData.EnthalpyEfficiency).Append(";");

            // Supply Flowrate standard m3/h
            SB.Append(Calc.SupplyIndoorData.VolumeFlowrateStandard).Append(";");

            // Exhaust Flowrate standard m3/h
            SB.Append(Calc.ExhaustIndoorData.VolumeFlowrateStandard).Append(";");

            // Supply pressure drop Pa
            SB.Append(Calc.SupplyOutputData.PressureDrop).Append(";");

            // Exhaust pressure drop Pa
            SB.Append(Calc.ExhaustOutputData.PressureDrop).Append(";");

            // Supply Velocity m/s
            SB.Append(Calc.SupplyOutputData.Velocity).Append(";");

            // Exhaust Velocity m/s
            SB.Append(Calc.ExhaustOutputData.Velocity).Append(";");

            // Wheel WaveHeight mm
            SB.Append(Calc.RotorOutputData.WaveHeight).Append(";");

            // Total Price
            SB.Append(Calc.RotorOutputData.Price).Append(";");

            // Supply SupplyOutdoorData DBT C
            SB.Append(Calc.SupplyOutdoorData.Temperature).Append(";");

            // Exhaust ExhaustIndoorData DBT C
            SB.Append(Calc.ExhaustIndoorData.Temperature).Append(";");

            // Supply SupplyOutdoorData RH
            SB.Append(Calc.SupplyOutdoorData.RelHumidity).Append(";");

            // Exhaust ExhaustIndoorData RH
            SB.Append(Calc.ExhaustIndoorData.RelHumidity).Append(";");

            // Supply SupplyOutdoorData W
            SB.Append(1000 * Calc.SupplyOutdoorData.HumRatio).Append(";");

            // Exhaust ExhaustIndoorData W
            SB.Append(1000 * Calc.ExhaustIndoorData.HumRatio).Append(";");

            // Supply SupplyOutdoorData Enthalpy
            SB.Append(0.001 * Calc.SupplyOutdoorData.Enthalpy).Append(";");

            // Exhaust ExhaustIndoorData Enthalpy
            SB.Append(0.001 * Calc.ExhaustIndoorData.Enthalpy).Append(";");

            // Supply Tout DBT C
            SB.Append(Calc.SupplyIndoorData.Temperature).Append(";");

            // Exhaust Tout DBT C
            SB.Append(Calc.ExhaustOutdoorData.Temperature).Append(";");

            // Exhaust RHout %
            SB.Append(Calc.ExhaustOutdoorData.RelHumidity).Append(";");

            // Supply RHout %
            SB.Append(Calc.SupplyIndoorData.RelHumidity).Append(";");

            // Supply Wout
            SB.Append(1000 * Calc.SupplyIndoorData.HumRatio).Append(";");

            // Exhaust Wout
            SB.Append(1000 * Calc.ExhaustOutdoorData.HumRatio).Append(";");

            // Supply Condensation kg/H
            SB.Append(Calc.SupplyOutputData.Condensation).Append(";");

            // Exhaust Condensation kg/H
            SB.Append(Calc.ExhaustOutputData.Condensation).Append(";");

            // Supply MoistureRecovery g/kgdryair
            SB.Append(1000 * Calc.SupplyOutputData.MoistureRecovery).Append(";");

            // Exhaust MoistureRecovery g/kgdryair
            SB.Append(1000 * Calc.ExhaustOutputData.MoistureRecovery).Append(";");

            // Supply Hout
            SB.Append(0.001 * Calc.SupplyIndoorData.Enthalpy).Append(";");

            // Exhaust Hout
            SB.Append(0.001 * Calc.ExhaustOutdoorData.Enthalpy).Append(";");

            // Housing data
            SB.Append(Calc.HousingData.CasingWidth).Append(";");
            // The casing height and depth are read back from Calc.HousingData rather than from the
            // local housingData.
            SB.Append(Calc.HousingData.CasingHeight).Append(";");
            SB.Append(Calc.HousingData.CasingDepth).Append(";");
            SB.Append(Calc.DriveInfo.DriveType).Append(";");
            // Drive power is scaled by 0.001 on output, so 250 becomes 0.25.
            SB.Append(0.001 * Calc.DriveInfo.Power).Append(";");
            SB.Append(Calc.RotorOutputData.Mass).Append(";");
            // Capacities are scaled by 0.001, like the enthalpies. Only supply capacities are
            // written: total and sensible here, and latent at field 51.
            SB.Append(0.001 * Calc.SupplyOutputData.TotalCapacity).Append(";");
            SB.Append(0.001 * Calc.SupplyOutputData.SensibleCapacity).Append(";");
            // Actual volume flows are written in this stream order: supply outdoor, exhaust
            // indoor, supply indoor, exhaust outdoor.
            SB.Append(Calc.SupplyOutdoorData.VolumeFlowrateActual).Append(";");
            SB.Append(Calc.ExhaustIndoorData.VolumeFlowrateActual).Append(";");
            SB.Append(Calc.SupplyIndoorData.VolumeFlowrateActual).Append(";");
            SB.Append(Calc.ExhaustOutdoorData.VolumeFlowrateActual).Append(";");
            // Temperature efficiency, then humidity efficiency, each as supply then exhaust,
            // written unscaled.
            SB.Append(Calc.SupplyOutputData.TemperatureEfficiency).Append(";");
            SB.Append(Calc.ExhaustOutputData.TemperatureEfficiency).Append(";");
            SB.Append(Calc.SupplyOutputData.HumidityEfficiency).Append(";");
            SB.Append(Calc.ExhaustOutputData.HumidityEfficiency).Append(";");
            SB.Append(0.001 * Calc.SupplyOutputData.LatentCapacity).Append(";");
            // Fields 52 to 58 hold the drive protection class, the EN13053 class and value, and
            // OACF and EATR, each with purge first and then without.
            SB.Append(Calc.DriveInfo.ProtectionClass).Append(";");
            SB.Append(Calc.RotorOutputData.EN13053EfficiencyClass).Append(";");
            SB.Append(Calc.RotorOutputData.EN13053Efficiency).Append(";");
            SB.Append(Calc.RotorOutputData.OACFwithP).Append(";");
            SB.Append(Calc.RotorOutputData.OACFwithoutP).Append(";");
            SB.Append(Calc.RotorOutputData.EATRwithP).Append(";");
            SB.Append(Calc.RotorOutputData.EATRwithoutP).Append(";");
            // Mass flows close the string, in the same stream order as the actual volume flows.
            SB.Append(Calc.SupplyOutdoorData.MassFlowrateKgH).Append(";");
            SB.Append(Calc.ExhaustIndoorData.MassFlowrateKgH).Append(";");
            SB.Append(Calc.SupplyIndoorData.MassFlowrateKgH).Append(";");
            SB.Append(Calc.ExhaustOutdoorData.MassFlowrateKgH).Append(";");

            // The string ends with ';' after field 62, as the error string does.
            OutputString = SB.ToString();
            return ErrorCode;
        }
    }
}
