/*
 * Checks that the Windows Lists reads named value lists and name-value pairs from the test
 * configuration. An unknown name gives one empty item and no pairs.
 */
using System.Collections.Specialized;
using Galmedor.HeartScore.Windows.Classes;
using Xunit;

namespace Galmedor.HeartScore.Framework.Tests
{
    public class WindowsListsTests
    {
        [Fact]
        public void CsvValues_ReadsTheNamedListFromTheConfiguration()
        {
            StringCollection items = Lists.CsvValues("Colours");
            // The pairs in this list are read with ';' as the separator.
            NameValueCollection pairs = Lists.CsvValuePairs("ColourCodes", ';');

            Assert.Equal(new[] { "red", "green", "blue" }, new[] { items[0], items[1], items[2] });
            Assert.Equal(3, items.Count);
            Assert.Equal("#f00", pairs["red"]);
            Assert.Equal("#0f0", pairs["green"]);
            Assert.Equal(2, pairs.Count);
        }

        [Fact]
        public void CsvValues_UnknownName_GivesOneEmptyItemAndNoPair()
        {
            StringCollection items = Lists.CsvValues("NoSuchList");

            Assert.Equal("", Assert.Single(items));
            Assert.Empty(Lists.CsvValuePairs("NoSuchList"));
        }
    }
}
