/*
 * Checks five cold-formed section screens. Each is reached as a paid user through family 2 of the
 * main menu, an entry and a table row. Run builds the whole command list and always ends it with
 * the calculate click, a wait and a show. Each test therefore adds only its dropdown picks and
 * typed input, then looks for the text the result label printed.
 */
using Xunit;

namespace Tests
{
    /// <summary>Screens 31 to 35 (cold-formed sections), each opened on a size of its table by a paid user.</summary>
    public class ColdFormedSectionsTests
    {
        /// <summary>
        /// The expected results are verbatim strings, so each \n in them matches a backslash and an
        /// n, which is how the output shows a line break inside the label.
        /// </summary>
        const string Result = "Canvas/MainContainer/BottomContainer/Label1: ";
        const string Calculate = "click Canvas/MainContainer/CalculateBtn";

        /// <summary>
        /// entry and row are the Content indices of the family's list and of the table, so 0 is the
        /// first row.
        /// </summary>
        static string Run(int entry, int row, params string[] steps)
        {
            return new App().Paid().Run(App.Steps(App.Buy, App.Menu(2), App.Menu(entry), App.Menu(row), steps, Calculate, "wait 1", "show"));
        }

        static string Pick(int item, int option) { return "pick " + App.Item(item) + "/Dropdown " + option; }

        [Fact]
        public void SquareHollowSectionWeight()
        {
            string output = Run(0, 5, App.Type(14, "2"));
            // 2x11.734 is the typed length times the table's unit mass: 23.468 shows as 23.47 kg
            // and as 0.02 t.
            Assert.Contains(Result + @"该型材重量为\n2x11.734\n=23.47kg\n=0.02吨", output);
        }

        [Fact]
        public void EqualAngleSlendernessAboutY()
        {
            // As throughout these screens, option 1 of the first dropdown asks for slenderness and
            // option 1 of the second for the y axis.
            string output = Run(1, 5, Pick(22, 1), Pick(23, 1), App.Type(24, "3"));
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> y </size>=l<size=30> 0 </size>/i<size=30> y </size>\n=205.3", output);
        }

        [Fact]
        public void ChannelShowsItsSizeInMillimetresAndShiftsIy()
        {
            string output = Run(2, 5, Pick(26, 2), Pick(27, 1), App.Type(28, "5"));
            // This string is not verbatim, so \n is a real line break that ends the value: the
            // label must read exactly 160, not a longer number.
            Assert.Contains(App.Item(1) + "/Label: 160\n", output);
            Assert.Contains(App.Item(3) + "/Label: 3\n", output);
            Assert.Contains(Result + @"Iy'=Iy+Ac²\n=227.58cm^4", output);
        }

        [Fact]
        public void LippedChannelSlendernessAboutX()
        {
            string output = Run(3, 4, Pick(27, 1), App.Type(29, "3"));
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> x </size>=l<size=30> 0 </size>/i<size=30> x </size>\n=48.34", output);
        }

        [Fact]
        public void LippedZSectionSlendernessAboutY()
        {
            string output = Run(4, 3, Pick(33, 1), Pick(34, 1), App.Type(35, "3"));
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> y </size>=l<size=30> 0 </size>/i<size=30> y </size>\n=170.7", output);
        }
    }
}
