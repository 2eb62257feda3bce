/*
 * Checks seven more section calculators of the same family. Each test compares the whole result
 * text of one calculation with Assert.Equal rather than a containment check, so any extra or
 * missing line fails.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Section calculators 88 to 814, opened from the section calculator menu with the sizes typed in (mm).</summary>
    public class SectionCalculatorsTwoTests
    {
        const string Result = "Canvas/MainContainer/BottomContainer/Label1: ";

        /// <summary>Opens the entry of family 8, types the sizes into items 1, 2, … and returns the result shown.</summary>
        static string Calculate(int entry, params string[] sizes)
        {
            // The sizes become typing steps for items 1, 2, … in the order given.
            string output = new App().Run(App.Steps(App.Menu(7), App.Menu(entry), sizes.Select((s, i) => App.Type(i + 1, s)).ToArray(),
                "click Canvas/MainContainer/CalculateBtn", "wait 1", "show"));
            // The result keeps its line breaks as literal backslash-n pairs, so splitting on real
            // newlines leaves it on one line. Last takes the final result line and throws if none
            // was printed, and Substring drops the prefix.
            return output.Split('\n').Last(line => line.StartsWith(Result)).Substring(Result.Length);
        }

        [Fact]
        public void TSection()
        {
            Assert.Equal(@"截面面积A=3800mm²\n截面边缘至主轴的距离y=57.37mm\n对主轴的惯性矩I=14400350.88mm^4\n截面抵抗矩W=I/y=251015.29mm³\n回转半径i=61.56mm",
                Calculate(7, "100", "200", "10", "20"));
        }

        [Fact]
        public void ISection()
        {
            // Taking 100×200 as the outer size, 8 as the web and 12 as the flanges,
            // A=2×100×12+(200−24)×8=3808 and I=(100×200³−92×176³)/12=24869717.33.
            Assert.Equal(@"截面面积A=3808mm²\n截面边缘至主轴的距离y=100mm\n对主轴的惯性矩I=24869717.33mm^4\n截面抵抗矩W=I/y=248697.17mm³\n回转半径i=80.81mm",
                Calculate(8, "100", "200", "8", "12"));
        }

        [Fact]
        public void AsymmetricISection()
        {
            Assert.Equal(@"截面面积A=3664mm²\n截面边缘至主轴的距离y=84.19mm\n对主轴的惯性矩I=22812948.15mm^4\n截面抵抗矩W=I/y=270976.98mm³\n回转半径i=78.91mm",
                Calculate(9, "120", "80", "200", "8", "12", "10"));
        }

        [Fact]
        public void CrossSection()
        {
            Assert.Equal(@"截面面积A=2280mm²\n截面边缘至主轴的距离y=60mm\n对主轴的惯性矩I=1452960mm^4\n截面抵抗矩W=I/y=24216mm³\n回转半径i=25.24mm",
                Calculate(10, "100", "120", "10", "12"));
        }

        [Fact]
        public void ZSection()
        {
            Assert.Equal(@"截面面积A=3440mm²\n截面边缘至主轴的距离y=100mm\n对主轴的惯性矩I=21954666.67mm^4\n截面抵抗矩W=I/y=219546.67mm³\n回转半径i=79.89mm",
                Calculate(11, "100", "200", "8", "10"));
        }

        [Fact]
        public void CSection()
        {
            Assert.Equal(@"截面面积A=2440mm²\n截面边缘至主轴的距离y=80mm\n对主轴的惯性矩I=10385333.33mm^4\n截面抵抗矩W=I/y=129816.67mm³\n回转半径i=65.24mm",
                Calculate(12, "80", "160", "6", "10"));
        }

        [Fact]
        public void AngleSection()
        {
            Assert.Equal(@"截面面积A=1520mm²\n截面边缘至主轴的距离y=57.05mm\n对主轴的惯性矩I=921622.46mm^4\n截面抵抗矩W=I/y=16153.9mm³\n回转半径i=24.62mm",
                Calculate(13, "100", "80", "10", "8"));
        }
    }
}
