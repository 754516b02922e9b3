/*
 * Checks the choice lists that Lists builds from one examination session. Pairs flattens each list
 * into "Display=Value" text, so a single comparison checks the labels, the values and their order.
 * The numeric lists begin with an empty entry of value 0 and can end in open-ended entries.
 */
using System.Collections.Generic;
using System.Linq;
using Galmedor.HeartScore.Framework.Classes;
using Xunit;

namespace Galmedor.HeartScore.Framework.Tests
{
    public class ListsTests
    {
        private readonly Lists lists = new Lists(Examination.Create("europehigh", "Male", 60, 160, 7, 1));

        private static string Pairs(List<ListItem> items)
        {
            return string.Join(",", items.Select(i => i.Display + "=" + i.Value));
        }

        [Fact]
        public void ChoiceLists_AreTranslated()
        {
            Assert.Equal("No=0,Yes=1", Pairs(lists.YesNo()));
            Assert.Equal("Male=Male,Female=Female", Pairs(lists.Sex()));
            Assert.Equal("Europe (high-risk countries)=europehigh,France=france", Pairs(lists.Models()));
        }

        [Fact]
        public void SbpLists_StepFromMinToMax()
        {
            List<ListItem> exam = lists.SBPExam();

            // The list is one empty entry, then 100 to 180 in steps of 2 (41 entries), then ">
            // 180", so 1 + 41 + 1 = 43. Index 41 is 100 + 40 × 2 = 180.
            Assert.Equal(43, exam.Count);
            Assert.Equal("=0", Pairs(exam.Take(1).ToList()));
            Assert.Equal("100=100,102=102", Pairs(exam.Skip(1).Take(2).ToList()));
            Assert.Equal("180=180,> 180=181", Pairs(exam.Skip(41).ToList()));
            Assert.Equal("=0,120=120,125=125,130=130,135=135,140=140", Pairs(lists.SBPGoal()));
        }

        [Fact]
        public void CholesterolLists_ShowTheUnitAskedAndKeepMmolValues()
        {
            List<ListItem> mmol = lists.CholesterolExam("mmol/L", false);
            List<ListItem> mgdl = lists.CholesterolExam("mg/dl", false);

            // The unit changes only Display: 3 shows as 105 in mg/dl but keeps Value 3. The top
            // open entry holds 9 in both units, so the two lists have the same length.
            Assert.Equal(mmol.Count, mgdl.Count);
            Assert.Equal("3.0=3,3.1=3.1", Pairs(mmol.Skip(1).Take(2).ToList()));
            Assert.Equal("> 8.0=9", Pairs(mmol.Skip(mmol.Count - 1).ToList()));
            Assert.Equal("105=3,109=3.1", Pairs(mgdl.Skip(1).Take(2).ToList()));
            Assert.Equal("> 305=9", Pairs(mgdl.Skip(mgdl.Count - 1).ToList()));
            // With true, the list starts at 0.7 instead of 3.0.
            Assert.Equal("0.7=0.7", Pairs(lists.CholesterolExam("mmol/L", true).Skip(1).Take(1).ToList()));
            Assert.Equal("=0,3.0=3,3.5=3.5,4.0=4,4.5=4.5,5.0=5", Pairs(lists.CholesterolGoal("mmol/L")));
        }

        [Fact]
        public void HeightAndWeightLists_HaveBothOpenEnds()
        {
            List<ListItem> height = lists.Height();
            List<ListItem> weight = lists.Weight();

            // Each open end sits one step outside the range: "< 140" holds 139 and "> 190" holds
            // 191, so neither equals a real listed value.
            Assert.Equal("=0,< 140=139,140=140", Pairs(height.Take(3).ToList()));
            Assert.Equal("190=190,> 190=191", Pairs(height.Skip(height.Count - 2).ToList()));
            // An empty entry, the lower open end, 161 steps up to 200, and "> 200".
            Assert.Equal(1 + 1 + 161 + 1, weight.Count);
            Assert.Equal("> 200=201", Pairs(weight.Skip(weight.Count - 1).ToList()));
        }
    }
}
