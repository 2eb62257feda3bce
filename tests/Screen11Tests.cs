/*
 * Checks the hot-rolled I-beam screen opened on size I14 (family 0, entry 0, table row 3). A paid
 * run calculates three times, an unpaid run gets the purchase prompt and no result, and a settings
 * change shows the size again in other units.
 */
using Xunit;

namespace Tests
{
    /// <summary>Screen 11 (hot-rolled I-beam), opened on the size I14 of its table.</summary>
    public class Screen11Tests
    {
        static readonly string[] open14 = { App.Menu(0), App.Menu(0), App.Menu(3) };
        const string Result = "Canvas/MainContainer/BottomContainer/Label1: ";
        const string Calculate = "click Canvas/MainContainer/CalculateBtn";

        [Fact]
        public void WeightSlendernessAndShiftedInertiaOfThePaidUser()
        {
            // One run calculates three times on the same size. First comes the weight for length 2
            // (2x16.89 = 33.78 kg, shown as 0.03 t), then slenderness about y. Last, item 22 on
            // option 2 gives the shifted inertia, still about y because item 23 keeps option 1.
            string output = new App().Paid().Run(App.Steps(App.Buy, open14, App.Type(24, "2"), Calculate, "wait 1", "show",
                "pick " + App.Item(22) + "/Dropdown 1", "pick " + App.Item(23) + "/Dropdown 1", App.Type(24, "3"), Calculate, "wait 1", "show",
                "pick " + App.Item(22) + "/Dropdown 2", App.Type(24, "5"), Calculate, "wait 1", "show"));
            Assert.Contains(Result + @"该型材重量为\n2x16.89\n=33.78kg\n=0.03吨", output);
            Assert.Contains(Result + @"计算长细比为\nλ<size=30> y </size>=l<size=30> 0 </size>/i<size=30> y </size>\n=173.4", output);
            Assert.Contains(Result + @"Iy'=Iy+Ac²\n=602.3cm^4", output);
            Assert.Contains(App.Item(10) + "/Label: 21.52", output);
            Assert.Contains(App.Item(17) + "/Label: 5.75", output);
        }

        [Fact]
        public void UnpaidCalculationAsksForThePurchase()
        {
            string output = new App().Run(App.Steps(open14, App.Type(24, "2"), Calculate, "show"));
            Assert.Contains(@"Canvas/AlertWindow/Label: 该计算为高级功能\n", output);
            // Appending a newline to the output lets the check pass even when the empty result
            // label is the last line: without the purchase, the result stays blank.
            Assert.Contains(Result + "\n", output + "\n");
        }

        [Fact]
        public void UnitChangesShowTheSizeAgain()
        {
            string output = new App().Run(App.Steps(open14, "click Canvas/LogoContainer/SettingsBtn", "pick " + App.Setting(2) + "/Dropdown 1",
                "pick " + App.Setting(5) + "/Dropdown 2", "type " + App.Setting(1) + "/Input 3", "show"));
            Assert.Contains(App.Item(3) + "/Label: 14", output);
            Assert.Contains(App.Item(3) + "/Label2: cm", output);
            // After the unit changes, the size shows in cm and the unit mass in t/m: 16.89 kg/m is
            // 0.01689 t/m, shown as 0.017.
            Assert.Contains(App.Item(12) + "/Label: 0.017", output);
            Assert.Contains(App.Item(12) + "/Label2: t/m", output);
        }
    }
}
