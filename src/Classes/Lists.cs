/*
 * Builds the option lists, pairs of display text and stored value, that selection controls are
 * filled from. Each call builds a fresh list. The Session given to the constructor supplies
 * translations, the application mode and the current version's number format. Numeric ranges come
 * from Limits. The private SBP, HeightWeight and Cholesterol builders share one pattern: a blank
 * entry with value "0", stepped values, and optional sentinels just outside the range.
 */
using System;
using System.Collections.Generic;
using Galmedor.HeartScore.Framework;
using Galmedor.HeartScore.Framework.Helpers;
using Galmedor.HeartScore.Framework.Entities;

namespace Galmedor.HeartScore.Framework.Classes
{
    public class Lists
    {
        /// <summary>
        /// Used by the translated lists, by Models and by the number formatting in the numeric
        /// builders.
        /// </summary>
        Session session;
        public Lists(Session Session)
        {
            session = Session;
        }
        /// <summary>
        /// Only the labels are translated; the stored values stay "0" and "1", with No listed
        /// first.
        /// </summary>
        public List<ListItem> YesNo()
        {
            return new List<ListItem>{ new ListItem(session.Translate("No"), "0"),
                new ListItem(session.Translate("Yes"), "1")};

        }
        public List<ListItem> Yes()
        {
            return new List<ListItem> { new ListItem(session.Translate("Yes"), "1") };
        }

        public List<ListItem> No()
        {
            return new List<ListItem> { new ListItem(session.Translate("No"), "0") };
        }

        public List<ListItem> DOBMonth()
        {
            List<ListItem> list = new List<ListItem>();
            for (int i = 1; i <= 12; i++)
            {
                list.Add(new ListItem(i.ToString(), i.ToString()));
            }
            return list;
        }

        public List<ListItem> DOBYear()
        {
            List<ListItem> list = new List<ListItem> ();
                // The range follows the clock: for current year Y it runs from Y-100 through Y-20
                // inclusive, which is 81 entries.
                for (int i= DateTime.Now.AddYears(-100).Year; i <= DateTime.Now.AddYears(-20). Year; i++)
            {
                    list.Add(new ListItem(i.ToString (), i.ToString()));
            }
                return list;
        }

        public List<ListItem> Models()
        {
            List<ListItem> list = new List<ListItem>();
            // Sorting happens on the untranslated names, so the displayed order follows those
            // names, not the translated labels; the stored value is the untranslated name.
            Helpers.Models items = Helpers.Models.getModels(session.appMode);
            items.Sort();
            foreach (string model in items)
            {
                list.Add(new ListItem(session.Translate(model), model));
            }
            return list;
        }

        public List<ListItem> RiskCharts()
        {
            // Label and value are the same untranslated chart name.
            return new List<ListItem>{
                    new ListItem("EuropeHigh", "EuropeHigh"),
                    new ListItem("EuropeLow", "EuropeLow"),
                    new ListItem("CzechRepublic", "CzechRepublic"),
                    new ListItem("Germany", "Germany"),
                    new ListItem("Greece", "Greece"),
                    new ListItem("Poland", "Poland"),
                    new ListItem("Slovakia", "Slovakia"),
                    new ListItem("Spain", "Spain"),
                    new ListItem("Sweden", "Sweden"),
                    new ListItem("Cyprus", "Cyprus"),
                    new ListItem("Bosnia", "Bosnia"),
                    new ListItem("France", "France")
                    };

        }

        public List<ListItem> SBPUnit()
        {
            return new List<ListItem> { new ListItem("mmHg", "mmHg") };
        }

        public List<ListItem> CholesterolUnit()
        {
            return new List<ListItem> {
                new ListItem("mmol/L", "mmol/L"),
                new ListItem("mg/dl", "mg/dl") };
        }

        public List<ListItem> Sex()
        {
            return new List<ListItem>{
                new ListItem(session.Translate("Male"), "Male"),
                new ListItem(session.Translate("Female"),"Female") };
        }
        public List<ListItem> Smoker()
        {
            // Stores "true"/"false" strings, unlike the "0"/"1" values of YesNo.
            return new List<ListItem>{
                new ListItem(session.Translate("Yes"), "true"),
                new ListItem(session.Translate("No"), "false") };

        }

        /// <summary>
        /// Exam lists end with a "&gt; max" entry; SBPGoal passes false and has none.
        /// </summary>
        public List<ListItem> SBPExam()
        {
            return SBP(true, Limits.SBPExamMin, Limits.SBPExamMax, Limits.SBPExamStep);
        }

        /// <summary>
        /// Height and Weight both get a "&lt; min" and a "&gt; max" sentinel.
        /// </summary>
        public List<ListItem> Height()
        {
            return HeightWeight(true, true, Limits.HeightMin, Limits.HeightMax, Limits.HeightStep);
        }

        public List<ListItem> Weight()
        {
            return HeightWeight(true, true, Limits.WeightMin, Limits.WeightMax, Limits.WeightStep);
        }

