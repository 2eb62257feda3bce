/*
 * Drives the rectangle-section screen through App with scripted step strings (menu picks, typed
 * inputs, clicks, waits and shows) and checks the printed widget text that Run returns. Each test
 * builds its own App, and the file tests read saved files back from that same instance through
 * SavedFiles. Several tests cut the output at the logo label that each show prints. Each piece
 * then holds one show plus the events that follow it until the next show.
 */
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>The shared frame of the calculator screens, on screen 81 (rectangle section).</summary>
    public class Screen81Tests
    {
        /// <summary>
        /// Picks menu entry 7, the family whose title 截面计算器 appears after return, and then its
        /// entry 0, the rectangle. Each test here starts with these two steps.
        /// </summary>
        static readonly string[] open81 = { App.Menu(7), App.Menu(0) };
        /// <summary>
        /// Prefix of the result label's printed line. The expected result text follows it directly,
        /// with its line breaks written as literal backslash-n pairs in verbatim strings.
        /// </summary>
        const string Result = "Canvas/MainContainer/BottomContainer/Label1: ";

        [Fact]
        public void CalculateShowsTheSectionProperties()
        {
            // Width 100 and height 200 give A=100×200=20000, y=200/2=100,
            // I=100×200³/12=66666666.67, W=I/y=666666.67 and i=√(I/A)=√3333.33=57.74, each shown
            // to two decimals.
            string output = new App().Run(App.Steps(open81, App.Type(1, "100"), App.Type(2, "200"), "click Canvas/MainContainer/CalculateBtn", "wait 1", "show"));
            Assert.Contains(Result + @"截面面积A=20000mm²\n截面边缘至主轴的距离y=100mm\n对主轴的惯性矩I=66666666.67mm^4\n截面抵抗矩W=I/y=666666.67mm³\n回转半径i=57.74mm", output);
        }

        [Fact]
        public void TextThatIsNoNumberGivesTheNoticeAndCountsAsZero()
        {
            // Item 1 gets text that is no number, so the screen is expected to warn and go on with
            // 0, which makes the area 0×200=0.
            string output = new App().Run(App.Steps(open81, App.Type(1, "abc"), App.Type(2, "200"), "click Canvas/MainContainer/CalculateBtn", "show"));
            Assert.Contains(@"Canvas/AlertContainer/Label: 有参数格式错误，\n自动处理为0", output);
            Assert.Contains(Result + @"截面面积A=0mm²", output);
        }

        [Fact]
        public void ClearEmptiesTheInputsAndTheResult()
        {
            string output = new App().Run(App.Steps(open81, App.Type(1, "100"), App.Type(2, "200"), "click Canvas/MainContainer/CalculateBtn",
                "click Canvas/MainContainer/BottomContainer/ClearBtn", "show"));
            // Clear is expected to leave both inputs empty, printed as [].
            Assert.Contains(App.Item(1) + "/Input: []", output);
            Assert.Contains(App.Item(2) + "/Input: []", output);
            // The newline appended to output lets the empty result match even when its line is the
            // last one printed.
            Assert.Contains(Result + "\n", output + "\n");
        }

        [Fact]
        public void SettingsHideUnitsRefuseElevenDecimalsAndConvertTheTypedSizes()
        {
            // Units are switched off before the first show and on again before the second. Typing
            // 11 decimals is refused and the field keeps 2, and picking unit option 1 makes the
            // typed 100 mm show as 10 cm.
            string output = new App().Run(App.Steps(open81, App.Type(1, "100"), "click Canvas/LogoContainer/SettingsBtn",
                "toggle " + App.Setting(0) + "/Toggle off", "type " + App.Setting(1) + "/Input 11", "show",
                "pick " + App.Setting(2) + "/Dropdown 1", "toggle " + App.Setting(0) + "/Toggle on", "show"));
            Assert.Contains("Canvas/AlertContainer/Label: (red) 小数位限制在0~10", output);
            Assert.Contains("Canvas/SettingsContainer/ScrollRect/Content/Input/Input: [2]", output);
            // Piece 0 is everything before the first show. Pieces 1 and 2 start at the first and
            // second show, so shows[1] has no unit label for item 1 and shows[2] has the cm one.
            string[] shows = output.Split(new[] { "Canvas/LogoContainer/Label: 矩形截面" }, System.StringSplitOptions.None);
            Assert.DoesNotContain(App.Item(1) + "/Label2", shows[1]);
            Assert.Contains(App.Item(1) + "/Input: [10]", shows[2]);
            Assert.Contains(App.Item(1) + "/Label2: cm", shows[2]);
        }

        [Fact]
        public void HelpShowsPagesAndOpensItsLink()
        {
            // Three clicks on the help button leave help open on page 1/2. Btn2 moves to 2/2, Btn1
            // moves back, and a fourth click closes it.
            string output = new App().Run(App.Steps(open81, "click Canvas/LogoContainer/HelpBtn", "click Canvas/LogoContainer/HelpBtn", "click Canvas/LogoContainer/HelpBtn", "show", "click Canvas/HelpImage/Btn2", "show",
                "click Canvas/HelpImage/Btn1", "click Canvas/HelpImage/UrlBtn", "show", "click Canvas/LogoContainer/HelpBtn", "show"));
            string[] shows = output.Split(new[] { "Canvas/LogoContainer/Label: 矩形截面" }, System.StringSplitOptions.None);
            Assert.Contains("Canvas/HelpImage/Label: 1/2", shows[1]);
            Assert.Contains("Canvas/HelpImage/Label: 2/2", shows[2]);
            // The open line printed by the link button comes after the second show's label but
            // before the third, so it lands in shows[2]. A split count of 2 means it appears
            // exactly once.
            Assert.Equal(2, shows[2].Split("open http://app.example/help/81").Length);
            Assert.Contains("Canvas/HelpImage/Label: 1/2", shows[3]);
            Assert.DoesNotContain("HelpImage", shows[4]);
        }

        [Fact]
        public void PaidFilesAreSavedAndListedNewestFirst()
        {
            // The App is kept in a variable so SavedFiles can be read from the same instance after
            // Run.
            App app = new App().Paid();
            // Saves 100×200, changes item 1 to 30 and saves again, then opens the file list and
            // loads entry 1.
            string output = app.Run(App.Steps(App.Buy, open81, App.Type(1, "100"), App.Type(2, "200"), "click Canvas/LogoContainer/FileBtn",
                "click Canvas/FileContainer/Content/SaveBtn", App.Type(1, "30"), "click Canvas/LogoContainer/FileBtn", "click Canvas/FileContainer/Content/SaveBtn",
                "click Canvas/LogoContainer/FileBtn", "click Canvas/FileContainer/Content/OpenBtn", "show",
                "click Canvas/ProductsContainer/ScrollRect/Content/1", "show"));
            Assert.Equal(2, app.SavedFiles().Length);
            // Entry 0 is the later 30×200 file, so the list is expected newest first.
            Assert.Contains("Canvas/ProductsContainer/ScrollRect/Content/0/TitleLb: 矩形截面30×200", output);
            Assert.Contains("Canvas/ProductsContainer/ScrollRect/Content/1/TitleLb: 矩形截面100×200", output);
            Assert.Contains(@"Canvas/ProductsContainer/ScrollRect/Content/1/ContentLb: 类别：矩形截面\n收藏日期：", output);
            Assert.Contains("Canvas/AlertContainer/Label: 文件已加载成功", output);
            // Cuts the output before the last unit label of item 1, which belongs to the final
            // show. The text just before it must be item 1's input 100, the value from the older
            // file that was loaded.
            Assert.EndsWith(App.Item(1) + "/Input: [100]", output.Substring(0, output.LastIndexOf(App.Item(1) + "/Label2")).TrimEnd());
        }

        [Fact]
        public void UnpaidFilesAskForThePurchaseWhichTheStoreRefuses()
        {
            App app = new App();
            // Without Paid, the file button raises the purchase window. Confirming it is expected
            // to report an unfinished purchase and leave no saved file.
            string output = app.Run(App.Steps(open81, "click Canvas/LogoContainer/FileBtn", "show", "click Canvas/AlertWindow/Btn1", "show"));
            Assert.Contains(@"Canvas/AlertWindow/Label: 打开保存为高级功能\n", output);
            Assert.Contains("Canvas/AlertContainer/Label: (red) 购买未完成", output);
            Assert.Empty(app.SavedFiles());
        }

        [Fact]
        public void ReturnGoesBackToTheMenuOfTheScreen()
        {
            string output = new App().Run(App.Steps(open81, "click Canvas/LogoContainer/ReturnBtn", "show"));
            // After return, the last printed line is the family title, and the menu lists the
            // rectangle as entry 0.
            Assert.EndsWith("Canvas/LogoContainer/Label: 截面计算器", output.TrimEnd());
            Assert.Contains("Canvas/ItemParent/ScrollRect/Content/0/Label: 矩形截面", output);
        }
    }
}
