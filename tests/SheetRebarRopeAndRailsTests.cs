/*
 * Covers table-based screens. Each paid run buys, then picks family, entry and table row with
 * three menu steps, applies the test's picks and typed values, and finally calculates and shows.
 * Pick sets an item's dropdown to the given option index. The wire rope test runs unpaid and
 * spells out its own steps.
 */
using Xunit;

namespace Tests
{
    /// <summary>Screens 68 (profiled sheet), 71 (rebar), 73 (wire rope), 74, 75, 76 (rails) and 78 (U-section), each opened on a size of its table.</summary>
    public class SheetRebarRopeAndRailsTests
    {
        const string Result = "Canvas/MainContainer/BottomContainer/Label1: ";
        /// <summary>
        /// Used as the fixed closing step of PaidRun and also inside tests that calculate more than
        /// once.
        /// </summary>
        const string Calculate = "click Canvas/MainContainer/CalculateBtn";

        static string Pick(int item, int option) { return "pick " + App.Item(item) + "/Dropdown " + option; }

        static string PaidRun(int family, int entry, int row, params string[] steps)
        {
            // The test's own steps come before the closing calculate, wait and show, so their
            // values are in place when it runs.
            return new App().Paid().Run(App.Steps(App.Buy, App.Menu(family), App.Menu(entry), App.Menu(row), steps, Calculate, "wait 1", "show"));
        }

        [Fact]
        public void ProfiledSheetLooksUpTheUltimateMomentBetweenTabulatedThicknesses()
        {
            // Thickness 65 is calculated and shown first, and 45 is typed only afterwards. The
            // closing calculation of PaidRun therefore reports that 45 lies outside 50 to 80 mm.
            string output = PaidRun(5, 0, 5, Pick(16, 1), App.Type(17, "65"), Calculate, "wait 1", "show", App.Type(17, "45"));
            Assert.Contains(App.Item(0) + "/Label: YXB51-155-620(S)", output);
            Assert.Contains(Result + "查表得Mr=23.70kN·m", output);
            Assert.Contains(Result + @"无法查询到极限弯矩\n该类型压型钢板的混凝土计算厚度\n须在50和80mm之间", output);
        }

        [Fact]
        public void RebarShiftsTheInertiaOfItsRoundSection()
        {
            string output = PaidRun(6, 0, 3, Pick(15, 2), App.Type(17, "5"));
            Assert.Contains(App.Item(3) + "/Label: 1.13", output);
            Assert.Contains(Result + @"Ix'=Ix+Ac²\n=28.38cm^4", output);
        }

        [Fact]
        public void WireRopeGivesWeightAndBreakingForceOfTheChosenCoreAndGrade()
        {
            // Runs without Paid or Buy, with three menu steps and its own calculate, wait and
            // show.
            string output = new App().Run(App.Steps(App.Menu(6), App.Menu(1), App.Menu(2), App.Type(5, "20"), Pick(6, 2), Pick(7, 1), Calculate, "wait 1", "show"));
            Assert.Contains(Result + @"参考重量：155 kg/100m\n\n最小破断拉力：240 kN", output);
        }

        [Fact]
        public void RailwayRailSlendernessUsesTheAreaOfItsMass()
        {
            string output = PaidRun(6, 2, 3, Pick(21, 1), App.Type(23, "3"));
            Assert.Contains(App.Item(8) + "/Label: 77.41", output);
            // The <size=30> markup is part of the expected text, so any change to that formatting
            // breaks the match.
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> x </size>=l<size=30> 0 </size>/i<size=30> x </size>\n=46.54", output);
        }

        [Fact]
        public void LightRailSlendernessAboutItsOnlyAxis()
        {
            string output = PaidRun(6, 3, 3, Pick(22, 1), App.Type(24, "3"));
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> x </size>=l<size=30> 0 </size>/i<size=30> x </size>\n=105.66", output);
        }

        [Fact]
        public void CraneRailSlendernessAboutY()
        {
            string output = PaidRun(6, 4, 2, Pick(21, 1), Pick(22, 1), App.Type(23, "3"));
            Assert.Contains(App.Item(16) + "/Label: 238.43", output);
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> y </size>=l<size=30> 0 </size>/i<size=30> y </size>\n=123.03", output);
        }

        [Fact]
        public void USectionShiftsItsInertiaAboutY()
        {
            string output = PaidRun(6, 5, 3, Pick(25, 2), Pick(26, 1), App.Type(27, "5"));
            Assert.Contains(Result + @"Iy'=Iy+Ac²\n=1698.58cm^4", output);
        }
    }
}
