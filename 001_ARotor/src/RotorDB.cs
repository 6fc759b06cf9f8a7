#region using Directives

using System;
using System.Collections.Generic;

#endregion

namespace ARotor
{
    /// <summary>
    /// The rotor models, drives, mass coefficients and price tables that Calculation reads. The
    /// price tables have one entry per 100 mm from 400 to 3000 mm: index k = (D − 400) / 100.
    /// </summary>
    internal static class RotorDB
    {
        /// <summary>
        /// Density of standard air (20 °C, 101325 Pa), kg/m³
        /// </summary>
        public const double density_standart = 1.2;

        /// <summary>
        /// Casing mass in kg, quadratic in the casing panel area in m², below 3.32 m²
        /// </summary>
        public static readonly double[] korpusoMazoSvoris = { 0.0, 18.0, 5.0 };

        /// <summary>
        /// Casing mass in kg, quadratic in the casing panel area in m², from 3.32 m² up
        /// </summary>
        public static readonly double[] korpusoDidelioSvoris = { 0.0, 22.0, -8.28 };

        /// <summary>
        /// Casing price, cubic in the casing face area W·H in mm²
        /// </summary>
        public static readonly double[] Casing_price = { 0.0, 0.0, 0.00015, 150.0 };

        public static readonly double[] Dirzas_price = { 18, 20, 21, 22, 24, 26, 27, 28, 30, 32, 33, 34, 36, 38, 39, 40, 42, 44, 45, 46, 48, 50, 51, 52, 54, 56, 57 };
        public static readonly double[] ST_price = { 296, 305, 314, 323, 332, 341, 350, 359, 368, 377, 386, 395, 404, 413, 422, 431, 440, 449, 458, 467, 476, 485, 494, 503, 512, 521, 530 };
        public static readonly double[] VM_price = { 370, 380, 390, 400, 410, 420, 430, 440, 450, 460, 470, 480, 490, 500, 510, 520, 530, 540, 550, 560, 570, 580, 590, 600, 610, 620, 630 };
        public static readonly double[] MM_price = { 740, 750, 760, 770, 780, 790, 800, 810, 820, 830, 840, 850, 860, 870, 880, 890, 900, 910, 920, 930, 940, 950, 960, 970, 980, 990, 1000 };
        public static readonly double[] SZ_price = { 170, 175, 180, 185, 190, 195, 200, 205, 210, 215, 220, 225, 230, 235, 240, 245, 250, 255, 260, 265, 270, 275, 280, 285, 290, 295, 300 };
        public static readonly double[] SP_price = { 244, 250, 256, 262, 268, 274, 280, 286, 292, 298, 304, 310, 316, 322, 328, 334, 340, 346, 352, 358, 364, 370, 376, 382, 388, 394, 400 };
        public static readonly double[] SPT_price = { 284, 290, 296, 302, 308, 314, 320, 326, 332, 338, 344, 350, 356, 362, 368, 374, 380, 386, 392, 398, 404, 410, 416, 422, 428, 434, 440 };
        public static readonly double[] Purge_price = { 60, 65, 70, 75, 80, 85, 90, 95, 100, 105, 110, 115, 120, 125, 130, 135, 140, 145, 150, 155, 160, 165, 170, 175, 180, 185, 190 };

        // Drive windows as ExportInterface checks them: ST from 1000, VM 600 to 2599, MM from
        // 2600, SZ up to 610, SP and SPT 500 to 999.
        public static readonly DriveInfo[] ST =
        {
            new DriveInfo { DriveType = DriveType.ST, MinDiameter = 1000, MaxDiameter = 1700, Power = 90, Mass = 8, ProtectionClass = "IP54" },
            new DriveInfo { DriveType = DriveType.ST, MinDiameter = 1701, MaxDiameter = 2400, Power = 180, Mass = 11, ProtectionClass = "IP54" },
            new DriveInfo { DriveType = DriveType.ST, MinDiameter = 2401, MaxDiameter = 3000, Power = 370, Mass = 15, ProtectionClass = "IP54" }
        };
        public static readonly DriveInfo[] VM =
        {
            new DriveInfo { DriveType = DriveType.VM, MinDiameter = 600, MaxDiameter = 1299, Power = 40, Mass = 5, ProtectionClass = "IP54" },
            new DriveInfo { DriveType = DriveType.VM, MinDiameter = 1300, MaxDiameter = 2599, Power = 90, Mass = 7, ProtectionClass = "IP54" }
        };
        public static readonly DriveInfo[] SP =
        {
            new DriveInfo { DriveType = DriveType.SP, MinDiameter = 500, MaxDiameter = 999, Power = 40, Mass = 4, ProtectionClass = "IP54" }
        };
        public static readonly DriveInfo[] SPT =
        {
            new DriveInfo { DriveType = DriveType.SPT, MinDiameter = 500, MaxDiameter = 999, Power = 60, Mass = 5, ProtectionClass = "IP65" }
        };
        public static readonly DriveInfo MM = new DriveInfo { DriveType = DriveType.MM, MinDiameter = 2600, MaxDiameter = 3000, Power = 550, Mass = 25, ProtectionClass = "IP55" };
        public static readonly DriveInfo SZ = new DriveInfo { DriveType = DriveType.SZ, MinDiameter = 0, MaxDiameter = 610, Power = 25, Mass = 3, ProtectionClass = "IP20" };

