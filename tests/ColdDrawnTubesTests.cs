using Xunit;

namespace Tests
{
    /// <summary>Screens 54 to 59 (cold-drawn square, rectangular, elliptical, flat-oval, hexagonal and right-trapezoid tubes), each opened on a size of its table.</summary>
    public class ColdDrawnTubesTests
    {
        const string Result = "Canvas/MainContainer/BottomContainer/Label1: ";

        /// <summary>A paid user opens entry N of the tubes family on table row R, picks each (item, option), types into the input item and calculates.</summary>
        static string Calculate(int entry, int row, int input, string text, params int[] picks)
        {
            string[] steps = { App.Menu(4), App.Menu(entry), App.Menu(row) };
            for (int i = 0; i < picks.Length; i += 2)
                steps = App.Steps(steps, "pick " + App.Item(picks[i]) + "/Dropdown " + picks[i + 1]);
            return new App().Paid().Run(App.Steps(App.Buy, steps, App.Type(input, text), "click Canvas/MainContainer/CalculateBtn", "wait 1", "show"));
        }

        [Fact]
        public void SquareTubeWeight()
        {
            Assert.Contains(Result + @"该型材重量为\n2x1.39\n=2.78kg\n=0吨", Calculate(3, 3, 18, "2"));
        }

        [Fact]
        public void RectangularTubeSlendernessAboutY()
        {
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> y </size>=l<size=30> 0 </size>/i<size=30> y </size>\n=281.46", Calculate(4, 2, 19, "3", 17, 1, 18, 1));
        }

        [Fact]
        public void EllipticalTubeShiftedInertiaAboutX()
        {
            Assert.Contains(Result + @"Ix'=Ix+Ac²\n=32.53cm^4", Calculate(5, 2, 19, "5", 17, 2));
        }

        [Fact]
        public void FlatOvalTubeShiftedInertiaAboutY()
        {
            Assert.Contains(Result + @"Iy'=Iy+Ac²\n=36.68cm^4", Calculate(6, 2, 19, "5", 17, 2, 18, 1));
        }

        [Fact]
        public void HexagonalTubeSlenderness()
        {
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> x </size>=l<size=30> 0 </size>/i<size=30> x </size>\n=642.32", Calculate(7, 2, 16, "3", 14, 1));
        }

        [Fact]
        public void RightTrapezoidTubeShiftedInertia()
        {
            Assert.Contains(Result + @"Ix'=Ix+Ac²\n=57.55cm^4", Calculate(8, 2, 18, "5", 16, 2));
        }
    }
}
