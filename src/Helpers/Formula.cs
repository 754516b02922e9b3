/*
 * Computes cardiovascular risk percentages for a patient from exam and goal values, using
 * coefficient and baseline tables read from a RiskChart. Callers fill the patient, exam and goal
 * properties, then call ComputeRisks. It clamps age, SBP and cholesterol, picks the classic, HDL,
 * BMI or calibrated equation from the chart's Formula text and the isHDL flag, and stores exam
 * risk, goal risk, relative risk and risk age in fields. computeExamCVDRisk and computeGoalCVDRisk
 * return one side on demand without storing it. Each equation raises a baseline survival to an
 * exponent built from weighted inputs and reports one minus the survival product as a percentage.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Galmedor.HeartScore.Framework.Entities;
using Galmedor.HeartScore.Framework.Collections;
using Galmedor.HeartScore.Framework.Classes;


namespace Galmedor.HeartScore.Framework.Helpers
{
	/// <summary>
	/// Inputs and results live in instance fields, so ComputeRisks and the two compute methods read
	/// whatever values were set on this object before the call.
	/// </summary>
	public class Formula
	{
        /// <summary>
        /// Names the equation ComputeRisks actually ran. Classic is also what it returns for the
        /// calibrated formula and when no branch computed anything.
        /// </summary>
        public enum EnumFormula
        {
            Classic,
            HDL,
            BMI
        }

        /// <summary>
        /// Starts empty so PatientName reports "Unknown" until a real name is assigned.
        /// </summary>
        private string patientName = "";
        /// <summary>
        /// The coefficient helpers compare this exactly against "Male" and "Female", so case
        /// matters there. The baseline and survival lookups receive it lowercased instead.
        /// </summary>
        private string patientSex = String.Empty;
        /// <summary>
        /// Together with ExaminationDate this yields PatientAge, which FormulaAge then clamps.
        /// </summary>
        public DateTime PatientDOB;
        private int examSbp;
        private double examCholesterol;
        /// <summary>
        /// Used as a number in the equations, where 1 adds the full smoking term and 0 adds none.
        /// The BMI smoking helper treats only the value 1 as a smoker.
        /// </summary>
        private int examSmoker;
        private int goalSbp;
        private double goalCholesterol;
        private int goalSmoker;
        /// <summary>
        /// Read only by computeGoalCVDRisk in HDL mode. ComputeRisks uses the sex-specific target
        /// from Limits instead.
        /// </summary>
        private double goalHDL;
        /// <summary>
        /// computeGoalCVDRisk turns this into a goal weight using the exam height.
        /// </summary>
        private int goalBMI;
        public string DoctorsComments = "";

        private string goalUnit;
        private DateTime examinationDate;
        private string riskModel;
        private string sbpBaseUnit;
        private string cholesterolBaseUnit;
        private string cholesterolDisplayUnit;

        /// <summary>
        /// These hold unrounded values. The public getters below round them on every read.
        /// </summary>
        private double examRisk;
        private double goalRisk;
        /// <summary>
        /// Starts at -1, so RelativeRisk reads -1 until ComputeRisks assigns a category value.
        /// </summary>
        private double relativeRisk = -1;
        /// <summary>
        /// Only the standard formula with isHDL set assigns this during ComputeRisks.
        /// </summary>
        private double examRiskAge;

        private double examHeight;
        private double examWeight;
        private double examCholHDL;

        private int minHeight = 140;
        private int maxHeight = 200;
        private int minWeight = 40;
        private int maxWeight = 150;
        private int minHDL = 3;
        private int maxHDL = 8;

        private Session session;
        public string PatientName
        {
            get
            {
                // A null name would fail on Trim here. Empty or whitespace-only names both report
                // "Unknown".
                if (patientName.Trim().Length == 0)
                    return "Unknown";
                return patientName;
            }
            set { patientName = value; }
        }

        public DateTime ExaminationDate
        {
            get { return examinationDate; }
            set { examinationDate = value; }
        }

        public int PatientAge
        {
            // Recomputed on each read, so changing PatientDOB or ExaminationDate changes every
            // later formula call.
            get { return Misc.YearsOld(PatientDOB, ExaminationDate); }
        }

        public string PatientSex
        {
            get { return patientSex; }
            set { patientSex = value; }
        }

        public int ExamSbp
        {
            get { return examSbp; }
            set { examSbp = value; }
        }

        public double ExamCholesterol
        {
            get { return examCholesterol; }
            set { examCholesterol = value; }
        }

        public int ExamSmoker
        {
            get { return examSmoker; }
            set { examSmoker = value; }
        }

        public int GoalSbp
        {
            get { return goalSbp; }
            set { goalSbp = value; }
        }

        public double GoalCholesterol
        {
            get { return goalCholesterol; }
            set { goalCholesterol = value; }
        }

        public double GoalHDL
        {
            get { return goalHDL; }
            set { goalHDL = value; }
        }

        public int GoalBMI
        {
            get { return goalBMI; }
            set { goalBMI = value; }
        }

        public string GoalUnit
        {
            get { return goalUnit; }
            set { goalUnit = value; }
        }

        public int GoalSmoker
        {
            get { return goalSmoker; }
            set { goalSmoker = value; }
        }


        public double ExamRisk
        {
            // Math.Round uses banker's rounding by default, so a stored 2.5 reads as 2 and 3.5
            // reads as 4.
            get { return Math.Round(examRisk); }
            set { examRisk = value; }
        }

        public double GoalRisk
        {
            get { return Math.Round(goalRisk); }
            set { goalRisk = value; }
        }

        public double RelativeRisk
        {
            // Reads the category integer left by GetRelativeRisk, so rounding normally changes
            // nothing here.
            get { return Math.Round(relativeRisk); }
            set { relativeRisk = value; }
        }

        public double ExamRiskAge
        {
            get { return examRiskAge; }
            set { examRiskAge = value; }
        }

        public string RiskModel
        {
            get { return riskModel; }
            set { riskModel = value; }
        }

        public string SbpUnitDefault
        {
            get { return sbpBaseUnit; }
            set { sbpBaseUnit = value; }
        }

        public string CholesterolUnitDefault
        {
            get { return cholesterolBaseUnit; }
            set { cholesterolBaseUnit = value; }
        }

        public string CholesterolUnitDisplay
        {
            get { return cholesterolDisplayUnit; }
            set { cholesterolDisplayUnit = value; }
        }

        public double ExamHeight
        {
            get { return examHeight; }
            set { examHeight = value; }
        }

        public double ExamWeight
        {
            get { return examWeight; }
            set { examWeight = value; }
        }

        public double ExamCholHDL
        {
            get { return examCholHDL; }
            set { examCholHDL = value; }
        }

        public double ExamBMI
        {
            // Height is in centimetres and is converted to metres before squaring. For example, 80
            // kg at 180 cm gives 80 / 3.24 ≈ 24.7. A zero height makes the double division
            // infinite, or NaN when the weight is also zero.
            get { return examWeight / Math.Pow(examHeight / 100, 2); }
        }

        public double GetWeightFromBmiAndHeight(double bmi, double height)
        {
            // Inverse of ExamBMI. For example, BMI 25 at 160 cm gives 25 × 2.56 = 64 kg.
            return bmi * Math.Pow(height / 100, 2);
        }

        //returns a Formula age from a patient age
        public int FormulaAge()
        {
            int age = 0;
            // Clamps the age into the range from Limits.MINAGE to Limits.MAXAGE, so baseline
            // lookups only ever see ages the chart is expected to cover.
            if (PatientAge > Limits.MAXAGE) age = Limits.MAXAGE;
            else if (PatientAge < Limits.MINAGE) age = Limits.MINAGE;
            else age = PatientAge;
            return age;
        }

        //returns a Formula SBP from a real patient SBP
        public int FormulaExamSBP()
        {
            // Only caps from above. Low or zero values pass through unchanged.
            if (ExamSbp > Limits.SBPExamMax) //Formula only for SBP<=180
                return Limits.SBPExamMax;
            else
                return ExamSbp;

        }

        //returns a Formula Cholesterol from a real patient cholesterol
        public double FormulaExamCholesterol()
        {
            // Caps cholesterol at Limits.ExamCholesterolMax with no lower bound, matching the SBP
            // clamp.
            if (ExamCholesterol > Limits.ExamCholesterolMax) //Formula only for cholesterol <=8
                return Limits.ExamCholesterolMax;
            else
                return ExamCholesterol;
        }

        //Calcule les risques de maladie cardio-vasculaire selon la formule du modèle Standard
        public EnumFormula ComputeRisks(RiskChart riskChart, bool isHDL, System.Globalization.NumberFormatInfo numInfo)
        {
            // Starts as Classic and is replaced only when the HDL or BMI branch actually computes
            // risks.
            EnumFormula result = EnumFormula.Classic;
            int formulaAge = FormulaAge();
            int formulaExamSbp = FormulaExamSBP();
            double formulaExamCholesterol = FormulaExamCholesterol();
            //première étape du calcul
            double averageRisk = 0;
            // Chart formulas other than "standard" and "calibrated" match no case. The risk fields
            // then keep their previous values.
            switch (riskChart.Formula.ToLower())
            {
                case "standard":
                    if (isHDL)
                    {
                        // Risk age is computed whenever isHDL is set, even if the HDL and classic
                        // checks below both fail. It uses the clamped exam values.
                        ExamRiskAge = computeRiskAge(riskChart, patientSex, formulaAge, formulaExamSbp, formulaExamCholesterol, ExamSmoker, numInfo);
                        // The HDL equation needs a nonzero HDL value, cholesterol and SBP. Without
                        // HDL it falls back to the classic equation, and with no cholesterol or
                        // SBP nothing is computed.
                        if (examCholHDL != 0 && examCholesterol != 0 && examSbp != 0)
                        {
                            // Only the exact string "Male" selects the male target. Any other
                            // value gets the female target HDL.
                            double hdl1 = patientSex.Equals("Male") ? Limits.GoalHDLMan : Limits.GoalHDLWoman;
                            examRisk = computeStandardHDLRisk(patientSex, formulaAge, formulaExamSbp, formulaExamCholesterol, examCholHDL, ExamSmoker, riskChart);
                            // The goal scenario keeps the patient's sex and age but uses goal SBP
                            // and cholesterol unclamped, the target HDL, and 0 for smoking.
                            goalRisk = computeStandardHDLRisk(patientSex, formulaAge, GoalSbp, GoalCholesterol, hdl1, 0, riskChart);
                            result = EnumFormula.HDL;
                        }
                        else if (examCholesterol != 0 && examSbp != 0)
                        {
                            examRisk = computeStandardCVDRisk(patientSex, formulaAge, formulaExamSbp, formulaExamCholesterol, ExamSmoker, riskChart);
                            goalRisk = computeStandardCVDRisk(patientSex, formulaAge, GoalSbp, GoalCholesterol, 0, riskChart);
                            // The average risk is the same classic equation evaluated at the
                            // chart's average SBP, cholesterol and smoking values.
                            averageRisk = computeStandardCVDRisk(patientSex, formulaAge, riskChart.Average.Sbp, riskChart.Average.Cholesterol, riskChart.Average.Smoker, riskChart);
                            result = EnumFormula.Classic;
                        }
                    }
                    else if (examHeight != 0 && examWeight != 0)
                    {
                        examRisk = computeStandartBMIRisk(patientSex, formulaAge, examSmoker, examHeight, examWeight, riskChart);
                        // The BMI goal uses a fixed 160 cm and 59 kg, a BMI of about 23.0, for a
                        // non-smoker regardless of the patient's own height.
                        goalRisk = computeStandartBMIRisk(patientSex, formulaAge, 0, 160, 59, riskChart);
                        result = EnumFormula.BMI;
                    }
                    break;
                case "calibrated":
                    examRisk = computeCalibratedCVDRisk(patientSex, formulaAge, formulaExamSbp, formulaExamCholesterol, ExamSmoker, riskChart);
                    // Unlike the standard branches, the calibrated goal keeps the entered
                    // GoalSmoker value instead of forcing non-smoking.
                    goalRisk = computeCalibratedCVDRisk(patientSex, formulaAge, GoalSbp, GoalCholesterol, GoalSmoker, riskChart);
                    averageRisk = computeCalibratedCVDRisk(patientSex, formulaAge, riskChart.Average.Sbp, riskChart.Average.Cholesterol, riskChart.Average.Smoker, riskChart);
                    break;
            }

            RelativeRisk = examRisk / averageRisk;

            // Replaces the ratio stored just above. relativeRisk ends up as GetRelativeRisk's
            // category, built from the clamped exam SBP and cholesterol and whether ExamSmoker
            // equals 1.
            relativeRisk = GetRelativeRisk(
                formulaExamSbp,
                formulaExamCholesterol,
                ExamSmoker == 1);

            return result;
        }

        public double computeGoalCVDRisk(RiskChart riskChart, bool isHDL, bool isBMI)
        {
            // This local hides the goalRisk field, so the result is returned without being stored.
            double goalRisk = 0;
            switch (riskChart.Formula.ToLower())
            {
                case "standard":
                    // BMI takes precedence over HDL when both flags are set. For example, goalBMI
                    // 25 with a 170 cm exam height gives a goal weight of 25 × 2.89 = 72.25 kg.
                    if (isBMI) goalRisk = computeStandartBMIRisk(patientSex, FormulaAge(), GoalSmoker, ExamHeight, GetWeightFromBmiAndHeight(goalBMI, ExamHeight), riskChart);
                    else if (isHDL) goalRisk = computeStandardHDLRisk(patientSex, FormulaAge(), GoalSbp, GoalCholesterol, GoalHDL, GoalSmoker, riskChart);
                    else goalRisk = computeStandardCVDRisk(patientSex, FormulaAge(), GoalSbp, GoalCholesterol, GoalSmoker, riskChart);
                    break;
                case "calibrated":
                    goalRisk = computeCalibratedCVDRisk(patientSex, FormulaAge(), GoalSbp, GoalCholesterol, GoalSmoker, riskChart);
                    break;
            }
            // Returns 0 when the chart's formula text matches neither case.
            return goalRisk;
        }

        public double computeExamCVDRisk(RiskChart riskChart, bool isHDL, bool isBMI)
        {
            // This local hides the examRisk field. Unlike the goal version, SBP and cholesterol
            // pass through the formula clamps.
            double examRisk = 0;
            switch (riskChart.Formula.ToLower())
            {
                case "standard":
                    if (isBMI) examRisk = computeStandartBMIRisk(patientSex, FormulaAge(), ExamSmoker, ExamHeight, ExamWeight, riskChart);
                    else if (isHDL) examRisk = computeStandardHDLRisk(patientSex, FormulaAge(), FormulaExamSBP(), FormulaExamCholesterol(), ExamCholHDL, ExamSmoker, riskChart);
                    else examRisk = computeStandardCVDRisk(patientSex, FormulaAge(), FormulaExamSBP(), FormulaExamCholesterol(), ExamSmoker, riskChart);
                    break;
                case "calibrated":
                    examRisk = computeCalibratedCVDRisk(patientSex, FormulaAge(), FormulaExamSBP(), FormulaExamCholesterol(), ExamSmoker, riskChart);
                    break;
            }
            // Returns 0 when the chart's formula text matches neither case.
            return examRisk;
        }

        private double computeCalibratedCVDRisk(string examSex, int age, int examSBP, double examCholesterol, int examSmoker, RiskChart rc)
        {
            // Relative hazard: each beta multiplies the input's distance from the chart average,
            // so inputs exactly at the averages give exp(0) = 1.
            double FcalibratedRisk = Math.Exp(rc.Betas.ChdSbp * (examSBP - rc.Average.Sbp) +
                 rc.Betas.ChdCholesterol * (examCholesterol - rc.Average.Cholesterol) +
                 rc.Betas.ChdSmoker * (examSmoker - rc.Average.Smoker)
                 );

            BaseLineItem bootStrapValue =
                rc.Baselines.GetBaseLine(examSex.ToLower(), age);

            // The baseline survival raised to the hazard gives the patient's survival. For
            // example, a baseline of 0.95 with hazard 2 gives 0.9025.
            double fc = Math.Pow(bootStrapValue.ChdValue, FcalibratedRisk);
            // Continuing the example, (1 − 0.9025) × 100 = 9.75, which rounds to 10.
            double risk = Math.Round((1 - (fc)) * 100);
            // Any result at or below 1, including rounding to 0, is reported as 1.
            if (risk <= 1) risk = 1;
            return risk;
        }

        private double computeStandardCVDRisk(string examSex, int examAge, int examSbp, double examCholesterol, int examSmoker, RiskChart riskChart)
        {
            // Coronary and non-coronary events get separate hazards, both centred on the chart
            // averages.
            double FcoronaryRisk = Math.Exp(riskChart.Betas.ChdSbp * (examSbp - riskChart.Average.Sbp) +
                 riskChart.Betas.ChdCholesterol * (examCholesterol - riskChart.Average.Cholesterol) +
                 riskChart.Betas.ChdSmoker * (examSmoker - riskChart.Average.Smoker)
                 );

            double FnonCoronaryRisk = Math.Exp(riskChart.Betas.NonCHdSbp * (examSbp - riskChart.Average.Sbp) +
                 riskChart.Betas.NonCHdCholesterol * (examCholesterol - riskChart.Average.Cholesterol) +
                 riskChart.Betas.NonCHdSmoker * (examSmoker - riskChart.Average.Smoker)
                 );

            BaseLineItem bootStrapValues =
                riskChart.Baselines.GetBaseLine(examSex.ToLower(), examAge);

            double tlcs = Math.Pow(bootStrapValues.ChdValue, FcoronaryRisk);
            double hlcs = Math.Pow(bootStrapValues.NonChdValue, FnonCoronaryRisk);

            // The patient must survive both event types, so the two survivals multiply. For
            // example, 0.97 × 0.98 = 0.9506 gives (1 − 0.9506) × 100 = 4.94, which rounds to 5,
            // with a floor of 1 as in the calibrated equation.
            double risk = Math.Round((1 - (tlcs) * (hlcs)) * 100);
            if (risk <= 1) risk = 1;
            return risk;
        }

        private double computeStandartBMIRisk(string examSex, int examAge, int examSmoker, double examHeight, double examWeight, RiskChart riskChart)
        {
            riskChart.Baselines.GetBaseLine(examSex.ToLower(), examAge);

            double examBMI = examWeight / Math.Pow(examHeight / 100, 2);

            // The linear predictor is the age coefficient times the clamped age, plus the smoking,
            // older-group and BMI-band terms. Because examAge is an int, the 57.5 threshold means
            // ages 58 and above.
            double fCoronaryRisk = getBMIAgeCoeff(riskChart, examSex, true) * examAge + //Age Chd coeff
                getBMIGenderSpecSmokingCoeff(riskChart, examSex, examSmoker, true) + //smooking coeff
                getBMIgenderSpecOlderAgeGroupCoeff(riskChart, examSex, examAge, true) +//Older than
                riskChart.BMIBetas.GetBMIBetasCoeff(examBMI, examSex, true, examAge >= 57.5);//bmi compute

            double coronaryBootStrap = getBMIBaseLineSurvival(riskChart, examSex, true);
            // Baseline survival raised to exp of the predictor gives the coronary survival
            // probability.
            fCoronaryRisk = Math.Pow(coronaryBootStrap, Math.Exp(fCoronaryRisk));

            double fNonCoronaryRisk = getBMIAgeCoeff(riskChart, examSex, false) * examAge + //Age Chd coeff
                getBMIGenderSpecSmokingCoeff(riskChart, examSex, examSmoker, false) + //smooking coeff
                getBMIgenderSpecOlderAgeGroupCoeff(riskChart, examSex, examAge, false) +//Older than
                riskChart.BMIBetas.GetBMIBetasCoeff(examBMI, examSex, false, examAge >= 57.5);//bmi compute

            double nonCoronaryBootStrap = getBMIBaseLineSurvival(riskChart, examSex, false);
            fNonCoronaryRisk = Math.Pow(nonCoronaryBootStrap, Math.Exp(fNonCoronaryRisk));

            // Unlike the classic and calibrated equations, this result is neither rounded nor
            // floored at 1. Only the ExamRisk and GoalRisk getters round it.
            double risk = (1 - (fCoronaryRisk) * (fNonCoronaryRisk)) * 100;
            return risk;
        }

        private double computeStandardHDLRisk(string examSex, int examAge, int examSbp, double examCholesterol, double examHDL, int examSmoker, RiskChart riskChart)
        {
            // The survival row is chosen by lowercased sex and the formula age.
            HDLSurvivalItem hdlLevel = riskChart.HDLSurvivalCollection.GetHDLSurvival(examSex.ToLower(), examAge);
            //coronary equation
            //complit hdl risk frat
            double coronaryBootStrap = hdlLevel.CHDsurv10 / hdlLevel.CHDsurv0;

            // Each term is centred on a reference point: cholesterol 6, SBP 120 and HDL 1. For
            // example, cholesterol 7, SBP 140 and HDL 1.2 contribute beta × 1, beta × 20 and beta
            // × 0.2. Smoking adds its beta times 0 or 1.
            double FcoronaryRisk = getHDLBetasCoeff(riskChart, examSex, true, "chol6") * (examCholesterol - 6) + //chol risk
                 getHDLBetasCoeff(riskChart, examSex, true, "sbp120") * (examSbp - 120) + //sbp risk
                 getHDLBetasCoeff(riskChart, examSex, true, "hdl1") * (examHDL - 1) + //hdl risk
                 getHDLBetasCoeff(riskChart, examSex, true, "currsmoking") * examSmoker; //smooking risk

            //compute total coronary risk
            //compute complet risk
            FcoronaryRisk = Math.Pow(coronaryBootStrap, Math.Exp(FcoronaryRisk));

            //non coronary equation
            //complit coronary risk fraction
            double nonCoronaryBootStrap = hdlLevel.NonCHDsurv10 / hdlLevel.NonCHDsurv0;

            double FnonCoronaryRisk = getHDLBetasCoeff(riskChart, examSex, false, "chol6") * (examCholesterol - 6) + //chol risk
                 getHDLBetasCoeff(riskChart, examSex, false, "sbp120") * (examSbp - 120) + //sbp risk
                 getHDLBetasCoeff(riskChart, examSex, false, "hdl1") * (examHDL - 1) + //hdl risk
                 getHDLBetasCoeff(riskChart, examSex, false, "currsmoking") * examSmoker; //smooking risk

            //compute total non coronary risk
            //compute complet risk
            FnonCoronaryRisk = Math.Pow(nonCoronaryBootStrap, Math.Exp(FnonCoronaryRisk));

            // As in the BMI equation, the product of the two survivals is turned into a percentage
            // with no rounding and no floor.
            double risk = (1 - (FcoronaryRisk) * (FnonCoronaryRisk)) * 100;
            return risk;
        }

        /// <summary>
        /// Compute the riskAge based on RFat calculation
        /// NB: for sbp>=170 => sbp=180 and for sbp<130 => sbp=120
        /// </summary>
        /// <param name="riskChart"></param>
        /// <param name="sex"></param>
        /// <param name="age"></param>
        /// <param name="sbp"></param>
        /// <param name="cholesterol"></param>
        /// <param name="smoker"></param>
        /// <param name="numInfo"></param>
        /// <returns></returns>
        private double computeRiskAge(RiskChart riskChart, string sex, int age, int sbp, double cholesterol, int smoker, System.Globalization.NumberFormatInfo numInfo)
        {
            // Remains 0 only if the cholesterol comparisons below all fail, which happens for NaN.
            double result = 0;
            // SBP is snapped to the table's columns: below 130 becomes 120, 130 to 149 becomes
            // 140, 150 to 169 becomes 160, and 170 or more becomes 180.
            if (sbp < 130) sbp = 120;
            else if (sbp < 150) sbp = 140;
            else if (sbp < 170) sbp = 160;
            else if (sbp >= 170) sbp = 180;

            //ages storage is not consider for RiskAge calculation
            int ages = age;
            // Age is snapped to the nearest row from 40 to 65 in steps of 5. For example, 43
            // becomes 45 and 63 becomes 65.
            if (age <= 42) age = 40;
            else if (age <= 47) age = 45;
            else if (age <= 52) age = 50;
            else if (age <= 57) age = 55;
            else if (age <= 62) age = 60;
            else if (age >= 63) age = 65;

            //get risk from smoker
            string withSmoker = (smoker == 0) ? "No" : "Yes";

            // The row is keyed by sex as passed, unlike the lowercased baseline lookups, plus the
            // smoker text, the age band and the SBP band.
            RiskAgeItem temp = riskChart.RiskAgeCollection.GetRiskAge
                (
                 sex,
                 withSmoker,
                 age,
                 sbp
                );

            if (numInfo != null)
            {
                // Cholesterol chooses the column: below 4.5 reads chol4, 4.5 to below 5.5 reads
                // chol5, and so on up to chol8 at 7.5 or more. The thresholds are parsed with the
                // caller's number format when one is given.
                if (cholesterol < Convert.ToDouble("4.5", numInfo))
                    result = temp.chol4;
                else if (cholesterol < Convert.ToDouble("5.5", numInfo))
                    result = temp.chol5;
                else if (cholesterol < Convert.ToDouble("6.5", numInfo))
                    result = temp.chol6;
                else if (cholesterol < Convert.ToDouble("7.5", numInfo))
                    result = temp.chol7;
                else if (cholesterol >= Convert.ToDouble("7.5", numInfo))
                    result = temp.chol8;

            }
            else if (cholesterol < Convert.ToDouble("4.5", CultureInfo.InvariantCulture))
                result = temp.chol4;
            else if (cholesterol < Convert.ToDouble("5.5", CultureInfo.InvariantCulture))
                result = temp.chol5;
            else if (cholesterol < Convert.ToDouble("6.5", CultureInfo.InvariantCulture))
                result = temp.chol6;
            else if (cholesterol < Convert.ToDouble("7.5", CultureInfo.InvariantCulture))
                result = temp.chol7;
            else if (cholesterol >= Convert.ToDouble("7.5", CultureInfo.InvariantCulture))
                result = temp.chol8;
            //apliquer les ages p
            if (ages <= 42) result = result + ages - 40;
            else if (ages <= 47) result = result + ages - 45;
            else if (ages <= 52) result = result + ages - 50;
            else if (ages <= 57) result = result + ages - 55;
            else if (ages <= 62) result = result + ages - 60;
            else if (ages >= 63) result = result + ages - 65;

            return result;

        }

        public int GetRelativeRisk(int sbp, double cholesterol, bool smoker)
        {
            // Every SBP and cholesterol combination sets a nonzero value below, so this 0 never
            // reaches the return.
            int relativeRisk = 0;
            // sbp categories prior to computing relative risk
            if (sbp <= 120) sbp = 120;
            else if (sbp <= 140) sbp = 140;
            else if (sbp <= 160) sbp = 160;
            else sbp = 180;

            // Cholesterol rounds up to whole bands from 4 to 8. For example, 5.2 becomes 6.
            if (cholesterol <= 4) cholesterol = 4;
            else if (cholesterol <= 5) cholesterol = 5;
            else if (cholesterol <= 6) cholesterol = 6;
            else if (cholesterol <= 7) cholesterol = 7;
            else cholesterol = 8;

            // smoker non-smoker value
            if (!smoker)
            {
                // Non-smoker grid. Values rise with both SBP and cholesterol, from 1 at low values
                // to 6 at SBP 180 with cholesterol 8.
                if (sbp == 180 && cholesterol == 4) relativeRisk = 3;
                else if (sbp == 160 && cholesterol == 4) relativeRisk = 2;
                else if (sbp == 140 && cholesterol == 4) relativeRisk = 1;
                else if (sbp == 120 && cholesterol == 4) relativeRisk = 1;
                else if (sbp == 180 && cholesterol == 5) relativeRisk = 3;
                else if (sbp == 160 && cholesterol == 5) relativeRisk = 3;
                else if (sbp == 140 && cholesterol == 5) relativeRisk = 2;
                else if (sbp == 120 && cholesterol == 5) relativeRisk = 1;
                else if (sbp == 180 && cholesterol == 6) relativeRisk = 4;
                else if (sbp == 160 && cholesterol == 6) relativeRisk = 3;
                else if (sbp == 140 && cholesterol == 6) relativeRisk = 2;
                else if (sbp == 120 && cholesterol == 6) relativeRisk = 1;
                else if (sbp == 180 && cholesterol == 7) relativeRisk = 5;
                else if (sbp == 160 && cholesterol == 7) relativeRisk = 4;
                else if (sbp == 140 && cholesterol == 7) relativeRisk = 2;
                else if (sbp == 120 && cholesterol == 7) relativeRisk = 2;
                else if (sbp == 180 && cholesterol == 8) relativeRisk = 6;
                else if (sbp == 160 && cholesterol == 8) relativeRisk = 4;
                else if (sbp == 140 && cholesterol == 8) relativeRisk = 3;
                else if (sbp == 120 && cholesterol == 8) relativeRisk = 2;
            }
            else
            {
                // Smoker grid. Each cell is at least as large as the matching non-smoker cell. For
                // example, SBP 150 with cholesterol 5.2 is banded to 160 and 6, giving 6.
                if (sbp == 180 && cholesterol == 4) relativeRisk = 6;
                else if (sbp == 160 && cholesterol == 4) relativeRisk = 4;
                else if (sbp == 140 && cholesterol == 4) relativeRisk = 3;
                else if (sbp == 120 && cholesterol == 4) relativeRisk = 2;
                else if (sbp == 180 && cholesterol == 5) relativeRisk = 7;
                else if (sbp == 160 && cholesterol == 5) relativeRisk = 5;
                else if (sbp == 140 && cholesterol == 5) relativeRisk = 3;
                else if (sbp == 120 && cholesterol == 5) relativeRisk = 2;
                else if (sbp == 180 && cholesterol == 6) relativeRisk = 8;
                else if (sbp == 160 && cholesterol == 6) relativeRisk = 6;
                else if (sbp == 140 && cholesterol == 6) relativeRisk = 4;
                else if (sbp == 120 && cholesterol == 6) relativeRisk = 3;
                else if (sbp == 180 && cholesterol == 7) relativeRisk = 10;
                else if (sbp == 160 && cholesterol == 7) relativeRisk = 7;
                else if (sbp == 140 && cholesterol == 7) relativeRisk = 5;
                else if (sbp == 120 && cholesterol == 7) relativeRisk = 3;
                else if (sbp == 180 && cholesterol == 8) relativeRisk = 12;
                else if (sbp == 160 && cholesterol == 8) relativeRisk = 8;
                else if (sbp == 140 && cholesterol == 8) relativeRisk = 6;
                else if (sbp == 120 && cholesterol == 8) relativeRisk = 4;
            }

            // Holds the minimum reported relative risk at 1.
            if (relativeRisk <= 1) relativeRisk = 1;

            return relativeRisk;
        }

        /// <summary>
        /// Get Gender specific age group coeff for BMI calcul
        /// </summary>
        /// <param name="sex"></param>
        /// <param name="age"></param>
        /// <param name="isCHD"></param>
        /// <returns></returns>
        private double getBMIgenderSpecOlderAgeGroupCoeff(RiskChart riskChart, string sex, int age, bool isCHD)
        {
            double result = 0;
            // Adds a sex- and endpoint-specific term only from age 58 on. Younger patients
            // contribute 0.
            if (age >= 57.5)
            {
                // Any sex value other than exactly "Male" receives the female coefficient.
                if (sex == "Male")
                {
                    if (isCHD) result = riskChart.BMIGenderSpecOlderAgeGroupCoeff.ChdMaleOlder575;
                    else result = riskChart.BMIGenderSpecOlderAgeGroupCoeff.NonChdMaleOlder575;
                }
                else
                {
                    if (isCHD) result = riskChart.BMIGenderSpecOlderAgeGroupCoeff.ChdFemaleOlder575;
                    else result = riskChart.BMIGenderSpecOlderAgeGroupCoeff.NonChdFemaleOlder575;
                }
            }
            return result;
        }

        /// <summary>
        /// Get age coeff for BMI calculation
        /// </summary>
        /// <param name="sex"></param>
        /// <param name="isCHD"></param>
        /// <returns></returns>
        private double getBMIAgeCoeff(RiskChart riskChart, string sex, bool isCHD)
        {
            // Returns the per-year age slope. The caller multiplies it by the formula age.
            double bmiAgeCoeff = 0;
            if (isCHD)
            {
                if (sex == "Male")
                    bmiAgeCoeff = riskChart.BMIAgeCoeff.ChdMale;
                else
                    bmiAgeCoeff = riskChart.BMIAgeCoeff.ChdFemale;

            }
            else
            {
                if (sex == "Male")
                    bmiAgeCoeff = riskChart.BMIAgeCoeff.NonChdMale;
                else
                    bmiAgeCoeff = riskChart.BMIAgeCoeff.NonChdFemale;
            }
            return bmiAgeCoeff;
        }

        /// <summary>
        /// gender specific smoking 
        /// </summary>
        /// <param name="riskChart"></param>
        /// <param name="sex"></param>
        /// <param name="smoker"></param>
        /// <param name="isCHD"></param>
        /// <returns></returns>
        private double getBMIGenderSpecSmokingCoeff(RiskChart riskChart, string sex, int smoker, bool isCHD)
        {
            // A smoker whose sex is neither exactly "Male" nor "Female" keeps 0. Any smoker value
            // other than 1 uses the shared non-smoker coefficient for that endpoint.
            double bmiGenderSpecSmokingCoeff = 0;
            if (isCHD)
            {
                if (smoker == 1)
                {
                    if (sex == "Male")
                        bmiGenderSpecSmokingCoeff = riskChart.BMIGenderSpecSmokingCoeff.ChdMaleSmoker;
                    if (sex == "Female")
                        bmiGenderSpecSmokingCoeff = riskChart.BMIGenderSpecSmokingCoeff.ChdFemaleSmoker;
                }
                else bmiGenderSpecSmokingCoeff = riskChart.BMIGenderSpecSmokingCoeff.ChdNonSmoker;
            }
            else
            {
                if (smoker == 1)
                {
                    if (sex == "Male")
                        bmiGenderSpecSmokingCoeff = riskChart.BMIGenderSpecSmokingCoeff.NonChdMaleSmoker;
                    if (sex == "Female")
                        bmiGenderSpecSmokingCoeff = riskChart.BMIGenderSpecSmokingCoeff.NonChdFemaleSmoker;
                }
                else bmiGenderSpecSmokingCoeff = riskChart.BMIGenderSpecSmokingCoeff.NonChdNonSmoker;
            }
            return bmiGenderSpecSmokingCoeff;
        }

        /// <summary>
        /// Get Survival rate for BMI calculation
        /// </summary>
        /// <param name="sex"></param>
        /// <param name="isCHD"></param>
        /// <returns></returns>
        private double getBMIBaseLineSurvival(RiskChart riskChart, string sex, bool isCHD)
        {
            // Picks the baseline survival for the sex and endpoint. The BMI equation raises it to
            // exp of the predictor, and any non-"Male" value reads the female entry.
            double BMIBaseLineSurvival = 0;
            if (isCHD)
            {
                if (sex == "Male")
                    BMIBaseLineSurvival = riskChart.BMIBaseLineSurvival.ChdMale;
                else
                    BMIBaseLineSurvival = riskChart.BMIBaseLineSurvival.ChdFemale;
            }
            else
            {
                if (sex == "Male")
                    BMIBaseLineSurvival = riskChart.BMIBaseLineSurvival.NonChdMale;
                else
                    BMIBaseLineSurvival = riskChart.BMIBaseLineSurvival.NonChdFemale;
            }
            return BMIBaseLineSurvival;
        }

        /// <summary>
        /// Get the betas coeff for HDL calculation
        /// </summary>
        /// <param name="sex"></param>
        /// <param name="isCHD"></param>
        /// <param name="coeff"></param>
        /// <returns></returns>
        private double getHDLBetasCoeff(RiskChart riskChart, string sex, bool isCHD, string coeff)
        {
            // A coeff key other than the four handled strings leaves 0, so a misspelled key
            // silently drops that term from the HDL equation.
            double result = 0;

            if (isCHD)
            {
                if (sex == "Male")
                {
                    switch (coeff)
                    {
                        case "hdl1":
                            result = riskChart.HDLBetasCoeff.MaleCHDhdl1;
                            break;
                        case "chol6":
                            result = riskChart.HDLBetasCoeff.MaleCHDchol6;
                            break;
                        case "sbp120":
                            result = riskChart.HDLBetasCoeff.MaleCHDsbp120;
                            break;
                        case "currsmoking":
                            result = riskChart.HDLBetasCoeff.MaleCHDcurrsmoking;
                            break;
                    }
                }
                else
                {
                    switch (coeff)
                    {
                        case "hdl1":
                            result = riskChart.HDLBetasCoeff.FemaleCHDhdl1;
                            break;
                        case "chol6":
                            result = riskChart.HDLBetasCoeff.FemaleCHDchol6;
                            break;
                        case "sbp120":
                            result = riskChart.HDLBetasCoeff.FemaleCHDsbp120;
                            break;
                        case "currsmoking":
                            result = riskChart.HDLBetasCoeff.FemaleCHDcurrsmoking;
                            break;
                    }
                }
            }
            else
            {
                if (sex == "Male")
                {
                    switch (coeff)
                    {
                        case "hdl1":
                            result = riskChart.HDLBetasCoeff.MaleNonCHDhdl1;
                            break;
                        case "chol6":
                            result = riskChart.HDLBetasCoeff.MaleNonCHDchol6;
                            break;
                        case "sbp120":
                            result = riskChart.HDLBetasCoeff.MaleNonCHDsbp120;
                            break;
                        case "currsmoking":
                            result = riskChart.HDLBetasCoeff.MaleNonCHDcurrsmoking;
                            break;
                    }
                }
                else
                {
                    switch (coeff)
                    {
                        case "hdl1":
                            result = riskChart.HDLBetasCoeff.FemaleNonCHDhdl1;
                            break;
                        case "chol6":
                            result = riskChart.HDLBetasCoeff.FemaleNonCHDchol6;
                            break;
                        case "sbp120":
                            result = riskChart.HDLBetasCoeff.FemaleNonCHDsbp120;
                            break;
                        case "currsmoking":
                            result = riskChart.HDLBetasCoeff.FemaleNonCHDcurrsmoking;
                            break;
                    }
                }
            }
            return result;
        }
    }
}
