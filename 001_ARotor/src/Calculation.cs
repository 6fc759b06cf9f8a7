/*
 * Sizes a rotary air-to-air heat exchanger for given fresh and extract air states and reports its
 * performance, order code, mass and price. The constructor fills in missing casing sizes and looks
 * up the rotor model and a drive in RotorDB. If either lookup fails, it sets an error code and
 * returns without computing anything. Otherwise it calls Calculate. Calculate fills the four
 * AirStateData objects and the two per-side outputs, then calls GetNomenclature, GetMass and
 * GetPrice, which read the fields the constructor prepared. The static helpers wrap CoolProp
 * humid-air calls, so temperatures go in as Celsius and are shifted to kelvin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ARotor
{
	/// <summary>
	/// Results are read from the public fields after construction, because the constructor runs the
	/// whole calculation.
	/// </summary>
	public class Calculation
	{
		/// <summary>
		/// Added to every Celsius temperature before it is passed to CoolProp.HAPropsSI, which
		/// works in kelvin.
		/// </summary>
		private const double KelvinStart = 273.15;
		private const string NOMENCLATURE_SEPARATOR = "-";

		/// <summary>
		/// In millimetres; the 0.001 factors in the area formulas turn it into metres.
		/// </summary>
		private readonly double RotorDiameter;
		/// <summary>
		/// Matched model that supplies every polynomial coefficient array used below. When no model
		/// matches, it is a placeholder with status NoSuchWave.
		/// </summary>
		private readonly RotorModel RD;
		/// <summary>
		/// Not readonly because GetPrice multiplies its PriceCoefficient in place, so a repeated
		/// call with a multiplying code compounds the factor.
		/// </summary>
		private PricePassword PricePassword;
		/// <summary>
		/// Percentage points added to both temperature efficiencies.
		/// </summary>
		private readonly double TempEffCorrection;
		private readonly bool UseInRhp;
		private readonly int InspectionSide;
		private readonly Season Season;
		/// <summary>
		/// Starts as the model's FoilAreaDensity and may be overridden in the constructor; GetMass
		/// multiplies it by the wheel face area.
		/// </summary>
		private readonly double FoilDensity;
		/// <summary>
		/// First drive whose diameter range contains the rotor diameter. It is looked up only when
		/// there is a housing.
		/// </summary>
		public DriveInfo DriveInfo;
		/// <summary>
		/// Input fields read here are the outdoor temperature, relative humidity in percent and
		/// pressure. Calculate adds mass and volume flows, humidity ratio, enthalpy and density.
		/// </summary>
		public AirStateData SupplyOutdoorData;
		/// <summary>
		/// Supplies the standard volume flow and pressure as input. Its temperature, humidity and
		/// derived values are overwritten by Calculate.
		/// </summary>
		public AirStateData SupplyIndoorData;
		/// <summary>
		/// Extract air input: temperature, relative humidity in percent, standard volume flow and
		/// pressure.
		/// </summary>
		public AirStateData ExhaustIndoorData;
		/// <summary>
		/// Built entirely by the constructor and Calculate. Only its pressure comes from the supply
		/// indoor state.
		/// </summary>
		public AirStateData ExhaustOutdoorData;
		public RotorFlowRelatedOutData SupplyOutputData;
		public RotorFlowRelatedOutData ExhaustOutputData;
		/// <summary>
		/// Also carries ErrorCode 20 or 21 when the constructor stops before calculating.
		/// </summary>
		public RotorGenericOutData RotorOutputData;
		public HousingData HousingData;
		public WaveFoil RotorWheel;



		/// <summary>
		/// Order matters: casing defaults must be set before GetNomenclature, GetMass and GetPrice
		/// read them. The model and drive must be found before Calculate, which is the last step.
		/// </summary>
		public Calculation(AirStateData freshData, AirStateData supplyData, AirStateData extractData, double rotorDiameter,
           WaveFoil rotorWheel, HousingData housingData, int deltaP, PricePassword pricePassword, double effCorrection = 0, bool useInRhp = false, int inspectionSide = 0)
		{
			// remember input data
			this.SupplyIndoorData = supplyData;
			this.ExhaustIndoorData = extractData;

			this.SupplyOutdoorData = freshData;
			// Pressure is copied here because every CoolProp call for this state in Calculate
			// needs it.
			this.ExhaustOutdoorData = new AirStateData { AtmPressure = this.SupplyIndoorData.AtmPressure };

			this.RotorDiameter = rotorDiameter;
			this.RotorWheel = rotorWheel;

            this.HousingData = housingData;
			// A zero casing dimension means "use the default". For D = 1000 the defaults are 1100
			// × 1100 with depth 290.
			if(this.HousingData.HasHousing)
			{
                if (this.HousingData.CasingHeight == 0)
					this.HousingData.CasingHeight = (int)RotorDiameter + 100;
                if (this.HousingData.CasingWidth == 0)
					this.HousingData.CasingWidth = (int)RotorDiameter + 100;
                if (this.HousingData.CasingDepth == 0)
				{
					// Depth bands: below 1300 mm gives 290, 1300 to just under 2200 gives 310, and
					// 2200 or more gives 330.
					if (RotorDiameter < 1300)
                        this.HousingData.CasingDepth = 290;
					else if (RotorDiameter < 2200)
                        this.HousingData.CasingDepth = 310;
					else
                        this.HousingData.CasingDepth = 330;
				}
			}

			// Created before the lookups so the error codes below have an object to land in.
			this.RotorOutputData = new RotorGenericOutData { Dp2211 = deltaP, Diameter = this.RotorDiameter };

			// fetch Rotor
            this.RD = RotorDB.RotorModels.Where(m => m.RotorWheel.FoilType == RotorWheel.FoilType &&
													 m.RotorWheel.WaveType == RotorWheel.WaveType &&
													 m.RotorWheel.WheelDepth == RotorWheel.WheelDepth).FirstOrDefault();
			// No model with this foil, wave and depth: the placeholder keeps RD non-null, and
			// Calculate is never run.
			if (RD == null)
			{
				this.RD = new RotorModel { FactoringStatus = FactoringStatus.NoSuchWave };
				this.RotorOutputData.ErrorCode = 21;
				return;
			}

			this.RotorOutputData.Status = RD.FactoringStatus;

			// remember additional parameters
			this.TempEffCorrection = effCorrection;
			this.UseInRhp = useInRhp;
			this.InspectionSide = inspectionSide;

			// Without a housing no drive is searched for, and DriveInfo keeps its default.
			if (this.HousingData.HasHousing)
			{
				// fetch Drive
				switch (HousingData.DriveType)
				{
					case DriveType.ST:
						// Ranges are inclusive at both ends, and the break leaves the foreach
						// only, so the first matching entry wins.
						foreach (var d in RotorDB.ST)
						{
							if (d.MinDiameter <= this.RotorDiameter && d.MaxDiameter >= this.RotorDiameter)
							{
								this.DriveInfo = d;
								break;
							}
						}
						break;
					case DriveType.VM:
						foreach (var d in RotorDB.VM)
						{
							if (d.MinDiameter <= this.RotorDiameter && d.MaxDiameter >= this.RotorDiameter)
							{
								this.DriveInfo = d;
								break;
							}
						}
						break;
					case DriveType.MM:
						// MM and SZ have a single entry each rather than a list, so only one range
						// is checked.
						if (RotorDB.MM.MinDiameter <= this.RotorDiameter && RotorDB.MM.MaxDiameter >= this.RotorDiameter)
							this.DriveInfo = RotorDB.MM;
						break;
					case DriveType.SZ:
						if (RotorDB.SZ.MinDiameter <= this.RotorDiameter && RotorDB.SZ.MaxDiameter >= this.RotorDiameter)
							this.DriveInfo = RotorDB.SZ;
						break;
					case DriveType.SP:
						foreach (var d in RotorDB.SP)
						{
							if (d.MinDiameter <= this.RotorDiameter && d.MaxDiameter >= this.RotorDiameter)
							{
								this.DriveInfo = d;
								break;
							}
						}
						break;
					case DriveType.SPT:
						foreach (var d in RotorDB.SPT)
						{
							if (d.MinDiameter <= this.RotorDiameter && d.MaxDiameter >= this.RotorDiameter)
							{
								this.DriveInfo = d;
								break;
							}
						}
						break;
				}

				// Still equal to its default means no drive type matched or no range contains the
				// diameter. Error 20 is set and the output fields stay unset.
				if (EqualityComparer<DriveInfo>.Default.Equals(DriveInfo, default(DriveInfo)))
				{
					RotorOutputData.ErrorCode = 20;
					return;
				}
			}

			this.FoilDensity = RD.FoilAreaDensity;
			this.RotorOutputData.RotatingSpeed = RD.RotatingSpeed;
			this.RotorOutputData.WaveHeight = RD.WaveHeight;
			this.RotorOutputData.WaveLength = RD.WaveLength;
			this.RotorOutputData.InternalLength = RD.RotorWheel.InternalLength;
			this.RotorOutputData.Thickness = RD.Thickness;
			// For foil AL with wave ML above 1500 mm, thickness and foil density are fixed. The
			// density feeds GetMass.
			if (RD.RotorWheel.FoilType == FoilType.AL &&
				RD.RotorWheel.WaveType == WaveType.ML &&
				this.RotorDiameter > 1500)
			{
				this.RotorOutputData.Thickness = 0.065;
				this.FoilDensity = 54.0;
			}
			this.RotorOutputData.BasicMaterial = RD.BasicMaterial;

			this.PricePassword = pricePassword;
			// Summer when the outdoor air is warmer than the extract air, winter otherwise,
			// including when they are equal.
			this.Season = this.SupplyOutdoorData.Temperature > this.ExhaustIndoorData.Temperature ? Season.Summer : Season.Winter;
			Calculate();
		}

		private void Calculate()
		{

			#region Fresh/Supply parameters

			double diameterReductionV, surfaceAreaV, diameterAdjustmentV;
			// Reduction bands: below 800 mm gives 4, below 2200 mm gives 6, otherwise 10. GetMass
			// repeats these bands for its wheel diameter.
			diameterAdjustmentV = RotorDiameter < 800 ? 4 :
								 (RotorDiameter < 2200 ? 6 :
								 10);	// 10 for 2200+

			// For example, D = 1000 gives a reduced diameter of 994 mm.
			diameterReductionV = RotorDiameter - diameterAdjustmentV;

			double hubDiameter;
			// Hub diameter in mm by rotor size. GetMass uses the same bands for its hub diameter,
			// so change both together.
			switch (RotorDiameter)
			{
				case var d when d < 600: hubDiameter = 50; break;
				case var d when d < 1200: hubDiameter = 90; break;
				case var d when d < 1700: hubDiameter = 170; break;
				default: hubDiameter = 230; break;
			}

			// Passage area is 0.125·π·(D² − hub²), half of the annulus between the reduced outer
			// diameter and the hub, with mm turned into m. For D = 1000: 994 mm and 90 mm give
			// 0.125·π·(0.98804 − 0.0081) ≈ 0.385 m², so 5000 m³/h gives about 3.6 m/s.
			surfaceAreaV = 0.125 * Math.PI * (Math.Pow(0.001 * diameterReductionV, 2.0) - Math.Pow(0.001 * hubDiameter, 2.0));

			// Suslėgti iš m^3/h į m/s
			// from m^3/h to m/s
			SupplyOutputData.Velocity = SupplyIndoorData.VolumeFlowrateStandard / (3600.0 * surfaceAreaV);
			ExhaustOutputData.Velocity = ExhaustIndoorData.VolumeFlowrateStandard / (3600.0 * surfaceAreaV);

			// Suslėgti m/c į Pa
			// from m/s to Pa
			SupplyOutputData.PressureDrop = RD.PD[0] * SupplyOutputData.Velocity * SupplyOutputData.Velocity + RD.PD[1] * SupplyOutputData.Velocity + RD.PD[2];
			ExhaustOutputData.PressureDrop = RD.PD[0] * ExhaustOutputData.Velocity * ExhaustOutputData.Velocity + RD.PD[1] * ExhaustOutputData.Velocity + RD.PD[2];

			// Override for 1100 mm, foil AL, wave L, normal depth: a linear fit replaces the
			// polynomial. Below about 0.17 m/s it gives a negative drop.
			if (RotorDiameter == 1100 && RD.RotorWheel.FoilType == FoilType.AL && RD.RotorWheel.WaveType == WaveType.L)
			{
				if (RD.RotorWheel.WheelDepth == WheelDepth.Wheel90)
				{
					SupplyOutputData.PressureDrop = 68.16710 * SupplyOutputData.Velocity - 11.81882;
					ExhaustOutputData.PressureDrop = 68.16710 * ExhaustOutputData.Velocity - 11.81882;
				}
			}

			double tempEfficiencyFresh, tempEfficiencyExtract;
			// Temperature efficiency in percent, since it is later scaled by 0.01. It is a quartic
			// in face velocity plus two constant terms and TempEffCorrection; the two sides differ
			// only in velocity.
			tempEfficiencyFresh = RD.TEMP_EFF[0] * Math.Pow(SupplyOutputData.Velocity, 4) +
								  RD.TEMP_EFF[1] * Math.Pow(SupplyOutputData.Velocity, 3) +
								  RD.TEMP_EFF[2] * Math.Pow(SupplyOutputData.Velocity, 2) +
								  RD.TEMP_EFF[3] * SupplyOutputData.Velocity +
								  RD.TEMP_EFF[4] +
								  RD.TEMP_EFF[5] +
								  TempEffCorrection;
			tempEfficiencyExtract = RD.TEMP_EFF[0] * Math.Pow(ExhaustOutputData.Velocity, 4) +
									RD.TEMP_EFF[1] * Math.Pow(ExhaustOutputData.Velocity, 3) +
									RD.TEMP_EFF[2] * Math.Pow(ExhaustOutputData.Velocity, 2) +
									RD.TEMP_EFF[3] * ExhaustOutputData.Velocity +
									RD.TEMP_EFF[4] +
									RD.TEMP_EFF[5] +
									TempEffCorrection;


			double flowRatio = 0;
			double tempCorrectionFresh, tempCorrectionExtract;

			// Smaller flow over larger, so the ratio is at most 1. For 4000 and 5000 m³/h it is
			// 0.8.
			flowRatio = Math.Min(SupplyIndoorData.VolumeFlowrateStandard,
								 ExhaustIndoorData.VolumeFlowrateStandard) /
								 Math.Max(SupplyIndoorData.VolumeFlowrateStandard,
								 ExhaustIndoorData.VolumeFlowrateStandard);

			// Balanced flows get no correction. The side with the smaller flow takes the
			// TEMP_EFF_CORRECTION1 quadratic and the larger side takes CORRECTION2. With 4000
			// supply and 5000 extract, fresh uses CORRECTION1 and extract uses CORRECTION2 at 0.8.
			if (flowRatio == 1)
				tempCorrectionFresh = 0;
			else if (SupplyIndoorData.VolumeFlowrateStandard < ExhaustIndoorData.VolumeFlowrateStandard)
				tempCorrectionFresh = RD.TEMP_EFF_CORRECTION1[0] * flowRatio * flowRatio +
									  RD.TEMP_EFF_CORRECTION1[1] * flowRatio +
									  RD.TEMP_EFF_CORRECTION1[2];
			else
				tempCorrectionFresh = RD.TEMP_EFF_CORRECTION2[0] * flowRatio * flowRatio +
									  RD.TEMP_EFF_CORRECTION2[1] * flowRatio +
									  RD.TEMP_EFF_CORRECTION2[2];

			if (flowRatio == 1)
				tempCorrectionExtract = 0;
			else if (ExhaustIndoorData.VolumeFlowrateStandard < SupplyIndoorData.VolumeFlowrateStandard)
				tempCorrectionExtract = RD.TEMP_EFF_CORRECTION1[0] * flowRatio * flowRatio +
										RD.TEMP_EFF_CORRECTION1[1] * flowRatio +
										RD.TEMP_EFF_CORRECTION1[2];
			else
				tempCorrectionExtract = RD.TEMP_EFF_CORRECTION2[0] * flowRatio * flowRatio +
										RD.TEMP_EFF_CORRECTION2[1] * flowRatio +
										RD.TEMP_EFF_CORRECTION2[2];

			SupplyOutputData.TemperatureEfficiency = tempEfficiencyFresh + tempCorrectionFresh;
			ExhaustOutputData.TemperatureEfficiency = tempEfficiencyExtract + tempCorrectionExtract;

			// With no temperature difference both efficiencies become zero, so the supply indoor
			// temperature below equals the outdoor temperature.
			if (this.SupplyOutdoorData.Temperature == this.ExhaustIndoorData.Temperature)
			{
				SupplyOutputData.TemperatureEfficiency = 0;
				ExhaustOutputData.TemperatureEfficiency = 0;
			}

			double oacfBP, oacfWithP;
			// A negative Dp2211 mirrors the curve around zero: 2·f(0) − f(|dp|). For dp = −50 this
			// is 2·f(0) − f(50).
			if (RotorOutputData.Dp2211 >= 0)
			{
				oacfBP = Oacf(RotorOutputData.Dp2211, RotorDiameter, RD.OACF_a, RD.OACF_b, RD.OACF_c);
			}
			else
			{
				oacfBP = 2 * Oacf(0, RotorDiameter, RD.OACF_a, RD.OACF_b, RD.OACF_c) - Oacf(Math.Abs(RotorOutputData.Dp2211), RotorDiameter, RD.OACF_a, RD.OACF_b, RD.OACF_c);
			}
			// The purge variant is the no-purge value plus a fixed 0.07.
			oacfWithP = oacfBP + 0.07;

			double eatrNoPurge, eatrPurge;
			// EATR is a cubic in Dp2211 evaluated directly, with no mirroring for negative values.
			eatrNoPurge = RD.EATR_NOPURGE[0] * Math.Pow(RotorOutputData.Dp2211, 3) +
						  RD.EATR_NOPURGE[1] * Math.Pow(RotorOutputData.Dp2211, 2) +
						  RD.EATR_NOPURGE[2] * RotorOutputData.Dp2211 +
						  RD.EATR_NOPURGE[3];
			eatrPurge = RD.EATR_PURGE[0] * Math.Pow(RotorOutputData.Dp2211, 3) +
						RD.EATR_PURGE[1] * Math.Pow(RotorOutputData.Dp2211, 2) +
						RD.EATR_PURGE[2] * RotorOutputData.Dp2211 +
						RD.EATR_PURGE[3];

			double oacf, eatr;
			oacf = 1;
			eatr = 0;

            // Without a housing oacf stays 1 and eatr stays 0. With a housing the purge type
            // selects the with-purge or without-purge pair.
            if (this.HousingData.HasHousing && this.HousingData.PurgeType == PurgeType.NoPurge)
			{
				oacf = oacfBP;
				eatr = eatrNoPurge;
			}
            else if (this.HousingData.HasHousing && this.HousingData.PurgeType != PurgeType.NoPurge)
			{
				oacf = oacfWithP;
				eatr = eatrPurge;
			}

			RotorOutputData.OACF = oacf;
			RotorOutputData.EATR = eatr;

			// All four variants are stored whatever the housing and purge choice.
			RotorOutputData.OACFwithP = oacfWithP;
			RotorOutputData.EATRwithP = eatrPurge;
			RotorOutputData.OACFwithoutP = oacfBP;
			RotorOutputData.EATRwithoutP = eatrNoPurge;

			// supply air
			SupplyOutdoorData.MassFlowrateKgH = SupplyIndoorData.VolumeFlowrateStandard * RotorDB.density_standart * oacf;
			SupplyOutdoorData.VolumeFlowrateStandard = SupplyOutdoorData.MassFlowrateKgH / RotorDB.density_standart;
			// CoolProp takes relative humidity as a 0–1 fraction, so the percent input is scaled
			// by 0.01. Pressure is in pascals.
			SupplyOutdoorData.HumRatio = CoolProp.HAPropsSI("W", "T", KelvinStart + SupplyOutdoorData.Temperature, "R", 0.01 * this.SupplyOutdoorData.RelHumidity, "P", SupplyOutdoorData.AtmPressure);
			SupplyOutdoorData.Enthalpy = CoolProp.HAPropsSI("H", "T", KelvinStart + SupplyOutdoorData.Temperature, "R", 0.01 * this.SupplyOutdoorData.RelHumidity, "P", SupplyOutdoorData.AtmPressure);

			// extract air
			ExhaustIndoorData.HumRatio = CoolProp.HAPropsSI("W", "T", KelvinStart + ExhaustIndoorData.Temperature, "R", 0.01 * ExhaustIndoorData.RelHumidity, "P", ExhaustIndoorData.AtmPressure);
			ExhaustIndoorData.Enthalpy = CoolProp.HAPropsSI("H", "T", KelvinStart + ExhaustIndoorData.Temperature, "R", 0.01 * ExhaustIndoorData.RelHumidity, "P", ExhaustIndoorData.AtmPressure);
			ExhaustIndoorData.MassFlowrateKgH = ExhaustIndoorData.VolumeFlowrateStandard * RotorDB.density_standart;

			// supply indoor
			SupplyIndoorData.MassFlowrateKgH = SupplyIndoorData.VolumeFlowrateStandard * RotorDB.density_standart;

			// extract outdoor
			ExhaustOutdoorData.MassFlowrateKgH = ExhaustIndoorData.MassFlowrateKgH + (oacf - 1) * SupplyIndoorData.MassFlowrateKgH;
			ExhaustOutdoorData.VolumeFlowrateStandard = ExhaustOutdoorData.MassFlowrateKgH / RotorDB.density_standart;

			// temperatures
			SupplyIndoorData.Temperature = SupplyOutdoorData.Temperature + (ExhaustIndoorData.Temperature - SupplyOutdoorData.Temperature) * SupplyOutputData.TemperatureEfficiency * 0.01;
			ExhaustOutdoorData.Temperature = ExhaustIndoorData.Temperature + (SupplyOutdoorData.Temperature - ExhaustIndoorData.Temperature) * ExhaustOutputData.TemperatureEfficiency * 0.01;


			double humEffPartBase;
			// Cubic in the humidity ratio difference in g/kg (×1000), so 0.008 and 0.002 kg/kg
			// give 6. A negative result is clipped to zero.
			humEffPartBase = RD.HUM_EFF[0] * Math.Pow(1000 * (ExhaustIndoorData.HumRatio - SupplyOutdoorData.HumRatio), 3) +
							 RD.HUM_EFF[1] * Math.Pow(1000 * (ExhaustIndoorData.HumRatio - SupplyOutdoorData.HumRatio), 2) +
							 RD.HUM_EFF[2] * 1000 * (ExhaustIndoorData.HumRatio - SupplyOutdoorData.HumRatio) +
							 RD.HUM_EFF[3] +
							 RD.HUM_EFF[4];
			humEffPartBase = Math.Max(humEffPartBase, 0);

			double humEffPartBaseForExtract;
			humEffPartBaseForExtract = RD.HUM_EFF[0] * Math.Pow(1000 * (ExhaustIndoorData.HumRatio - SupplyOutdoorData.HumRatio), 3) +
									   RD.HUM_EFF[1] * Math.Pow(1000 * (ExhaustIndoorData.HumRatio - SupplyOutdoorData.HumRatio), 2) +
									   RD.HUM_EFF[2] * 1000 * (ExhaustIndoorData.HumRatio - SupplyOutdoorData.HumRatio) +
									   RD.HUM_EFF[3] +
									   RD.HUM_EFF[4];
			humEffPartBaseForExtract = Math.Max(humEffPartBaseForExtract, 0.0);

			double humidityEfficiencyFresh, humidityEfficiencyExtract;
			humidityEfficiencyFresh = humEffPartBase + tempCorrectionExtract;
			humidityEfficiencyExtract = humEffPartBaseForExtract + tempCorrectionFresh;

			double humEffCorrectionSpeedFresh, humEffCorrectionSpeedExtract;
			// Speed correction is a quadratic in each side's face velocity and is added after the
			// flow-ratio term.
			humEffCorrectionSpeedFresh = RD.HUM_EFF_CORRECTION_SPEED[0] * Math.Pow(SupplyOutputData.Velocity, 2) +
										 RD.HUM_EFF_CORRECTION_SPEED[1] * SupplyOutputData.Velocity +
										 RD.HUM_EFF_CORRECTION_SPEED[2];
			humEffCorrectionSpeedExtract = RD.HUM_EFF_CORRECTION_SPEED[0] * Math.Pow(ExhaustOutputData.Velocity, 2) +
										   RD.HUM_EFF_CORRECTION_SPEED[1] * ExhaustOutputData.Velocity +
										   RD.HUM_EFF_CORRECTION_SPEED[2];
			// Clipped at zero again because the corrections can push the sum negative.
			SupplyOutputData.HumidityEfficiency = Math.Max(humidityEfficiencyFresh + humEffCorrectionSpeedFresh, 0);
			ExhaustOutputData.HumidityEfficiency = Math.Max(humidityEfficiencyExtract + humEffCorrectionSpeedExtract, 0);

			// Upper cap of 95 %, or 92.5 % for foil AZ, applied to both sides.
			double efficiency = 95;
			if (this.RotorWheel.FoilType == FoilType.AZ)
				efficiency = 92.5;
			SupplyOutputData.HumidityEfficiency = Math.Min(SupplyOutputData.HumidityEfficiency, efficiency);
			ExhaustOutputData.HumidityEfficiency = Math.Min(ExhaustOutputData.HumidityEfficiency, efficiency);
			
			

            // In summer mode foil AL transfers no moisture, so both humidity efficiencies are
            // forced to zero. This runs after the caps.
            if (SupplyOutdoorData.Temperature > ExhaustIndoorData.Temperature && RotorWheel.FoilType == FoilType.AL)
			{
				SupplyOutputData.HumidityEfficiency = 0;
				ExhaustOutputData.HumidityEfficiency = 0;
			}

			// supply indoor
			SupplyIndoorData.HumRatio = Math.Min(SupplyOutdoorData.HumRatio + (ExhaustIndoorData.HumRatio - SupplyOutdoorData.HumRatio) * Math.Abs(SupplyOutputData.HumidityEfficiency) * 0.01,
												 CoolProp.HAPropsSI("W", "T", KelvinStart + SupplyIndoorData.Temperature, "R", 0.95, "P", SupplyIndoorData.AtmPressure));

			// extract outdoor
			ExhaustOutdoorData.HumRatio = Math.Min(ExhaustIndoorData.HumRatio - (ExhaustIndoorData.HumRatio - SupplyOutdoorData.HumRatio) * Math.Abs(ExhaustOutputData.HumidityEfficiency) * 0.01,
												   CoolProp.HAPropsSI("W", "T", KelvinStart + ExhaustOutdoorData.Temperature, "R", 0.95, "P", ExhaustOutdoorData.AtmPressure));

			// calculated relative humidities for supply indoor & extract outdoor
			SupplyIndoorData.RelHumidity = CoolProp.HAPropsSI("R", "T", KelvinStart + SupplyIndoorData.Temperature, "W", SupplyIndoorData.HumRatio, "P", SupplyIndoorData.AtmPressure) * 100.0;
			ExhaustOutdoorData.RelHumidity = CoolProp.HAPropsSI("R", "T", KelvinStart + ExhaustOutdoorData.Temperature, "W", ExhaustOutdoorData.HumRatio, "P", ExhaustOutdoorData.AtmPressure) * 100.0;



			// Mass flow in kg/s times enthalpy differences in J/kg gives watts.
			SupplyOutputData.TotalCapacity = TotalAirCapacity(SupplyIndoorData.MassFlowrateKgH / 3600.0, SupplyOutdoorData.HumRatio, SupplyIndoorData.HumRatio, SupplyOutdoorData.Temperature, SupplyIndoorData.Temperature, SupplyIndoorData.AtmPressure);
			SupplyOutputData.SensibleCapacity = SensibleAirCapacity(SupplyIndoorData.MassFlowrateKgH / 3600.0, SupplyOutdoorData.Temperature, SupplyIndoorData.Temperature, SupplyOutdoorData.HumRatio, SupplyIndoorData.HumRatio, SupplyIndoorData.AtmPressure);
			// Latent part is whatever of the total the sensible part does not explain.
			SupplyOutputData.LatentCapacity = SupplyOutputData.TotalCapacity - SupplyOutputData.SensibleCapacity;
			// Positive on supply when the fresh air is moistened; on exhaust it is negative when
			// the extract air is dried.
			SupplyOutputData.MoistureRecovery = SupplyIndoorData.HumRatio - SupplyOutdoorData.HumRatio;
			ExhaustOutputData.MoistureRecovery = ExhaustOutdoorData.HumRatio - ExhaustIndoorData.HumRatio;
			// kg/kg times kg/h gives water in kg/h.
			SupplyOutputData.Condensation = SupplyOutputData.MoistureRecovery * SupplyIndoorData.MassFlowrateKgH;
			ExhaustOutputData.Condensation = ExhaustOutputData.MoistureRecovery * ExhaustIndoorData.MassFlowrateKgH;

			// CoolProp's Vha is volume per kg of humid air, so its inverse is the humid air
			// density in kg/m³.
			SupplyIndoorData.Density = 1.0 / CoolProp.HAPropsSI("Vha", "T", KelvinStart + SupplyIndoorData.Temperature, "W", SupplyIndoorData.HumRatio, "P", SupplyIndoorData.AtmPressure);
			SupplyIndoorData.Enthalpy = CoolProp.HAPropsSI("H", "T", KelvinStart + SupplyIndoorData.Temperature, "W", SupplyIndoorData.HumRatio, "P", SupplyIndoorData.AtmPressure);
			SupplyOutdoorData.Density = 1.0 / CoolProp.HAPropsSI("Vha", "T", KelvinStart + SupplyOutdoorData.Temperature, "W", SupplyOutdoorData.HumRatio, "P", SupplyOutdoorData.AtmPressure);
			ExhaustIndoorData.Density = 1.0 / CoolProp.HAPropsSI("Vha", "T", KelvinStart + ExhaustIndoorData.Temperature, "W", ExhaustIndoorData.HumRatio, "P", ExhaustIndoorData.AtmPressure);
			ExhaustOutdoorData.Density = 1.0 / CoolProp.HAPropsSI("Vha", "T", KelvinStart + ExhaustOutdoorData.Temperature, "W", ExhaustOutdoorData.HumRatio, "P", ExhaustOutdoorData.AtmPressure);
			ExhaustOutdoorData.Enthalpy = CoolProp.HAPropsSI("H", "T", KelvinStart + ExhaustOutdoorData.Temperature, "W", ExhaustOutdoorData.HumRatio, "P", ExhaustOutdoorData.AtmPressure);

			// Volume flows in m³/h at actual density, from mass flows in kg/h.
			SupplyIndoorData.VolumeFlowrateActual = SupplyIndoorData.MassFlowrateKgH / SupplyIndoorData.Density;
			SupplyOutdoorData.VolumeFlowrateActual = SupplyOutdoorData.MassFlowrateKgH / SupplyOutdoorData.Density;
			ExhaustIndoorData.VolumeFlowrateActual = ExhaustIndoorData.MassFlowrateKgH / ExhaustIndoorData.Density;
			ExhaustOutdoorData.VolumeFlowrateActual = ExhaustOutdoorData.MassFlowrateKgH / ExhaustOutdoorData.Density;

			// Percent of the available enthalpy difference each side achieves.
			SupplyOutputData.EnthalpyEfficiency = 100.0 * (SupplyIndoorData.Enthalpy - SupplyOutdoorData.Enthalpy) / (ExhaustIndoorData.Enthalpy - SupplyOutdoorData.Enthalpy);
			ExhaustOutputData.EnthalpyEfficiency = 100.0 * (ExhaustOutdoorData.Enthalpy - ExhaustIndoorData.Enthalpy) / (SupplyOutdoorData.Enthalpy - ExhaustIndoorData.Enthalpy);

			// Equal leaving enthalpies force both efficiencies to zero. The two clamps below then
			// keep the values within 0–100.
			if (ExhaustOutdoorData.Enthalpy == SupplyIndoorData.Enthalpy)
			{
				SupplyOutputData.EnthalpyEfficiency = 0;
				ExhaustOutputData.EnthalpyEfficiency = 0;
			}

			SupplyOutputData.EnthalpyEfficiency = Math.Max(0, SupplyOutputData.EnthalpyEfficiency);
			ExhaustOutputData.EnthalpyEfficiency = Math.Max(0, ExhaustOutputData.EnthalpyEfficiency);

			SupplyOutputData.EnthalpyEfficiency = Math.Min(100, SupplyOutputData.EnthalpyEfficiency);
			ExhaustOutputData.EnthalpyEfficiency = Math.Min(100, ExhaustOutputData.EnthalpyEfficiency);

			#endregion Fresh parameters

			#region Rotor Nomenclature

			// These three run after all air states are final and read fields set by the
			// constructor: casing sizes, FoilDensity and DriveInfo.
			RotorOutputData.Nomenclature = GetNomenclature();
			RotorOutputData.Mass = GetMass();
			RotorOutputData.Price = GetPrice();
			#endregion

			#region Cooling capacity

			// Fixed reference humidity ratios for the rating below; the second one depends on
			// whether the foil is AL.
			double AbsoluteHumidityFresh = 0.003894585480567221;
			double AbsoluteHumidityDifference = (RotorWheel.FoilType == FoilType.AL ? 0.004440979841172444 : 0.010070132516343346) - AbsoluteHumidityFresh;
			// Efficiency averaged with the flow ratio: 80 % with 4000 supply and 5000 extract
			// gives 80·1.8·0.5 = 72.
			double TemperatureEfficiencyMeanValue = SupplyOutputData.TemperatureEfficiency * (1 + SupplyIndoorData.VolumeFlowrateStandard / ExhaustIndoorData.VolumeFlowrateStandard) * 0.5;
			// The supply pressure drop is counted twice, once for each air stream.
			double TotalPressure = SupplyOutputData.PressureDrop * 2;
			// Supply flow in m³/s times the pressure gives a flow power; it is divided by 0.6 and
			// the drive's Power is added.
			double Pel = SupplyIndoorData.VolumeFlowrateStandard / 3600 * TotalPressure / 0.6 + DriveInfo.Power;
			// Humidity polynomial evaluated at the fixed reference difference, plus the fresh
			// speed correction, taken as an absolute value.
			double ECorrection = Math.Abs(RD.HUM_EFF[0] * Math.Pow(1000 * Math.Abs(AbsoluteHumidityDifference), 3) +
										  RD.HUM_EFF[1] * Math.Pow(1000 * Math.Abs(AbsoluteHumidityDifference), 2) +
										  RD.HUM_EFF[2] * 1000 * Math.Abs(AbsoluteHumidityDifference) +
										  RD.HUM_EFF[3] +
										  RD.HUM_EFF[4] +
										  humEffCorrectionSpeedFresh);
			double BaseTemperature = 5;

			// For a mean efficiency of 72, the rating temperature is 0.2·72 + 5 = 19.4 °C.
			double ReductionTemp = 0.2 * TemperatureEfficiencyMeanValue + BaseTemperature;
			double ReductionHum = AbsoluteHumidityFresh + AbsoluteHumidityDifference * Math.Abs(ECorrection) * 0.01;
			// Capped at saturation (relative humidity 1.0) at the rating temperature.
			ReductionHum = Math.Min(ReductionHum, CoolProp.HAPropsSI("W", "T", KelvinStart + ReductionTemp, "R", 1.0, "P", SupplyIndoorData.AtmPressure));

			// Sensible heat needed to warm the supply flow from 5 °C to ReductionTemp.
			double ReductionCapacity = SensibleAirCapacity(
				SupplyIndoorData.MassFlowrateKgH / 3600,
				BaseTemperature, ReductionTemp,
				AbsoluteHumidityFresh, ReductionHum,
				SupplyIndoorData.AtmPressure);

			// Ratio of recovered heat to Pel. EN13053Efficiency is then mean·(1 − 1/ratio); for 72
			// and a ratio of 20, this gives 68.4.
			double CoolingEfficiency = ReductionCapacity / Pel;
			RotorOutputData.EN13053Efficiency = TemperatureEfficiencyMeanValue * (1 - 1 / CoolingEfficiency);

			// Thresholds are 74, 70, 65 and 60; anything below 60 is H6, and H5 is never assigned.
			// The 68.4 example lands in H3.
			if (RotorOutputData.EN13053Efficiency >= 74)
				RotorOutputData.EN13053EfficiencyClass = "H1";
			else if (RotorOutputData.EN13053Efficiency >= 70)
				RotorOutputData.EN13053EfficiencyClass = "H2";
			else if (RotorOutputData.EN13053Efficiency >= 65)
				RotorOutputData.EN13053EfficiencyClass = "H3";
			else if (RotorOutputData.EN13053Efficiency >= 60)
				RotorOutputData.EN13053EfficiencyClass = "H4";
			else
				RotorOutputData.EN13053EfficiencyClass = "H6";
			#endregion
		}

		/// <summary>
		/// Pressure factor is a quadratic in dp, diameter factor is a cubic in diameter, and their
		/// product is divided by c.
		/// </summary>
		private double Oacf(double dp, double diameter, double[] a, double[] b, double c)
		{
			double pressureFactor = (a[0] * Math.Pow(dp, 2) + a[1] * dp + a[2]); // koeficientas, klasės G.2 lentelės eilutė, Eq. 1
			double diameterFactor = (b[0] * Math.Pow(diameter, 3) + b[1] * Math.Pow(diameter, 2) + b[2] * diameter + b[3]); // koeficientas, klasės G.3 lentelės eilutė, Eq. 2
			double oacf = pressureFactor * diameterFactor / c; // OACF, Eq. 3

			return oacf;
		}

		/// <summary>
		/// Total mass is the wheel foil, the casing (housing only), the drive mass and a quadratic
		/// for the other wheel elements. It reads DriveInfo even without a housing.
		/// </summary>
		internal double GetMass()
		{
			var casingMass = 0.0;
			double hubDiameter;
			switch (RotorDiameter)
			{
				case var d when d < 600: hubDiameter = 50; break;
				case var d when d < 1200: hubDiameter = 90; break;
				case var d when d < 1700: hubDiameter = 170; break;
				default: hubDiameter = 230; break;
			}

			// wheelWeight
			var wheelWeight = 0.25 * Math.PI * (Math.Pow(0.001 * RotorDiameter, 2.0) - Math.Pow(0.001 * hubDiameter, 2.0)) * this.FoilDensity;

			double wheelDiameterReduction;
			switch (RotorDiameter)
			{
				case var d when d < 800: wheelDiameterReduction = 4; break;
				case var d when d < 2200: wheelDiameterReduction = 6; break;
				default: wheelDiameterReduction = 10; break;
			}
			var wheelDiameter = RotorDiameter - wheelDiameterReduction;

			if (HousingData.HasHousing)
			{
				// Casing plate area is width·height minus the wheel disc, in m², doubled and times
				// 1.1. For 1100 × 1100 and wheel 994: (1 210 000 − 776 000)·1e-6·2.2 ≈ 0.955 m².
				var casingSurfaceArea = 0.000001 * (HousingData.CasingHeight * HousingData.CasingWidth - Math.PI * wheelDiameter * wheelDiameter / 4) * 2.0 * 1.1;

				// Below 3.32 m² the korpusoMazoSvoris quadratic applies; otherwise
				// korpusoDidelioSvoris.
				if (casingSurfaceArea < 3.32)
					casingMass = RotorDB.korpusoMazoSvoris[0] * casingSurfaceArea * casingSurfaceArea + RotorDB.korpusoMazoSvoris[1] * casingSurfaceArea + RotorDB.korpusoMazoSvoris[2];
				else
					casingMass = RotorDB.korpusoDidelioSvoris[0] * casingSurfaceArea * casingSurfaceArea + RotorDB.korpusoDidelioSvoris[1] * casingSurfaceArea + RotorDB.korpusoDidelioSvoris[2];
			}

			var driveMass = DriveInfo.Mass;
			// Quadratic in the rotor diameter in mm from the model.
			var wheelElementsMass = RD.WheelElementsWeightPolynom[0] * RotorDiameter * RotorDiameter + RD.WheelElementsWeightPolynom[1] * RotorDiameter + RD.WheelElementsWeightPolynom[2];

			return wheelWeight + casingMass + driveMass + wheelElementsMass;
		}

		/// <summary>
		/// Builds a 12-entry price list for the fixed diameters: exact key, else interpolation
		/// between neighbouring keys, else the model's price polynomial when no key lies below.
		/// </summary>
		private double[] GetWheelPrices()
		{
			int[] diameters = { 800, 930, 1100, 1300, 1500, 1700, 1900, 2100, 2400, 2600, 2900, 3000 };
			double[] wheelPrices = new double[12];
			int k = 0;
			foreach (var diameter in diameters)
			{
				if (RD.WheelPrices.ContainsKey(diameter))
				{
					wheelPrices[k] = RD.WheelPrices[diameter];
				}
				else if (RD.WheelPrices.Where(d => d.Key < diameter).Count() > 0)
				{
					// Last below and first above depend on WheelPrices enumerating keys in
					// ascending order.
					var d1 = RD.WheelPrices.Where(d => d.Key < diameter).Last().Key;
					var d2 = RD.WheelPrices.Where(d => d.Key > diameter).First().Key;

					var t1 = RD.WheelPrices.Where(d => d.Key < diameter).Last().Value;
					var t2 = RD.WheelPrices.Where(d => d.Key > diameter).First().Value;

					// Linear interpolation: keys 1000 and 1200 with diameter 1100 give the
					// midpoint of their two prices.
					wheelPrices[k] += (((t2 - t1) / (d2 - d1)) * (diameter - d1) + t1); // interpolation
				}
				else
				{
					wheelPrices[k] += RD.WheelPricePolynom[0] * Math.Pow(diameter, 2) + RD.WheelPricePolynom[1] * diameter + RD.WheelPricePolynom[2];
				}
				k++;
			}

			return wheelPrices;
		}


		/// <summary>
		/// Sums belt, casing, drive, purge and wheel prices and scales them by the coefficient. The
		/// per-part breakdown is stored in RotorOutputData.ElementsPrice.
		/// </summary>
		internal double GetPrice()
		{
			int k;
			// Recognised codes multiply PriceCoefficient in place. Any other code returns 0 before
			// ElementsPrice is set.
			switch (PricePassword.PriceCode)
			{
				case "25xWK1": PricePassword.PriceCoefficient *= 1.0; break;
				case "zi2b%x7": PricePassword.PriceCoefficient *= 1.0; break;
				case "9xWpZ1": PricePassword.PriceCoefficient *= 3.0; break;
				default: return 0.0;
			}

			// Remainder over whole hundreds of millimetres. It selects whether table prices are
			// used directly or blended between two rows.
			var km = RotorDiameter % 100;
			var dirzasPrice = 0.0;
			var casingPrice = 0.0;
			var drivePrice = 0.0;
			var purgePrice = 0.0;
			var rotorPrice = 0.0;

            if (km < 0.00001) //šimtas
			{
				// Table row index counted in 100 mm steps from 400. D = 1000 gives k = 6, and
				// diameters at or below 400 give 0.
				k = (int)(0.01 * ((int)Math.Max(400, RotorDiameter) - 400));
				dirzasPrice = RotorDB.Dirzas_price[k];
                if (this.HousingData.HasHousing)
				{
                    // Casing price is a cubic in width × height in mm².
                    int d1 = HousingData.CasingWidth * HousingData.CasingHeight;
                    casingPrice = RotorDB.Casing_price[0] * Math.Pow(d1, 3) + RotorDB.Casing_price[1] * Math.Pow(d1, 2) + RotorDB.Casing_price[2] * d1 + RotorDB.Casing_price[3];
					switch (this.DriveInfo.DriveType)
					{
						case DriveType.ST:
							drivePrice = RotorDB.ST_price[k];
							break;
						case DriveType.VM:
							drivePrice = RotorDB.VM_price[k];
							break;
						case DriveType.MM:
							drivePrice = RotorDB.MM_price[k];
							break;
						case DriveType.SZ:
							drivePrice = RotorDB.SZ_price[k];
							break;
						case DriveType.SP:
							drivePrice = RotorDB.SP_price[k];
							break;
						case DriveType.SPT:
							drivePrice = RotorDB.SPT_price[k];
							break;
					}

					if (this.HousingData.PurgeType != PurgeType.NoPurge)
					{
						purgePrice = RotorDB.Purge_price[k];
					}
				}
            }
            else //ne šimtas
            {
                // Row for the hundred below. D = 1050 gives km = 50 and k = 6.
                k = (int)(0.01 * ((int)Math.Max(400, 100 * Math.Floor(0.01 * RotorDiameter)) - 400));
				// Blends rows k and k + 1 by km/100. For D = 1050, this is half of row 6 plus half
				// of row 7.
				dirzasPrice = (1 - 0.01 * km) * RotorDB.Dirzas_price[k] + 0.01 * km * RotorDB.Dirzas_price[k + 1];
                if (this.HousingData.HasHousing)
				{
                    int d1 = HousingData.CasingWidth * HousingData.CasingHeight;
                    casingPrice = RotorDB.Casing_price[0] * Math.Pow(d1, 3) + RotorDB.Casing_price[1] * Math.Pow(d1, 2) + RotorDB.Casing_price[2] * d1 + RotorDB.Casing_price[3];
					switch (this.DriveInfo.DriveType)
					{
						case DriveType.ST:
							drivePrice = (1 - 0.01 * km) * RotorDB.ST_price[k] + 0.01 * km * RotorDB.ST_price[k + 1];
							break;
						case DriveType.VM:
							drivePrice = (1 - 0.01 * km) * RotorDB.VM_price[k] + 0.01 * km * RotorDB.VM_price[k + 1];
							break;
						case DriveType.MM:
							drivePrice = (1 - 0.01 * km) * RotorDB.MM_price[k] + 0.01 * km * RotorDB.MM_price[k + 1];
							break;
						case DriveType.SZ:
							drivePrice = (1 - 0.01 * km) * RotorDB.SZ_price[k] + 0.01 * km * RotorDB.SZ_price[k + 1];
							break;
						case DriveType.SP:
							drivePrice = (1 - 0.01 * km) * RotorDB.SP_price[k] + 0.01 * km * RotorDB.SP_price[k + 1];
							break;
						case DriveType.SPT:
							drivePrice = (1 - 0.01 * km) * RotorDB.SPT_price[k] + 0.01 * km * RotorDB.SPT_price[k + 1];
							break;
					}

					if (this.HousingData.PurgeType != PurgeType.NoPurge)
					{
						purgePrice = (1 - 0.01 * km) * RotorDB.Purge_price[k] + 0.01 * km * RotorDB.Purge_price[k + 1];
					}
				}
            }

			// Wheel price uses the same exact / interpolate / polynomial order as GetWheelPrices,
			// with the same ascending-key rule; a diameter with no key above it also takes the
			// polynomial.
			if (RD.WheelPrices.ContainsKey(RotorDiameter))
			{
				rotorPrice = RD.WheelPrices[RotorDiameter];
			}
            else if (RD.WheelPrices.Where(d => d.Key < RotorDiameter).Count() > 0 && RD.WheelPrices.Where(d => d.Key > RotorDiameter).Count() > 0)
			{
				var d1 = RD.WheelPrices.Where(d => d.Key < RotorDiameter).Last().Key;
				var d2 = RD.WheelPrices.Where(d => d.Key > RotorDiameter).First().Key;

				var t1 = RD.WheelPrices.Where(d => d.Key < RotorDiameter).Last().Value;
				var t2 = RD.WheelPrices.Where(d => d.Key > RotorDiameter).First().Value;

				rotorPrice = (((t2 - t1) / (d2 - d1)) * (RotorDiameter - d1) + t1); // interpolation
			}
            else
            {
                rotorPrice = RD.WheelPricePolynom[0] * Math.Pow(RotorDiameter, 2) + RD.WheelPricePolynom[1] * RotorDiameter + RD.WheelPricePolynom[2];
            }

			// Unscaled sum; the coefficient is applied once here and once to each part.
			var price = dirzasPrice + casingPrice + drivePrice + purgePrice + rotorPrice;

			// Each part is scaled by the same coefficient, so the parts add up to the returned
			// total.
			RotorOutputData.ElementsPrice = new ElementsPrice
			{
				BeltPrice = dirzasPrice * PricePassword.PriceCoefficient,
				DrivePrice = drivePrice * PricePassword.PriceCoefficient,
				HousingPrice = casingPrice * PricePassword.PriceCoefficient,
				PurgePrice = purgePrice * PricePassword.PriceCoefficient,
				WheelPrice = rotorPrice * PricePassword.PriceCoefficient
			};
			return price * PricePassword.PriceCoefficient;
		}


		/// <summary>
		/// Assembles the order code from foil, diameter, wave, housing size, purge, housing letter,
		/// drive position and drive code.
		/// </summary>
		internal string GetNomenclature()
		{
			var nomenclature = new StringBuilder();
			// Code without housing looks like "RR-AL-1000-L-O-N" and stops there. With housing it
			// goes on, for example "…-O-S(1100x1100x290)-PN-A1-ST".
			nomenclature.Append("RR").Append(NOMENCLATURE_SEPARATOR);
			nomenclature.Append(RotorWheel.FoilType.ToString()).Append(NOMENCLATURE_SEPARATOR);
			// The double diameter is written with its default ToString, so 1000 appears as "1000".
			nomenclature.Append(RotorDiameter.ToString()).Append(NOMENCLATURE_SEPARATOR);
			nomenclature.Append(RotorWheel.WaveType.ToString()).Append(NOMENCLATURE_SEPARATOR);
			nomenclature.Append("O").Append(NOMENCLATURE_SEPARATOR);
			if (!HousingData.HasHousing)
			{
				nomenclature.Append("N");
				return nomenclature.ToString();
			}

			// Dimensions are written as width × height × depth, after any defaults the constructor
			// filled in.
			nomenclature.Append("S(");
			nomenclature.Append(HousingData.CasingWidth.ToString()).Append("x");
			nomenclature.Append(HousingData.CasingHeight.ToString()).Append("x");
			nomenclature.Append(HousingData.CasingDepth.ToString()).Append(")").Append(NOMENCLATURE_SEPARATOR);

            // No purge is written as "PN", with a "1" or "2" for the inspection side added only in
            // RHP use or from 2100 mm. Any purge is written as "P2".
            if (HousingData.PurgeType == PurgeType.NoPurge)
			{
				nomenclature.Append("PN");
				if (UseInRhp || RotorDiameter >= 2100)
					nomenclature.Append(InspectionSide == 0 ? "1" : "2");
				nomenclature.Append(NOMENCLATURE_SEPARATOR);
			}
			else
				nomenclature.Append("P2").Append(NOMENCLATURE_SEPARATOR);

			// NoPurge shares the letter of RightFront in both housing types. Other housing
			// types add no letter.
			if (HousingData.HousingType == HousingType.Horizontal) // HP2, pag. 12
			{
				if(HousingData.PurgeType == PurgeType.RightFront || HousingData.PurgeType == PurgeType.NoPurge)
					nomenclature.Append("A");
				else if (HousingData.PurgeType == PurgeType.LeftFront)
					nomenclature.Append("B");
				else if (HousingData.PurgeType == PurgeType.RightOpposite)
					nomenclature.Append("C");
				else if (HousingData.PurgeType == PurgeType.LeftOpposite)
					nomenclature.Append("D");
			}
			else if (HousingData.HousingType == HousingType.Vertical) // VH2, pag. 9
			{
                if (HousingData.PurgeType == PurgeType.RightFront || HousingData.PurgeType == PurgeType.NoPurge)
					nomenclature.Append("E");
                else if (HousingData.PurgeType == PurgeType.LeftFront)
					nomenclature.Append("F");
                else if (HousingData.PurgeType == PurgeType.RightOpposite)
					nomenclature.Append("G");
                else if (HousingData.PurgeType == PurgeType.LeftOpposite)
					nomenclature.Append("H");
			}

			// BottomLeft adds "1-" and TopLeft adds "2-". Any other position adds nothing, not
			// even a separator.
			if(HousingData.DrivePosition == DrivePosition.BottomLeft)
				nomenclature.Append("1").Append(NOMENCLATURE_SEPARATOR);
			else if(HousingData.DrivePosition == DrivePosition.TopLeft)
				nomenclature.Append("2").Append(NOMENCLATURE_SEPARATOR);

			// RHP use replaces the drive code with "H".
			if(UseInRhp)
				nomenclature.Append("H");
			else
				nomenclature.Append(HousingData.DriveType.ToString());

			return nomenclature.ToString();
		}

		/// <summary>
		/// Both enthalpies use the mean humidity ratio, so only the temperature change counts. The
		/// arguments are temperatures before humidity ratios, unlike TotalAirCapacity.
		/// </summary>
		public static double SensibleAirCapacity(double massFlowRate, double t1, double t2, double x1, double x2, double atmPressure)
		{
			return massFlowRate * (GetEnthalpyFromHumRatio(t2, 0.5 * (x1 + x2), atmPressure) - GetEnthalpyFromHumRatio(t1, 0.5 * (x1 + x2), atmPressure));
		}

		/// <summary>
		/// CoolProp's humid-air cp at the given dry-bulb temperature in Celsius and humidity ratio.
		/// </summary>
		internal static double GetSpecAirHeatCapacityFromHumRatio(double tDry, double humRatio, double atmPressure)
		{
			return CoolProp.HAPropsSI("cp", "T", KelvinStart + tDry, "W", humRatio, "P", atmPressure);
		}

		/// <summary>
		/// Each state uses its own humidity ratio, so moisture change is included. The argument
		/// order is humidity ratios then temperatures, the reverse of SensibleAirCapacity.
		/// </summary>
		internal static double TotalAirCapacity(double massFlowRate, double x1, double x2, double t1, double t2, double atmPressure)
		{
			return massFlowRate * (GetEnthalpyFromHumRatio(t2, x2, atmPressure) - GetEnthalpyFromHumRatio(t1, x1, atmPressure));
		}

		/// <summary>
		/// Enthalpy per kg of dry air from CoolProp, with the temperature in Celsius and the
		/// humidity ratio in kg/kg.
		/// </summary>
		internal static double GetEnthalpyFromHumRatio(double tDry, double humRatio, double atmPressure)
		{
			return CoolProp.HAPropsSI("Hda", "T", KelvinStart + tDry, "W", humRatio, "P", atmPressure);
		}
	}
}
