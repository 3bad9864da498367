/*
 * Checks that DMON text parses into a DMONTable of typed values, nested tables, tuples and
 * included files, and that a table copies to and from the public fields of a plain class. The
 * tests change process-wide state, namely CurrentCulture and DMON.includePaths. Each test sets the
 * values it relies on before it parses.
 */
using System.Globalization;
using System.IO;
using Xunit;

namespace Festival.Tests
{
    /// <summary>
    /// DMON text parsed into tables, and tables to and from objects.
    /// </summary>
    public class DmonTests
    {
        /// <summary>
        /// The last test's text uses these four field names as keys, and its assertions expect
        /// values to be matched to fields by name in both directions.
        /// </summary>
        class Settings
        {
            public string title;
            public int count;
            public float ratio;
            public bool flag;
        }

        [Fact]
        public void ParsesTablesValuesArraysStackedTablesAndIncludes()
        {
            // With "," as the decimal separator and "." as the group separator, float.Parse("1.5")
            // under this culture gives 15. The ratio and time checks below would fail if the
            // parser followed the current culture.
            CultureInfo commaDecimals = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            commaDecimals.NumberFormat.NumberDecimalSeparator = ",";
            commaDecimals.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = commaDecimals;
            string folder = Directory.CreateTempSubdirectory("dmon").FullName;
            File.WriteAllText(Path.Combine(folder, "part.dmon"), "inner = 5\n");
            // The first search path does not exist, so part.dmon can only be found in the second.
            // A missing entry must not stop the search.
            DMON.includePaths = new[] { Path.Combine(folder, "missing"), folder };
            string text = string.Join("\n",
                "// a comment",
                "title = \"Festival\"",
                "letter = 'xy'",
                "count = 42",
                "neg = -7",
                "big = 3000000000",
                "ratio = 1.5",
                "flag = TRUE",
                "list = [1, 2, 3]",
                "actionGroup {",
                "    idle = (anim : \"idle_peek\", time : 1.2)",
                "    *repeat = 10",
                "}",
                "extra = include part.dmon",
                "extra {",
                "    more = 2",
                "}");

            DMONTable<object> table = new DMON().Parse(text);

            Assert.Equal("Festival", table["title"].ExtractValue());
            // A single-quoted value comes back as a char holding only its first character.
            Assert.Equal('x', table["letter"].ExtractValue());
            Assert.Equal(42, table["count"].ExtractValue());
            Assert.Equal(-7, table["neg"].ExtractValue());
            // 3000000000 is above int.MaxValue (2147483647), so it comes back as a ulong, while -7
            // stays an int.
            Assert.Equal(3000000000UL, table["big"].ExtractValue());
            Assert.Equal(1.5f, table["ratio"].ExtractValue());
            Assert.Equal(true, table["flag"].ExtractValue());
            Assert.Equal(new object[] { 1, 2, 3 }, table["list"].ExtractValue());
            DMONTable<object> group = table["actionGroup"];
            // Only idle is counted here. The starred *repeat line does not add a second entry to
            // the group.
            Assert.Equal(1, group.Count);
            // A parenthesised list of name : value pairs reads as a table indexed by those names.
            Assert.Equal("idle_peek", group["idle"]["anim"].ExtractValue());
            Assert.Equal(1.2f, group["idle"]["time"].ExtractValue());
            // The included file and the later extra block both fill the same extra table rather
            // than replacing one another.
            Assert.Equal(5, table["extra"]["inner"].ExtractValue());
            Assert.Equal(2, table["extra"]["more"].ExtractValue());
            // There are ten keys: title, letter, count, neg, big, ratio, flag, list, actionGroup
            // and extra. The comment line adds nothing, and extra counts once although it appears
            // twice.
            Assert.Equal(10, table.Count);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void MissingIncludeFileIsReported()
        {
            DMON.includePaths = new string[0];
            // With no include paths the file cannot be found, and the thrown message must name it.
            System.Exception ex = Assert.Throws<System.Exception>(() => new DMON().Parse("a = include nowhere.dmon"));
            Assert.Contains("nowhere.dmon", ex.Message);
        }

        [Fact]
        public void TablesFillObjectsAndObjectsFillTables()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            DMONTable<object> table = new DMON().Parse("title = \"Fest\"\ncount = 7\nratio = 0.5\nflag = false\n");
            Settings read = new Settings();
            table.ToClass(read);
            Assert.Equal("Fest", read.title);
            Assert.Equal(7, read.count);
            Assert.Equal(0.5f, read.ratio);
            Assert.False(read.flag);

            DMONTable<object> written = new DMONTable<object>();
            written.FromClass(new Settings { title = "Out", count = 3, ratio = 2f, flag = true });
            // One entry is written for each of the four Settings fields.
            Assert.Equal(4, written.Count);
            Assert.Equal("Out", written["title"].ExtractValue());
            Assert.Equal(3, written["count"].ExtractValue());
            Assert.Equal(true, written["flag"].ExtractValue());
        }
    }
}
