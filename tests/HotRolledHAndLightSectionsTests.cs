/*
 * Checks five screens of family 0, entries 5 to 9: hot-rolled H and T sections, heavy H, light
 * I-beam and light channel. Each is opened on a table row by a paid user. Two tests calculate
 * slenderness or shifted inertia, and three weigh a typed length. Each test also checks labels the
 * row filled in, including the section name and the unit mass used in the weight.
 */
using Xunit;

namespace Tests
{
    /// <summary>Screens 16 to 19 and 110 (hot-rolled H and T, heavy H, light I-beam and channel), each opened on a size of its table.</summary>
    public class HotRolledHAndLightSectionsTests
    {
        const string Result = "Canvas/MainContainer/BottomContainer/Label1: ";
        const string Calculate = "click Canvas/MainContainer/CalculateBtn";

        /// <summary>
        /// size is the table row index; steps come between opening that row and the calculate
        /// click.
        /// </summary>
        static string Run(int entry, int size, params string[] steps)
        {
            return new App().Paid().Run(App.Steps(App.Buy, App.Menu(0), App.Menu(entry), App.Menu(size), steps, Calculate, "wait 1", "show"));
        }

        static string Pick(int item, int n) { return "pick " + App.Item(item) + "/Dropdown " + n; }

        [Fact]
        public void HSectionSlendernessAboutY()
        {
            string output = Run(5, 4, Pick(21, 1), Pick(22, 1), App.Type(23, "3"));
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> y </size>=l<size=30> 0 </size>/i<size=30> y </size>\n=59.8", output);
            // The trailing zeros of 472.00 are part of the check, so the label must keep two
            // decimals.
            Assert.Contains(App.Item(18) + "/Label: 472.00", output);
        }

        [Fact]
        public void TSectionShiftedInertiaAndModulusFromTheCentroid()
        {
            string output = Run(6, 5, Pick(24, 2), App.Type(26, "5"));
            Assert.Contains(Result + @"Ix'=Ix+Ac²\n=977cm^4", output);
            // Item 18 carries a value that depends on the centroid, checked alongside the shifted
            // inertia result.
            Assert.Contains(App.Item(18) + "/Label: 22.25", output);
            Assert.Contains(App.Item(22) + "/Label: 200×200", output);
        }

        [Fact]
        public void HeavyHSectionWeight()
        {
            string output = Run(7, 4, App.Type(23, "2"));
            // 2x990 = 1980 kg, which is 1.98 t.
            Assert.Contains(Result + @"该型材重量为\n2x990\n=1980kg\n=1.98吨", output);
            Assert.Contains(App.Item(17) + "/Label: 11.73", output);
        }

        [Fact]
        public void LightIBeamWeight()
        {
            string output = Run(8, 2, App.Type(13, "2"));
            // 23 kg is 0.023 t, shown with two decimals as 0.02.
            Assert.Contains(Result + @"该型材重量为\n2x11.5\n=23kg\n=0.02吨", output);
            Assert.Contains(App.Item(8) + "/Label: 14.7", output);
        }

        [Fact]
        public void LightChannelWeight()
        {
            string output = Run(9, 4, App.Type(15, "2"));
            Assert.Contains(Result + @"该型材重量为\n2x8.59\n=17.18kg\n=0.02吨", output);
            Assert.Contains(App.Item(0) + "/Label: 轻〔10", output);
            Assert.Contains(App.Item(10) + "/Label: 10.9", output);
            // Item 12 holds the same 8.59 that the weight line multiplies by the typed length.
            Assert.Contains(App.Item(12) + "/Label: 8.59", output);
        }
    }
}