        public List<ListItem> SBPGoal()
        {
            return SBP(false, Limits.SBPGoalMin, Limits.SBPGoalMax, Limits.SBPGoalStep);
        }


        /// <summary>
        /// Display text uses the current version's number format, while the value is plain ToString
        /// text. For example, min 100, max 200 and step 10 with greaterthan give a blank, 100
        /// through 200 (11 entries), then "&gt; 200" with value "201". The step must be positive,
        /// or the loop never ends.
        /// </summary>
        List<ListItem> SBP(bool greaterthan, int min, int max, int step)
        {
            List<ListItem> list = new List<ListItem>();
            list.Add(new ListItem("", "0"));

            for (int i = min; i <= max; i += step)
            {
                list.Add(new ListItem(i.ToString(session.currentVersion.CurrentNumberFormat), i.ToString()));
            }
            if (greaterthan)
            {
                list.Add(new ListItem("> " + max, (max + 1).ToString()));
            }
            return list;
        }

        /// <summary>
        /// Works like SBP, plus an optional "&lt; min" entry valued min-1. This keeps out-of-range
        /// choices apart from every in-range value.
        /// </summary>
        List<ListItem> HeightWeight(bool lessthan, bool greaterthan, int min, int max, int step)
        {
            List<ListItem> list = new List<ListItem>();
            list.Add(new ListItem("", "0"));
            if (lessthan)
            {
                list.Add(new ListItem("< " + min, (min - 1).ToString()));
            }
            for (int i = min; i <= max; i += step)
            {
                list.Add(new ListItem(i.ToString(session.currentVersion.CurrentNumberFormat), i.ToString()));
            }
            if (greaterthan)
            {
                list.Add(new ListItem("> " + max, (max + 1).ToString()));
            }
            return list;
        }


        /// <summary>
        /// HDL uses its own min and max but shares the total-cholesterol step; both variants end
        /// with a "&gt; max" entry.
        /// </summary>
        public List<ListItem> CholesterolExam(string unit, bool isHDL)
        {
            return (!isHDL) ? Cholesterol(unit, true, Limits.ExamCholesterolMin, Limits.ExamCholesterolMax, Limits.ExamCholesterolStep) : Cholesterol(unit, true, Limits.ExamCholesterolHDLMin, Limits.ExamCholesterolHDLMax, Limits.ExamCholesterolStep);
        }

        public List<ListItem> CholesterolGoal(string unit)
        {
            return Cholesterol(unit, false, Limits.GoalCholesterolMin, Limits.GoalCholesterolMax, Limits.GoalCholesterolStep);
        }

        /// <summary>
        /// Stored values are always on the mmol/L scale. Only the display text switches to mg/dl,
        /// converted by Converters.ToMGDL, when unit equals "mg/dl" ignoring case.
        /// </summary>
        List<ListItem> Cholesterol(string unit, bool greaterthan, double min, double max, double step)
        {
            List<ListItem> list = new List<ListItem>();
            list.Add(new ListItem("", "0"));

            bool showInmgdl = String.Compare(unit, "mg/dl", true) == 0;
            // The half-step margin keeps the last value despite floating-point drift in the summed
            // i. With step 0.1 and max 8.0, i may reach 7.9999999 or 8.0000001; either is kept,
            // while the next value, 8.1, exceeds 8.05.
            for (double i = min; i <= max + step / 2; i += step)
            {
                // Rounding to two places removes that drift before display.
                double d = Math.Round(i, 2);
                string str = "";
                if (showInmgdl)
                {
                    int iResult = Converters.ToMGDL(d);
                    str = iResult.ToString();
                }
                else
                {
                    str = d.ToString("0.0");
                }
                // The value round-trips i through current-culture text and rounds to one place. It
                // is then formatted in the current culture, so a comma-decimal culture stores
                // "5,2".
                list.Add(new ListItem(str, Math.Round(Double.Parse(i.ToString()), 1).ToString()));
            }
            if (greaterthan)
            {


                double d = max;
                string str = "";

                if (showInmgdl)
                {
                    str = Converters.ToMGDL(d).ToString();

                }
                else
                {
                    str = d.ToString("0.0");
                }

                // The label shows max, but the value is max + 1 in mmol/L. For example, max 10.0
                // gives the text "> 10.0" and the value "11".
                list.Add(new ListItem("> " + str, (max + 1).ToString()));


            }
            return list;
        }

        /// <summary>
        /// max is exclusive: Age(40, 66) yields 40 through 65. If min &gt;= max the list is empty,
        /// and unlike the other builders it never has a blank entry.
        /// </summary>
        public List<ListItem> Age(int min, int max)
        {
            List<ListItem> list = new List<ListItem>();
            for (int i = min; i < max; i++)
            {
                list.Add(new ListItem(i.ToString(), i.ToString()));
            }
            return list;
        }
    }
}
