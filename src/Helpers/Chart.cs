/*
 * Renders heart-risk results as JPEG chart images with ChartFX Lite. There are three charts: a pie
 * of how far blood pressure, cholesterol and smoking push risk above the risk chart's averages, a
 * stacked bar comparing current and goal risk, and a line chart of one measurement across past
 * examinations against its goal. Each public Draw...Image method builds its chart with a private
 * builder, then paints and saves it through saveChart, returning the file path on success or an
 * empty string on failure. Every builder first replaces ChartLabels with a new list, so callers
 * read ChartLabels after a draw call and before the next one on the same instance.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections;
using SoftwareFX.ChartFX.Lite;
using System.Drawing.Imaging;
using System.Drawing;

namespace Galmedor.HeartScore.Framework.Helpers
{
    public class Chart
    {
        #region ConstDefine
        public const string EXT = ".jpg";

        public const int PIE_CHART_WIDTH = 400;
        public const int PIE_CHART_HEIGHT = 300;
        public const int BAR_CHART_WIDTH = 400;
        public const int BAR_CHART_HEIGHT = 300;
        #endregion

        /// <summary>
        /// Numbered captions for the last chart built. The pie chart keys them 0, 1, 2 by slot, the
        /// bar chart uses keys 1 and 2, and the progress chart leaves the list empty. Each value
        /// starts with the same "(n)" marker shown on the chart's point legend, so a caption like
        /// "(1) &lt;sbp label&gt; (62%)" can be matched to its slice.
        /// </summary>
        public SortedList ChartLabels;

        /// <summary>
        /// Wraps a marker in parentheses: "2" becomes "(2)". The same text is used on the chart
        /// legend and in ChartLabels so the two line up.
        /// </summary>
        private string FormatLedgendLabel(string value)
        {
            return "(" + value + ")";
        }

        /// <summary>
        /// Speichert das als Datatable an die Funktion übergebene Grafikobjekt als jpg ab.
        /// </summary>
        /// <param name="filePath">Der Dateiname + absolute Pfad</param>
        /// <param name="dt">Die Daten um die Grafik zu erstellen</param>
        /// <param name="currentFormula">Die aktuelle Formel aus dem HS</param>
        /// <param name="currentVersion">Die Version => Sprache !!!</param>
        /// <param name="yColumnName">Y Spaltenname für die Werte</param>
        /// <param name="title">Titel der für das Chart angezeigt werden soll</param>
        /// <returns></returns>
        public string DrawProgressChartImage(string filePath, DataTable dt, Formula currentFormula, LocalVersion currentVersion, string yColumnName, string title)
        {
            // An empty string is the failure result for callers; it stays empty unless saveChart
            // reports success.
            string back = string.Empty;
            // The using disposes the chart after saving. An exception from the builder, such as an
            // unrecognised yColumnName, is not caught here, because only saveChart catches
            // exceptions.
            using (SoftwareFX.ChartFX.Lite.Chart chart = drawProgressChart(dt, currentFormula, currentVersion, yColumnName, title))
            {
                if (saveChart(filePath, chart))
                    back = filePath;
            }
            return back;
        }
        public string DrawPieChartImage(string filePath, Formula formula, LocalVersion currentVersion)
        {
            string back = string.Empty;
            // drawPieChart returns null when no factor lies above its average. The using skips
            // disposal on null, and saveChart then fails on chart1.Width inside its try, so this
            // returns an empty string and writes no file.
            using (SoftwareFX.ChartFX.Lite.Chart chart = drawPieChart(formula, currentVersion))
            {
                if (saveChart(filePath, chart))
                    back = filePath;
            }
            return back;
        }
        public string DrawBarChartImage(string filePath, Formula formula, LocalVersion currentVersion)
        {
            string back = string.Empty;
            // The bar builder always returns a chart, so an empty result here means only that
            // painting or saving failed.
            using (SoftwareFX.ChartFX.Lite.Chart chart = drawBarChart(formula, currentVersion))
            {
                if (saveChart(filePath, chart))
                    back = filePath;
            }
            return back;
        }
        /// <summary>
        /// Erstellt ein Tortendiagram mit der absoluten Aufteilung
        /// des Risikos nach CHD, Sysolischer Blutdruck und Raucher
        /// </summary>
        /// <param name="formula">Die aktuelle Formel aus dem HS</param>
        /// <param name="currentVersion">Die Version => Sprache !!!</param>
        /// <returns>Die Grafik</returns>
        private SoftwareFX.ChartFX.Lite.Chart drawPieChart(Formula formula, LocalVersion currentVersion)
        {
            // A fresh list per call, so captions from an earlier chart never mix with these.
            ChartLabels = new SortedList();

            SoftwareFX.ChartFX.Lite.Chart chart1 = new SoftwareFX.ChartFX.Lite.Chart();

            // Wir bestimmen aufgrund der Exam Daten und dem Average Outline welche Daten im Tortendia angezeigt werden sollen
            // Falls der Wert == average, wird er NICHT = 0 gesetzt sondern einfach nicht im diag eingeblendet
            double examSbp = formula.ExamSbp;
            double examCholesterol = formula.ExamCholesterol;
            double examSmoker = formula.ExamSmoker;

            chart1.Title[0].Text = currentVersion.Translate("distribution");
            chart1.Gallery = Gallery.Pie;
            chart1.Chart3D = true;
            chart1.BackColor = Color.White;
            chart1.RightGap = chart1.BottomGap = chart1.LeftGap = chart1.TopGap = 0;
            chart1.Width = PIE_CHART_WIDTH;
            chart1.Height = PIE_CHART_HEIGHT;
            chart1.ToolBar = false;
            chart1.LegendBox = true;

            // Opens a one-point data set first so that the three point colours below can be
            // assigned; the data is reopened later with the real number of slices.
            chart1.OpenData(COD.Values, 1, 1);
            double total = 0;

            // Counts the factors that contribute; after the three checks it becomes the number of
            // slices.
            int index = 0;
            double sbpPart = 0;
            // Only the excess over the risk chart's average counts, weighted by the CHD beta. For
            // example, examSbp 160, average 120 and beta 0.02 give sbpPart 0.8. At or below the
            // average the factor is left out of the pie rather than shown as zero.
            if (examSbp > currentVersion.CurrentRiskChart.Average.DisplaySbp)
            {
                sbpPart = examSbp - currentVersion.CurrentRiskChart.Average.DisplaySbp;
                sbpPart = sbpPart * currentVersion.CurrentRiskChart.Betas.ChdSbp;

                total += sbpPart;

                index++;
            }

            double cholesterolPart = 0;
            // Same rule for cholesterol. For example, 6.5 against an average of 5.5 with beta 0.5
            // gives cholesterolPart 0.5.
            if (examCholesterol > currentVersion.CurrentRiskChart.Average.DisplayCholesterol)
            {
                cholesterolPart = examCholesterol - currentVersion.CurrentRiskChart.Average.DisplayCholesterol;
                cholesterolPart = cholesterolPart * currentVersion.CurrentRiskChart.Betas.ChdCholesterol;

                total += cholesterolPart;

                index++;
            }

            double smokerPart = 0;
            // Smoking counts only when ExamSmoker is exactly 1, and then contributes the bare
            // smoker beta.
            if (examSmoker == 1)
            {
                smokerPart = examSmoker;
                smokerPart = smokerPart * currentVersion.CurrentRiskChart.Betas.ChdSmoker;

                total += smokerPart;

                index++;
            }

            // Colours attach to slot positions, not to factors. Because slots are packed below,
            // cholesterol takes slot 0 and is drawn blue when blood pressure does not contribute.
            chart1.Point[0].Color = Color.Blue;
            chart1.Point[1].Color = Color.FromArgb(255, 206, 33); //Naja ein Orange :-/
            chart1.Point[2].Color = Color.Red;

            // Die Werte besorgen
            if (total == 0)
            {
                // With nothing above average the chart is disposed here and null is returned; the
                // public wrapper turns that into an empty string.
                chart1.Dispose();
                return null;
            }

            // The point count equals the number of contributing factors, from 1 to 3.
            chart1.OpenData(COD.Values, 1, index);

            // index is reused as the next free slot, so shown factors fill slots from 0 upward and
            // get the markers (1), (2) and so on in that order.
            index = 0;
            double percent = 0;
            if (sbpPart > 0)
            {
                // Each share is a percentage of total. With sbpPart 0.8 and cholesterolPart 0.5,
                // total is 1.3 and blood pressure gets about 61.5, displayed as "62%" by the "0"
                // format. The float cast narrows the value before it is stored.
                percent = (float)((100 * sbpPart) / total);
                chart1.Value[0, index] = percent;
                chart1.SerLeg[index] = currentVersion.Translate("sbpLabel") + " (" + percent.ToString("0") + "%)";
                chart1.Legend[index] = FormatLedgendLabel((index + 1).ToString());
                ChartLabels.Add(index, FormatLedgendLabel((index + 1).ToString()) + " " + chart1.SerLeg[index]);
                index++;
            }

            if (cholesterolPart > 0)
            {
                percent = (float)((100 * cholesterolPart) / total);
                chart1.Value[0, index] = percent;
                chart1.SerLeg[index] = currentVersion.Translate("cholesterolLabel") + " (" + percent.ToString("0") + "%)";
                chart1.Legend[index] = FormatLedgendLabel((index + 1).ToString());
                ChartLabels.Add(index, FormatLedgendLabel((index + 1).ToString()) + " " + chart1.SerLeg[index]);
                index++;
            }

            if (smokerPart > 0)
            {
                percent = (float)((100 * smokerPart) / total);
                chart1.Value[0, index] = percent;
                chart1.SerLeg[index] = currentVersion.Translate("smokerLabel") + " (" + percent.ToString("0") + "%)";
                chart1.Legend[index] = FormatLedgendLabel((index + 1).ToString());
                ChartLabels.Add(index, FormatLedgendLabel((index + 1).ToString()) + " " + chart1.SerLeg[index]);
                index++;
            }

            // Closing the data commits the values set since OpenData.
            chart1.CloseData(COD.Values);

            return chart1;
        }
        /// <summary>
        /// Erstellt ein Balkendiagram mit dem aktuellen Risiko und dem Ziel! Bei Leben soll's das aktuelle Risiko sein
        /// </summary>
        /// <param name="formula">Die aktuelle Formel aus dem HS</param>
        /// <param name="currentVersion">Die Version => Sprache !!!</param>
        /// <returns>Die Grafik</returns>
        public SoftwareFX.ChartFX.Lite.Chart drawBarChart(Formula formula, LocalVersion currentVersion)
        {
            // Fresh captions, keyed 1 and 2 to match the "(1)" and "(2)" legend markers.
            ChartLabels = new SortedList();

            SoftwareFX.ChartFX.Lite.Chart chart1 = new SoftwareFX.ChartFX.Lite.Chart();

            chart1.Title[0].Text = currentVersion.Translate("risk");
            chart1.Gallery = Gallery.Bar;
            chart1.BackColor = System.Drawing.Color.White;
            chart1.Chart3D = true;

            // Stacking, together with each bar living in its own series, lets the current and goal
            // bars take separate colours from Misc.GetColorForRisk.
            chart1.Stacked = Stacked.Normal;

            chart1.AxisY.LabelsFormat.Format = AxisFormat.Number;
            chart1.AxisY.LabelsFormat.CustomFormat = "0";

            chart1.PointLabels = true;
            chart1.PointLabelColor = Color.White;

            //1. bestimmen wir den ersten Balken mit dem Risiko 
            chart1.Series[0].Color = Misc.GetColorForRisk(formula.ExamRisk);

            //1a. bestimmen wir den zweiten Balken mit dem Risiko 
            chart1.Series[1].Color = Misc.GetColorForRisk(formula.GoalRisk);

            // The cast truncates, so a goal risk of 12.7 with a lower exam risk gives maxRisk 12.
            int maxRisk = formula.GoalRisk > formula.ExamRisk ? (int)formula.GoalRisk : (int)formula.ExamRisk;

            // Two series by two points: series 0 holds the exam risk at point 0 and series 1 holds
            // the goal risk at point 1, while the other two cells are filled with -1.
            chart1.OpenData(COD.Values, 2, 2);
            chart1.Value[1, 1] = formula.GoalRisk;
            chart1.Value[0, 0] = formula.ExamRisk;
            chart1.Value[0, 1] = -1;
            chart1.Value[1, 0] = -1;
            chart1.CloseData(COD.Values);

            chart1.AxisY.Min = 0;
            // Integer division rounds the axis up to the next multiple of 5 strictly above
            // maxRisk: 12 gives 15, 10 also gives 15, and 4 gives 5.
            chart1.AxisY.Max = (maxRisk / 5 + 1) * 5; //Wert = Aktiv! Ziel
            chart1.LegendBox = false;

            chart1.Legend[0] = FormatLedgendLabel("1");
            chart1.Legend[1] = FormatLedgendLabel("2");

            string text = "";
            string text1 = "";

            text = currentVersion.Translate("graphColumnCurrent");
            // The translated text carries a %ExamRisk% placeholder; an exam risk of 7 puts "7%" in
            // its place.
            text = text.Replace("%ExamRisk%", formula.ExamRisk + "%");

            // The goal figure is shown only when the goal is below the current risk. Otherwise a
            // fixed translated text without numbers is used.
            if (formula.ExamRisk > formula.GoalRisk)
            {
                text1 = currentVersion.Translate("graphColumnGoal1");
                text1 = text1.Replace("%GoalRisk%", formula.GoalRisk + "%");
            }
            else
            {
                text1 = currentVersion.Translate("graphColumnGoal2");
            }

            ChartLabels.Add(1, FormatLedgendLabel("1") + " " + text);
            ChartLabels.Add(2, FormatLedgendLabel("2") + " " + text1);

            chart1.AxisY.LabelsFormat.Decimals = 0;

            chart1.AxisY.Gridlines = true;

            chart1.Width = BAR_CHART_WIDTH;
            chart1.Height = BAR_CHART_HEIGHT;

            return chart1;
        }
        /// <summary>
        /// Erstellt eine Liniengrafik, welche die Veränderung der Risiken anzeigt
        /// </summary>
        /// <param name="dt">where the data is stored</param>
        /// <param name="currentFormula">Die aktuelle Formel aus dem HS</param>
        /// <param name="currentVersion">Die Version => Sprache !!!</param>
        /// <param name="yColumnName">the type of information we are displaying</param>
        /// <returns>Die Grafik</returns>
        private SoftwareFX.ChartFX.Lite.Chart drawProgressChart(DataTable dt, Formula currentFormula, LocalVersion currentVersion, string yColumnName, string title)
        {
            // Left empty by this builder but still reset, so ChartLabels never shows captions from
            // an earlier pie or bar chart.
            ChartLabels = new SortedList();
            SoftwareFX.ChartFX.Lite.Chart chart1 = new SoftwareFX.ChartFX.Lite.Chart();

            if (title != null)
                chart1.Title[0].Text = title;

            chart1.Gallery = Gallery.Lines;
            chart1.BackColor = Color.White;
            // Series 0 carries the goal line and series 1 the examination values, matching the two
            // SerLeg captions below.
            chart1.Series[0].Color = Color.Orange;
            chart1.Series[1].Color = Color.LightGreen;
            chart1.Width = 600;
            chart1.Height = 300;
            chart1.SerLegBox = true;

            chart1.SerLeg[0] = currentVersion.Translate("goalLabel");
            chart1.SerLeg[1] = currentVersion.Translate("examinationLabel");

            chart1.AxisY.LabelsFormat.Decimals = 0;
            chart1.AxisX.Gridlines = true;
            chart1.AxisY.Gridlines = true;
            chart1.LineWidth = 3;
            chart1.InsideColor = Color.WhiteSmoke;

            chart1.AxisX.Title.Text = currentVersion.Translate("dateExamen");

            bool cvtToMGDL = false;

            string columnName = string.Empty;

            DataRow[] rows = null;
            float maxValue = 0;

            // BMI charts need two extra series for the reference values written in the loop.
            int numSeries = 2;
            if (yColumnName == "examBMI")
                numSeries = 4;
            
            // Each case picks the goal column name, the axis title and the rows to plot. Rows with
            // a null or zero measurement are dropped for blood pressure, cholesterol and HDL, and
            // BMI requires both height and weight. Smoker and risk keep every row.
            switch (yColumnName)
            {
                case "examSbp":
                    {
                        columnName = "GoalSBP";
                        chart1.AxisY.Title.Text = "mmHg";
                        rows = dt.AsEnumerable().Where(r => r.Field<short?>("ExamSbp") != null && r.Field<short?>("ExamSbp") != 0).ToArray();
                    } break;
                case "examCholesterol":
                    {
                        // The unit comparison ignores case. When it is mg/dl, both the exam values
                        // and the goal are converted with Converters.ToMGDL.
                        if (string.Compare(currentVersion.DefaultCholesterolUnit, "mg/dl", true) == 0)
                        {
                            cvtToMGDL = true;
                            chart1.AxisY.Title.Text = "mg/dl";
                        }
                        else
                        {
                            chart1.AxisY.Title.Text = "mmol/L";
                        }

                        columnName = "GoalCholesterol";
                        rows = dt.AsEnumerable().Where(r => r.Field<double?>("ExamCholesterol") != null && r.Field<double?>("ExamCholesterol") != 0).ToArray();
                    } break;
                case "examSmoker":
                    {
                        columnName = "GoalSmoker";
                        chart1.AxisY.Title.Text = String.Format("0 = {0}, 1 = {1}", currentVersion.Translate("no"), currentVersion.Translate("yes"));
                        rows = dt.AsEnumerable().ToArray();
                    } break;
                case "risk":
                    {
                        columnName = "goalRisk";
                        chart1.AxisY.Title.Text = "%";
                        rows = dt.AsEnumerable().ToArray();
                    } break;
                case "examHDL":
                    {
                        if (string.Compare(currentVersion.DefaultCholesterolUnit, "mg/dl", true) == 0)
                        {
                            cvtToMGDL = true;
                            chart1.AxisY.Title.Text = "mg/dl";
                        }
                        else
                        {
                            chart1.AxisY.Title.Text = "mmol/L";
                        }

                        columnName = "GoalHDL";
                        rows = dt.AsEnumerable().Where(r => r.Field<double?>("ExamHDL") != null && r.Field<double?>("ExamHDL") != 0).ToArray();
                    } break;
                case "examBMI":
                    {
                        columnName = "GoalBMI";
                        chart1.AxisY.Title.Text = "";
                        rows = dt.AsEnumerable().Where(r => r.Field<int?>("ExamHeight") != null && r.Field<int?>("ExamHeight") != 0 && r.Field<int?>("ExamWeight") != null && r.Field<int?>("ExamWeight") != 0).ToArray();
                    } break;
                // An unrecognised yColumnName leaves rows null and columnName empty, so the Count
                // call below throws.
                default:
                    break;
            }

            // One point per kept row, in the table's row order.
            chart1.OpenData(COD.Values, numSeries, rows.Count());

            for (int i = 0; i < rows.Count(); i++)
            {
                // examDate is parsed from its string form using the current culture, then
                // formatted with the translated localDateFormat as the x-axis label.
                DateTime dt1 = DateTime.Parse(rows[i]["examDate"].ToString());

                string label = dt1.ToString(currentVersion.Translate("localDateFormat"));
                chart1.Legend[i] = label;

                float value = 0;
                // A DBNull measurement is plotted as 0. The row filters above prevent that only
                // for the columns they actually check.
                if (rows[i][yColumnName] is DBNull)
                    value = 0;
                else if (cvtToMGDL)
                    value = Converters.ToMGDL(Convert.ToSingle(rows[i][yColumnName]));
                else
                    value = Convert.ToSingle(rows[i][yColumnName]);

                chart1.Value[1, i] = value;

                if (value > maxValue)
                    maxValue = value;

                // Every recognised case sets a column name, so a goal point is written for each
                // row.
                if (columnName.Length > 0)
                {
                    value = 0;
                    // Only the risk chart can take a per-row goal from the table, when the
                    // goalRisk column exists and the row has a value. Every other case, and a risk
                    // row without a value, falls back to the current formula's goal, which draws a
                    // flat line.
                    if (yColumnName == "risk" && dt.Columns.Contains(columnName) && rows[i][columnName] != DBNull.Value)
                    {
                        value = Convert.ToSingle(rows[i][columnName]);
                    }
                    else
                    {
                        switch (yColumnName)
                        {
                            case "examSbp":
                                value = Convert.ToSingle(currentFormula.GoalSbp);
                                break;
                            case "examCholesterol":
                                {
                                    if (cvtToMGDL)
                                        value = Converters.ToMGDL(Convert.ToSingle(currentFormula.GoalCholesterol));
                                    else
                                        value = Convert.ToSingle(currentFormula.GoalCholesterol);
                                } break;
                            case "examSmoker":
                                value = Convert.ToSingle(currentFormula.GoalSmoker);
                                break;
                            case "risk":
                                value = Convert.ToSingle(currentFormula.GoalRisk);
                                break;
                            case "examHDL":
                                {
                                    if (cvtToMGDL)
                                        value = Converters.ToMGDL(Convert.ToSingle(currentFormula.GoalHDL));
                                    else
                                        value = Convert.ToSingle(currentFormula.GoalHDL);
                                } break;
                            case "examBMI":
                                value = Convert.ToSingle(currentFormula.GoalBMI); break;

                            default:
                                break;
                        }
                    }

                    chart1.Value[0, i] = value;

                    // BMI charts add constant series at 25 (orange area) and 20 (white area).
                    // These are the bounds GetAdviceObesityClass uses for its normal-weight band,
                    // 20 ≤ BMI < 25. The series setup repeats for each row and is guarded by the
                    // series count.
                    if (yColumnName == "examBMI")
                    {
                        chart1.Value[3, i] = 20;
                        chart1.Value[2, i] = 25;
                        if (chart1.Series.Count > 3)
                        {
                            chart1.Series[2].Gallery = Gallery.Area;
                            chart1.Series[3].Gallery = Gallery.Area;
                            chart1.Series[3].Color = Color.White;
                            chart1.Series[2].Color = Color.Orange;
                        }
                    }

                    // maxValue covers both exam and goal points, so neither line is clipped by the
                    // axis maximum set below.
                    if (value > maxValue)
                        maxValue = value;
                }
            }

            chart1.CloseData((COD)(-1));

            chart1.RecalcScale();

            // The smoker chart keeps the scale from RecalcScale. Other charts get Ceiling(maxValue
            // + 1): 7.2 gives 9 and 140 gives 141.
            if (yColumnName != "examSmoker")
                chart1.AxisY.Max = Math.Ceiling(maxValue + 1);

            return chart1;
        }
        /// <summary>
        /// Paints the chart at its own size into a bitmap and writes a JPEG. Any exception,
        /// including one from a null chart, yields false, and the bitmap and graphics are disposed
        /// by the using blocks.
        /// </summary>
        private bool saveChart(string imageFile, SoftwareFX.ChartFX.Lite.Chart chart1)
        {
            try
            {
                using (Bitmap bitMap = new Bitmap(chart1.Width, chart1.Height))
                using (Graphics g = Graphics.FromImage(bitMap))
                {
                    // 4 = Display. It indicates that it is sent to the output screen for the user to see.
                    chart1.Paint(g, new Rectangle(0, 0, bitMap.Width, bitMap.Height), SoftwareFX.ChartFX.Lite.Base.PaintFlags.Display);

                    // Encoder-Eigenschaften (Qualität) verwenden
                    System.Drawing.Imaging.Encoder ienc = System.Drawing.Imaging.Encoder.Quality;

                    EncoderParameters ep = new EncoderParameters(1);

                    // Quality 90 on the 0–100 JPEG quality scale.
                    EncoderParameter qualitaetsstufe = new EncoderParameter(ienc, 90L);

                    ep.Param[0] = qualitaetsstufe;

                    // The encoder is looked up by MIME type among those installed with GDI+.
                    bitMap.Save(imageFile, GetEncoderInfo("image/jpeg"), ep);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Linear search over the installed image encoders; returns the first one whose MimeType
        /// matches exactly, or null if none does.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }
    }
}
