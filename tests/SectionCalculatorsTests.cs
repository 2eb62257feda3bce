/*
 * Checks the result text of six section calculators in the same family as the rectangle, plus the
 * title a paid favourite gets. Calculate builds the step list from the entry and the sizes, runs a
 * fresh App and returns the whole output. Each test asserts that its expected result string
 * appears somewhere in that output.
 */
using Xunit;

namespace Tests
{
    /// <summary>Section calculators 82 to 87, each opened from its entry under the family 截面计算器.</summary>
    public class SectionCalculatorsTests
    {
        const string Result = "Canvas/MainContainer/BottomContainer/Label1: ";

        /// <summary>
        /// Same two menu steps as the rectangle screen, with the entry given.
        /// </summary>
        static string[] Open(int entry) { return new[] { App.Menu(7), App.Menu(entry) }; }

        /// <summary>Opens the entry, types the sizes into items 1, 2, … and calculates.</summary>
        static string Calculate(int entry, params string[] sizes)
        {
            // Slot 0 holds both menu steps as one array, slots 1 to n hold the typed sizes, and
            // the last three slots calculate, wait and show. Two sizes give 6 slots.
            object[] steps = new object[sizes.Length + 4];
            steps[0] = Open(entry);
            for (int i = 0; i < sizes.Length; i++)
                steps[i + 1] = App.Type(i + 1, sizes[i]);
            steps[sizes.Length + 1] = "click Canvas/MainContainer/CalculateBtn";
            steps[sizes.Length + 2] = "wait 1";
            steps[sizes.Length + 3] = "show";
            return new App().Run(App.Steps(steps));
        }

        [Fact]
        public void Circle()
        {
            // Diameter 100 gives A=π×100²/4=7853.98, I=π×100⁴/64=4908738.52, W=I/50=98174.77 and
            // i=100/4=25.
            Assert.Contains(Result + @"截面面积A=7853.98mm²\n截面边缘至主轴的距离y=50mm\n对主轴的惯性矩I=4908738.52mm^4\n截面抵抗矩W=I/y=98174.77mm³\n回转半径i=25mm",
                Calculate(1, "100"));
        }

        [Fact]
        public void IsoscelesTriangle()
        {
            // Base 60 and height 90 give A=60×90/2=2700, y=2×90/3=60, I=60×90³/36=1215000,
            // W=1215000/60=20250 and i=√450=21.21.
            Assert.Contains(Result + @"截面面积A=2700mm²\n截面边缘至主轴的距离y=60mm\n对主轴的惯性矩I=1215000mm^4\n截面抵抗矩W=I/y=20250mm³\n回转半径i=21.21mm",
                Calculate(2, "60", "90"));
        }

        [Fact]
        public void IsoscelesTrapezoid()
        {
            Assert.Contains(Result + @"截面面积A=3600mm²\n截面边缘至主轴的距离y=33.33mm\n对主轴的惯性矩I=1040000mm^4\n截面抵抗矩W=I/y=31200mm³\n回转半径i=17mm",
                Calculate(3, "40", "80", "60"));
        }

        [Fact]
        public void RoundTube()
        {
            Assert.Contains(Result + @"截面面积A=2827.43mm²\n截面边缘至主轴的距离y=50mm\n对主轴的惯性矩I=2898119.22mm^4\n截面抵抗矩W=I/y=57962.38mm³\n回转半径i=32.02mm",
                Calculate(4, "100", "80"));
        }

        [Fact]
        public void RectangularTube()
        {
            // Outer 100×200 less inner 80×160 gives A=20000−12800=7200 and
            // I=(100×200³−80×160³)/12=39360000.
            Assert.Contains(Result + @"截面面积A=7200mm²\n截面边缘至主轴的距离y=100mm\n对主轴的惯性矩I=39360000mm^4\n截面抵抗矩W=I/y=393600mm³\n回转半径i=73.94mm",
                Calculate(5, "100", "200", "80", "160"));
        }

        [Fact]
        public void RhombicTube()
        {
            Assert.Contains(Result + @"截面面积A=6400mm²\n截面边缘至主轴的距离y=70.71mm\n对主轴的惯性矩I=7253333.33mm^4\n截面抵抗矩W=I/y=102577.59mm³\n回转半径i=33.67mm",
                Calculate(6, "100", "60"));
        }

        [Fact]
        public void TriangleFavouriteIsNamedAfterTheTriangle()
        {
            string output = new App().Paid().Run(App.Steps(App.Buy, Open(2), App.Type(1, "60"), App.Type(2, "90"), "click Canvas/LogoContainer/FileBtn",
                "click Canvas/FileContainer/Content/SaveBtn", "click Canvas/LogoContainer/FileBtn", "click Canvas/FileContainer/Content/OpenBtn", "show"));
            // The title begins with the triangle's name and joins both typed sizes with ×.
            Assert.Contains("/TitleLb: 等腰三角形截面60×90", output);
        }
    }
}
