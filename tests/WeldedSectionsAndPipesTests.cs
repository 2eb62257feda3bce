/*
 * Covers welded H-sections and pipe screens. Most tests buy, open a screen through menu steps,
 * pick dropdowns and type values, then calculate and check the printed result or item labels.
 * RunPaid puts its steps between App.Buy and a closing calculate, wait and show. Tests that
 * calculate twice, or that must stay unpaid, build their own run.
 */
using Xunit;

namespace Tests
{
    /// <summary>Screens 41 and 42 (welded H-sections), 51, 52 and 53 (pipes by typed size) and 510 (pipe of a fixed size).</summary>
    public class WeldedSectionsAndPipesTests
    {
        const string Result = "Canvas/MainContainer/BottomContainer/Label1: ";
        const string Calculate = "click Canvas/MainContainer/CalculateBtn";

        static string Pick(int item, int n) { return "pick " + App.Item(item) + "/Dropdown " + n; }

        static string RunPaid(params object[] steps)
        {
            // The given steps pass through App.Steps first and are nested in the outer list
            // between App.Buy and the fixed closing steps.
            return new App().Paid().Run(App.Steps(App.Buy, App.Steps(steps), Calculate, "wait 1", "show"));
        }

        [Fact]
        public void Screen41WeightAndSlendernessOfLH100x50x3_2x4_5()
        {
            // Calculates twice: first with 2 typed into item 22, then, after two picks, with 3
            // typed into the same item.
            string output = new App().Paid().Run(App.Steps(App.Buy, App.Menu(3), App.Menu(0), App.Menu(2), App.Type(22, "2"), Calculate, "wait 1", "show",
                Pick(20, 1), Pick(21, 1), App.Type(22, "3"), Calculate, "wait 1", "show"));
            // 2×5.82=11.64 kg, and 11.64/1000 shown to two decimals is 0.01 t.
            Assert.Contains(Result + @"该型材重量为\n2x5.82\n=11.64kg\n=0.01吨", output);
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> y </size>=l<size=30> 0 </size>/i<size=30> y </size>\n=266.43", output);
            Assert.Contains(App.Item(13) + "/Label: 122.77", output);
        }

        [Fact]
        public void Screen42ShiftedInertiaOfCLH200x100x20x3_2x3_2()
        {
            string output = RunPaid(App.Menu(3), App.Menu(1), App.Menu(3), Pick(22, 2), Pick(23, 1), App.Type(24, "5"));
            Assert.Contains(Result + @"Iy'=Iy+Ac²\n=472.58cm^4", output);
        }

        [Fact]
        public void Screen51WeightOfTheTypedPipe()
        {
            string output = RunPaid(App.Menu(4), App.Menu(0), App.Type(0, "100"), App.Type(1, "5"), App.Type(18, "2"));
            Assert.Contains(App.Item(5) + "/Label: 14.92", output);
            // 2×11.71=23.42 kg, and the tonnes line rounds 0.02342 to 0.02.
            Assert.Contains(Result + @"该型材重量为\n2x11.71\n=23.42kg\n=0.02吨", output);
        }

        [Fact]
        public void Screen51TakesAListedDensityWithoutReadingTheHiddenField()
        {
            // Runs without Paid and without calculating. Picking a listed density must fill the
            // weight label without any format notice.
            string output = new App().Run(App.Menu(4), App.Menu(0), Pick(2, 2), App.Type(0, "100"), App.Type(1, "5"), "show");
            Assert.Contains(App.Item(6) + "/Label: 11.83", output);
            Assert.DoesNotContain("有参数格式错误", output);
        }

        [Fact]
        public void Screen52WeightOfTheGalvanisedPipe()
        {
            string output = RunPaid(App.Menu(4), App.Menu(1), App.Type(0, "60"), App.Type(1, "3"), App.Type(12, "6"));
            Assert.Contains(Result + @"该型材重量为\n6x4.4\n=26.4kg\n=0.03吨", output);
        }

        [Fact]
        public void Screen52FavouriteReopensWithItsChosenGradeAndCalculation()
        {
            // App.Save and App.OpenNewest store the screen and reload the latest file before
            // RunPaid calculates, so the result must reflect the reloaded grade pick.
            string output = RunPaid(App.Menu(4), App.Menu(1), App.Type(0, "60"), App.Type(1, "3"), Pick(5, 1), Pick(11, 1), App.Save, App.OpenNewest);
            Assert.Contains(Result + @"壁厚为3mm，精度为B\n根据《直缝电焊钢管 GB/T 13793-2008》，\n查表，得C=1.033", output);
        }

        [Fact]
        public void Screen53WeightOfTheLowPressurePipe()
        {
            string output = RunPaid(App.Menu(4), App.Menu(2), App.Type(0, "60"), App.Type(1, "3"), App.Type(11, "2"));
            Assert.Contains(Result + @"该型材重量为\n2x4.4\n=8.8kg\n=0.01吨", output);
        }

        [Fact]
        public void Screen510ShowsTheTubeOfHG120AndHasNoCalculation()
        {
            // Menu(3) picks a fixed size row whose values appear as item labels. Calculate only
            // prints that there is nothing to compute.
            string output = new App().Run(App.Menu(4), App.Menu(9), App.Menu(3), Calculate, "wait 1", "show");
            Assert.Contains(App.Item(6) + "/Label: 1200", output);
            Assert.Contains(App.Item(9) + "/Label: 4.89", output);
            Assert.Contains(App.Item(13) + "/Label: 12.19", output);
            Assert.Contains(Result + "无计算内容", output);
        }

        [Fact]
        public void Screen510FavouriteTellsOnceThatItIsLoaded()
        {
            string output = new App().Paid().Run(App.Steps(App.Buy, App.Menu(4), App.Menu(9), App.Menu(3), App.Save, App.OpenNewest, "show"));
            // A split count of 2 means the loaded notice appears exactly once in the whole output.
            Assert.Equal(2, output.Split("Label: 文件已加载成功").Length);
        }
    }
}
