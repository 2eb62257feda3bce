using Xunit;

namespace Tests
{
    /// <summary>Screens 21 to 26 (hot-rolled bars), each opened from its entry in the family 热轧棒材.</summary>
    public class HotRolledBarsTests
    {
        const string Result = "Canvas/MainContainer/BottomContainer/Label1: ";
        const string Calculate = "click Canvas/MainContainer/CalculateBtn";

        /// <summary>Round, square, hexagon and octagon bars on their fourth size (d 25, a 25, s 17, s 25), paid.</summary>
        [Theory]
        [InlineData(0, 1, 0, "3", @"计算长细比为\nλ<size=30> x </size>=l<size=30> 0 </size>/i<size=30> x </size>\n=479.77")]
        [InlineData(1, 2, 1, "5", @"Iy'=Iy+Ac²\n=159.63cm^4")]
        [InlineData(4, 2, 0, "5", @"Ix'=Ix+Ac²\n=62.93cm^4")]
        [InlineData(5, 1, 1, "3", @"计算长细比为\nλ<size=30> y </size>=l<size=30> 0 </size>/i<size=30> y </size>\n=466.58")]
        public void BarOfTheTableGivesItsCalculation(int entry, int type, int axis, string input, string expected)
        {
            string output = new App().Paid().Run(App.Steps(App.Buy, App.Menu(1), App.Menu(entry), App.Menu(4),
                "pick " + App.Item(15) + "/Dropdown " + type, "pick " + App.Item(16) + "/Dropdown " + axis, App.Type(17, input), Calculate, "wait 1", "show"));
            Assert.Contains(Result + expected, output);
        }

        /// <summary>Flat bar and tool steel flat bar: the unit mass from the sizes typed in, then the weight of a length.</summary>
        [Theory]
        [InlineData(2, "50", "5", new string[0], "3", @"该型材重量为\n3x1.96\n=5.88kg\n=0.01吨")]
        [InlineData(3, "60", "8", new[] { "pick Canvas/MainContainer/ScrollRect/Content/3/Dropdown 1", "type Canvas/MainContainer/ScrollRect/Content/4/Input 7" },
            "2.5", @"该型材重量为\n2.5x3.36\n=8.4kg\n=0.01吨")]
        public void FlatBarWeighsTheTypedSize(int entry, string b, string t, string[] density, string length, string expected)
        {
            string output = new App().Run(App.Steps(App.Menu(1), App.Menu(entry), App.Type(1, b), App.Type(2, t), density,
                App.Type(10, length), Calculate, "wait 1", "show"));
            Assert.Contains(Result + expected, output);
        }
    }
}
