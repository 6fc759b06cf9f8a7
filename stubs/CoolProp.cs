// Stand-in for the CoolProp humid-air library (HAPropsSI), which is not served here. It is a
// small replacement written from Calculation's calls, not CoolProp's code: ASHRAE (Hyland-Wexler)
// saturation pressure over water and over ice, ideal-gas humid air.
using System;
using System.Collections.Generic;

/// <summary>
/// Humid-air properties. Inputs: T (K) with R (fraction) or W (kg/kg dry air), and P (Pa).
/// Outputs: W, H and Hda (J per kg dry air), R, Vha (m³ per kg dry air) and cp (J per kg dry air
/// and K).
/// </summary>
public static class CoolProp
{
    private const double Epsilon = 0.621945;        // molar mass ratio water / dry air
    private const double RDryAir = 287.042;         // J/(kg K)
    private const double CpDryAir = 1006.0;         // J/(kg K)
    private const double CpVapour = 1860.0;         // J/(kg K)
    private const double HeatOfVaporization = 2501000.0; // J/kg at 0 °C

    public static double HAPropsSI(string output, string name1, double value1, string name2, double value2, string name3, double value3)
    {
        var inputs = new Dictionary<string, double> { [name1] = value1, [name2] = value2, [name3] = value3 };
        if (!inputs.TryGetValue("T", out double t) || !inputs.TryGetValue("P", out double p))
            throw new ArgumentException("HAPropsSI needs T and P");

        double w;
        if (inputs.TryGetValue("W", out double givenW))
            w = givenW;
        else if (inputs.TryGetValue("R", out double r))
            w = HumRatio(r * SaturationPressure(t), p);
        else
            throw new ArgumentException("HAPropsSI needs R or W");

        double celsius = t - 273.15;
        switch (output)
        {
            case "W":
                return w;
            case "H":
            case "Hda":
                return CpDryAir * celsius + w * (HeatOfVaporization + CpVapour * celsius);
            case "R":
                return w * p / (Epsilon + w) / SaturationPressure(t);
            case "Vha":
                return RDryAir * t * (1.0 + w / Epsilon) / p;
            case "cp":
                return CpDryAir + w * CpVapour;
            default:
                throw new ArgumentException("HAPropsSI: unknown output " + output);
        }
    }

    private static double HumRatio(double vapourPressure, double p)
    {
        return Epsilon * vapourPressure / (p - vapourPressure);
    }

    /// <summary>
    /// Saturation pressure in Pa over ice below 0 °C and over liquid water from 0 °C up.
    /// </summary>
    private static double SaturationPressure(double t)
    {
        if (t < 273.15)
            return Math.Exp(-5.6745359e3 / t + 6.3925247 - 9.677843e-3 * t + 6.2215701e-7 * t * t
                            + 2.0747825e-9 * t * t * t - 9.484024e-13 * t * t * t * t + 4.1635019 * Math.Log(t));
        return Math.Exp(-5.8002206e3 / t + 1.3914993 - 4.8640239e-2 * t + 4.1764768e-5 * t * t
                        - 1.4452093e-8 * t * t * t + 6.5459673 * Math.Log(t));
    }
}
