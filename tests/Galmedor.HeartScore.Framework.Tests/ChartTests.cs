/*
 * Runs the helper Chart end to end. Each test has it write a chart image to a file, then reopens
 * that file as a Bitmap to check its size and sample a few pixel colours, and finally reads the
 * ChartLabels the call left behind. The bar test uses a bare Formula with only its two risks set.
 * The pie and progress tests use a full session from Examination.Create and take their file names
 * from that session. Colours are matched through IsNear because the bar image is a JPEG, and lossy
 * compression shifts colours a little.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using Galmedor.HeartScore.Framework.Classes;
using Galmedor.HeartScore.Framework.Helpers;
using Xunit;

namespace Galmedor.HeartScore.Framework.Tests
{
    public class ChartTests
    {
        [Fact]
        public void DrawBarChartImage_WritesJpegWithBothRisksAndLabels()
        {
            Formula formula = new Formula();
            formula.ExamRisk = 12;
            formula.GoalRisk = 3;
            Chart chart = new Chart();
            string file = Path.Combine(Path.GetTempPath(), "hs_test_bar.jpg");

            Assert.Equal(file, chart.DrawBarChartImage(file, formula, new LocalVersion()));

            using (Bitmap image = new Bitmap(file))
            {
                Assert.Equal(Chart.BAR_CHART_WIDTH, image.Width);
                Assert.Equal(Chart.BAR_CHART_HEIGHT, image.Height);
                Assert.True(image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg));
                // Pixel (100, 200) is expected inside the exam bar and pixel (300, 250) inside the
                // goal bar, each painted in the colour Misc.GetColorForRisk gives for its risk, 12
                // and 3.
                Assert.True(IsNear(image.GetPixel(100, 200), Misc.GetColorForRisk(12)));
                Assert.True(IsNear(image.GetPixel(300, 250), Misc.GetColorForRisk(3)));
            }
            Assert.Equal(2, chart.ChartLabels.Count);
            Assert.StartsWith("(1)", (string)chart.ChartLabels[1]);
            Assert.StartsWith("(2)", (string)chart.ChartLabels[2]);
        }

        [Fact]
        public void DrawPieChartImage_SharesTheFactorsAboveTheAverage()
        {
            // The patient is a man of 60 with systolic pressure 160 and cholesterol 7 who does not
            // smoke, so only pressure and cholesterol can take a share of the pie, and the two
            // labels below split it 75% to 25%.
            Session session = Examination.Create("europehigh", "Male", 60, 160, 7, 0);
            Chart chart = new Chart();

            Assert.Equal(session.FilePieChart, chart.DrawPieChartImage(session.FilePieChart, session.formula, session.currentVersion));

            using (Bitmap image = new Bitmap(session.FilePieChart))
            {
                Assert.Equal(Chart.PIE_CHART_WIDTH, image.Width);
                Assert.True(IsNear(image.GetPixel(130, 150), Color.Blue));
                Assert.True(IsNear(image.GetPixel(40, 70), Color.FromArgb(255, 206, 33)));
            }
            Assert.Equal(2, chart.ChartLabels.Count);
            Assert.Equal("(1) Systolic blood pressure (75%)", chart.ChartLabels[0]);
            Assert.Equal("(2) Total cholesterol (25%)", chart.ChartLabels[1]);
        }

        [Theory]
        [InlineData("risk")]
        [InlineData("examBMI")]
        public void DrawProgressChartImage_DrawsTheGoalAndEachExamination(string column)
        {
            Session session = Examination.Create("europehigh", "Male", 60, 160, 7, 1);
            DataTable table = new DataTable();
            table.Columns.Add("examDate", typeof(DateTime));
            table.Columns.Add("risk", typeof(double));
            table.Columns.Add("goalRisk", typeof(double));
            table.Columns.Add("ExamHeight", typeof(int));
            table.Columns.Add("ExamWeight", typeof(int));
            table.Columns.Add("examBMI", typeof(double));
            // Two examinations a year apart, the second with lower risk, weight and BMI; goalRisk
            // stays at 5 in both.
            table.Rows.Add(new DateTime(2025, 6, 1), 20.0, 5.0, 170, 95, 32.9);
            table.Rows.Add(new DateTime(2026, 6, 1), 12.0, 5.0, 170, 90, 31.1);
            string file = session.getProgressChartFile(column);
            Chart chart = new Chart();

            Assert.Equal(file, chart.DrawProgressChartImage(file, table, session.formula, session.currentVersion, column, column));

            int orange = 0, green = 0;
            using (Bitmap image = new Bitmap(file))
            {
                Assert.Equal(600, image.Width);
                Assert.Equal(300, image.Height);
                // Every second pixel in each direction is sampled, a quarter of the image, so more
                // than 50 hits means each colour covers roughly 200 pixels or more.
                for (int x = 0; x < image.Width; x += 2)
                {
                    for (int y = 0; y < image.Height; y += 2)
                    {
                        orange += IsNear(image.GetPixel(x, y), Color.Orange) ? 1 : 0;
                        green += IsNear(image.GetPixel(x, y), Color.LightGreen) ? 1 : 0;
                    }
                }
            }
            Assert.True(orange > 50);
            Assert.True(green > 50);
        }

        /// <summary>
        /// Alpha is ignored, and red, green and blue must each differ by less than 40: (230, 190,
        /// 60) is near (255, 206, 33), as 25, 16 and 27 are all under 40.
        /// </summary>
        private static bool IsNear(Color a, Color b)
        {
            return System.Math.Abs(a.R - b.R) < 40 && System.Math.Abs(a.G - b.G) < 40 && System.Math.Abs(a.B - b.B) < 40;
        }
    }
}
