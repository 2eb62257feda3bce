/*
 * Checks four more cold-formed screens of family 2, entries 5 to 8, in the same way as the first
 * cold-formed set. A paid run opens a table row, applies the picks and the typed input, calculates
 * and shows.
 */
using Xunit;

namespace Tests
{
    /// <summary>Screens 36 to 39 (cold-formed sloped-lip Z, lipped equal angle, round tube, unequal angle), each opened on a size of its table.</summary>
    public class ColdFormedSectionsTwoTests
    {
        const string Result = "Canvas/MainContainer/BottomContainer/Label1: ";
        const string Calculate = "click Canvas/MainContainer/CalculateBtn";

        static string Run(int entry, int row, params string[] steps)
        {
            return new App().Paid().Run(App.Steps(App.Buy, App.Menu(2), App.Menu(entry), App.Menu(row), steps, Calculate, "wait 1", "show"));
        }

        /// <summary>
        /// n is the option index in the item's dropdown.
        /// </summary>
        static string Pick(int item, int n) { return "pick " + App.Item(item) + "/Dropdown " + n; }

        [Fact]
        public void SlopedLipZSlendernessAboutY()
        {
            string output = Run(5, 1, Pick(33, 1), Pick(34, 1), App.Type(35, "3"));
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> y </size>=l<size=30> 0 </size>/i<size=30> y </size>\n=181.28", output);
        }

        [Fact]
        public void LippedEqualAngleShiftedInertiaAboutX()
        {
            // Option 2 of the first dropdown gives the shifted inertia; with no axis picked it
            // stays about x.
            string output = Run(6, 2, Pick(26, 2), App.Type(28, "5"));
            Assert.Contains(Result + @"Ix'=Ix+Ac²\n=94.29cm^4", output);
        }

        [Fact]
        public void RoundTubeSlendernessFromItsComputedInertia()
        {
            // Only the first dropdown is picked here, so the axis keeps its first option and the
            // slenderness is about x.
            string output = Run(7, 2, Pick(13, 1), App.Type(15, "3"));
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> x </size>=l<size=30> 0 </size>/i<size=30> x </size>\n=222.96", output);
        }

        [Fact]
        public void UnequalAngleShiftedInertiaAboutY()
        {
            string output = Run(8, 2, Pick(27, 2), Pick(28, 1), App.Type(29, "5"));
            Assert.Contains(Result + @"Iy'=Iy+Ac²\n=47.5cm^4", output);
        }
    }
}