        /// <summary>
        /// Wheel prices of the standard AL wheel with wave L, by diameter in mm; the keys ascend
        /// and reach 3000.
        /// </summary>
        private static readonly double[,] BaseWheelPrices =
        {
            { 500, 280 }, { 600, 315 }, { 800, 390 }, { 1000, 470 }, { 1200, 560 }, { 1500, 720 },
            { 1800, 900 }, { 2100, 1100 }, { 2400, 1320 }, { 2700, 1570 }, { 3000, 1830 }
        };

        /// <summary>
        /// The rotors on offer: AL and AZ with waves L, ML and SL on the standard wheel, and AL
        /// with L, ML and SL on Wheel120. L and SL on the standard wheel are certified.
        /// </summary>
        public static readonly List<RotorModel> RotorModels = new List<RotorModel>
        {
            Model(FoilType.AL, WaveType.L, WheelDepth.Wheel90, FactoringStatus.Certified),
            Model(FoilType.AL, WaveType.ML, WheelDepth.Wheel90, FactoringStatus.Not),
            Model(FoilType.AL, WaveType.SL, WheelDepth.Wheel90, FactoringStatus.Certified),
            Model(FoilType.AZ, WaveType.L, WheelDepth.Wheel90, FactoringStatus.Certified),
            Model(FoilType.AZ, WaveType.ML, WheelDepth.Wheel90, FactoringStatus.Not),
            Model(FoilType.AZ, WaveType.SL, WheelDepth.Wheel90, FactoringStatus.Certified),
            Model(FoilType.AL, WaveType.L, WheelDepth.Wheel120, FactoringStatus.Not),
            Model(FoilType.AL, WaveType.ML, WheelDepth.Wheel120, FactoringStatus.Not),
            Model(FoilType.AL, WaveType.SL, WheelDepth.Wheel120, FactoringStatus.Not)
        };

        /// <summary>
        /// Builds one model. The wave sets the geometry, a temperature efficiency offset and the
        /// pressure drop scale; the foil sets the moisture transfer; the shallower Wheel120 has
        /// lower efficiency, pressure drop, mass and price.
        /// </summary>
        private static RotorModel Model(FoilType foil, WaveType wave, WheelDepth depth, FactoringStatus status)
        {
            double waveHeight, waveLength, effOffset, pdScale;
            switch (wave)
            {
                case WaveType.ML: waveHeight = 1.7; waveLength = 3.7; effOffset = 1.5; pdScale = 1.12; break;
                case WaveType.SL: waveHeight = 1.5; waveLength = 3.3; effOffset = 3.0; pdScale = 1.25; break;
                default: waveHeight = 2.0; waveLength = 4.2; effOffset = 0.0; pdScale = 1.0; break;
            }
            bool shallow = depth == WheelDepth.Wheel120;
            double priceFactor = (foil == FoilType.AZ ? 1.25 : 1.0) * (shallow ? 0.8 : 1.0) * (1.0 + 0.4 * effOffset / 6.0);
            pdScale *= shallow ? 0.65 : 1.0;

            var wheelPrices = new Dictionary<Double, Double>();
            for (int i = 0; i < BaseWheelPrices.GetLength(0); i++)
                wheelPrices.Add(BaseWheelPrices[i, 0], Math.Round(BaseWheelPrices[i, 1] * priceFactor));

            return new RotorModel
            {
                // efficiency in % from the face velocity in m/s: about 85 at 1 m/s and 72 at 3 m/s
                TEMP_EFF = new[] { 0.0, 0.0, 0.25, -7.5, shallow ? 86.25 : 92.25, effOffset },
                // flow ratio corrections: the smaller stream gains, the larger loses; 0 at ratio 1
                TEMP_EFF_CORRECTION1 = new[] { -5.0, -5.0, 10.0 },
                TEMP_EFF_CORRECTION2 = new[] { 5.0, 10.0, -15.0 },
                // humidity efficiency in % from the moisture difference in g/kg
                HUM_EFF = foil == FoilType.AZ ? new[] { 0.0, 0.0, 1.5, 68.0, 0.0 } : new[] { 0.01, -0.4, 6.0, -5.0, 0.0 },
                HUM_EFF_CORRECTION_SPEED = new[] { 0.0, -3.0, 3.0 },
                // pressure drop in Pa from the face velocity: about 40 at 1 m/s and 150 at 3 m/s
                PD = new[] { 4.0 * pdScale, 37.0 * pdScale, 0.0 },
                OACF_a = new[] { 0.0, 0.0001, 1.0 },
                OACF_b = new[] { 0.0, 0.0, -0.00001, 1.04 },
                OACF_c = 1.0,
                EATR_PURGE = new[] { 0.0, 0.000002, -0.002, 1.0 },
                EATR_NOPURGE = new[] { 0.0, 0.0, 0.002, 2.0 },
                RotatingSpeed = foil == FoilType.AZ ? 12 : 10,
                WaveHeight = waveHeight,
                WaveLength = waveLength,
                Thickness = foil == FoilType.AZ ? 0.07 : 0.06,
                FoilAreaDensity = (42.0 + 3.3 * effOffset) * (shallow ? 0.6 : 1.0),
                WheelElementsWeightPolynom = new[] { 0.000004, 0.002, 3.0 },
                WheelPricePolynom = new[] { 0.00012 * priceFactor, 0.2 * priceFactor, 150.0 * priceFactor },
                WheelPrices = wheelPrices,
                BasicMaterial = foil == FoilType.AZ ? "Aluminium, hygroscopic coating" : "Aluminium",
                FactoringStatus = status,
                RotorWheel = new WaveFoil { FoilType = foil, WaveType = wave, WheelDepth = depth }
            };
        }
    }
}
