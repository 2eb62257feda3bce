/*
 * Checks the hot-rolled channel, equal angle, unequal angle and L-section screens, entries 1 to 4
 * of family 0, each opened on a table row by a paid user. Besides the calculated result, each test
 * checks one label filled from the chosen row. This shows that opening a row loads that size into
 * the screen.
 */
using Xunit;

namespace Tests
{
    /// <summary>Screens 12 to 15 (hot-rolled channel, equal angle, unequal angle, L-section), each opened on a size of its table.</summary>
    public class HotRolledChannelsAndAnglesTests
    {
        const string Result = "Canvas/MainContainer/BottomContainer/Label1: ";
        const string Calculate = "click Canvas/MainContainer/CalculateBtn";

        static string Run(int entry, int row, params string[] steps)
        {
            // Every screen here is under family 0 of the main menu. row is the table row whose
            // size the screen opens on.
            return new App().Paid().Run(App.Steps(App.Buy, App.Menu(0), App.Menu(entry), App.Menu(row), steps, Calculate, "wait 1", "show"));
        }

        static string Pick(int item, int option) { return "pick " + App.Item(item) + "/Dropdown " + option; }

        [Fact]
        public void ChannelSlendernessAboutY()
        {
            string output = Run(1, 4, Pick(24, 1), Pick(25, 1), App.Type(26, "3"));
            // Only the start of the size name is checked, since nothing follows 〔10 in the
            // expected text.
            Assert.Contains(App.Item(0) + "/Label: 〔10", output);
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> y </size>=l<size=30> 0 </size>/i<size=30> y </size>\n=211.7", output);
        }

        [Fact]
        public void EqualAngleSlendernessAboutY0()
        {
            string output = Run(2, 3, Pick(25, 1), Pick(26, 1), App.Type(27, "3"));
            Assert.Contains(App.Item(14) + "/Label: 8.54", output);
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> y </size>=l<size=30> 0 </size>/i<size=30> y </size>\n=381.27", output);
        }

        [Fact]
        public void UnequalAngleSlendernessAboutU()
        {
            // Option 2 of item 30 selects the third axis, u, so the result uses u where the other
            // tests show x or y.
            string output = Run(3, 3, Pick(29, 1), Pick(30, 2), App.Type(31, "3"));
            Assert.Contains(App.Item(17) + "/Label: 8.66", output);
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> u </size>=l<size=30> 0 </size>/i<size=30> u </size>\n=342.09", output);
        }

        [Fact]
        public void LSectionShiftedInertia()
        {
            // Option 2 of the first dropdown gives the shifted inertia; the axis dropdown is left
            // on x.
            string output = Run(4, 1, Pick(18, 2), App.Type(20, "5"));
            Assert.Contains(App.Item(0) + "/Label: L250×90×9×13", output);
            Assert.Contains(Result + @"Ix'=Ix+Ac²\n=3024.4cm^4", output);
        }
    }
}
