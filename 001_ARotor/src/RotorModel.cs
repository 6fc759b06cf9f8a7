/*
 * Holds the coefficient arrays and fixed attributes of one rotor model: efficiency, correction,
 * pressure-drop, OACF and EATR coefficients, speed, wave geometry, weight and price polynomials,
 * and a price table. All members are auto-properties with no logic, and the arrays and dictionary
 * stay null until assigned.
 */
#region using Directives

using System;
using System.Collections.Generic;

#endregion

namespace ARotor
{
    internal class RotorModel
    {
        public Double[] TEMP_EFF { get; set; }
        public Double[] TEMP_EFF_CORRECTION1 { get; set; }
        public Double[] TEMP_EFF_CORRECTION2 { get; set; }
        public Double[] HUM_EFF { get; set; }
        public Double[] HUM_EFF_CORRECTION_SPEED { get; set; }
        public Double[] PD { get; set; }

        public Double[] OACF_a { get; set; }
        public Double[] OACF_b { get; set; }
        public Double OACF_c { get; set; }
        public Double[] EATR_PURGE { get; set; }
        public Double[] EATR_NOPURGE { get; set; }

        public int RotatingSpeed { get; set; }
        public Double WaveHeight { get; set; }
        public Double FoilAreaDensity { get; set; }

        public Double[] WheelElementsWeightPolynom { get; set; }

        public Double[] WheelPricePolynom { get; set; }

        /// <summary>
        /// Both keys and values of WheelPrices are doubles, so a lookup needs an exactly equal key.
        /// </summary>
        public Dictionary<Double, Double> WheelPrices { get; set; }
        public Double WaveLength { get; set; }
        public Double Thickness { get; set; }
        public String BasicMaterial { get; set; }
        public FactoringStatus FactoringStatus { get; set; }
        public WaveFoil RotorWheel { get; set; }
    }
}
