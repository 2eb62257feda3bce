/*
 * Drives the main scene through whole command scripts and checks what the player printed. It
 * covers moving between menu, family, table and screen by button and by Escape, the quit prompt,
 * search and favourites for paid runs, purchase prompts for unpaid ones, and the settings menu.
 * Most tests split the output on a label path, so each piece holds what one show printed, and
 * check the pieces in order. Favourite tests also read the App's data folder.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>The main scene: menu, tables, search, favourites and the settings menu.</summary>
    public class MainSceneTests
    {
        const string Title = "Canvas/LogoContainer/Label: ";
        const string Rows = "Canvas/ItemParent/ScrollRect/Content/";
        const string Search = "Canvas/ItemParent/ScrollRect/Content/SearchInput/";

        [Fact]
        public void BrowseFamiliesAndGoBackByButtonAndEscapeUntilQuit()
        {
            string output = new App().Run(App.Menu(0), "show", "click Canvas/LogoContainer/ReturnBtn", "show", App.Menu(7), "key Escape", "show",
                "key Escape", "show", "click Canvas/AlertWindow/Btn2", "show");
            // parts[0] holds what the first show printed before the title. parts[1] starts with
            // the family title. parts[2] and parts[3] start with the main title after the return
            // click and after the first Escape. parts[4] holds the quit prompt raised by the
            // second Escape.
            string[] parts = output.Split(new[] { Title }, StringSplitOptions.None);
            Assert.StartsWith("热轧型钢", parts[1]);
            Assert.Contains(Rows + "0/Label: 热轧工字钢", parts[0]);
            Assert.StartsWith("型钢手册", parts[2]);
            Assert.StartsWith("型钢手册", parts[3]);
            Assert.Contains("Canvas/AlertWindow/Label: 确定退出本软件吗？", parts[4]);
            // Confirming with Btn2 ends the run: quit is the last thing printed, so the final show
            // adds nothing.
            Assert.EndsWith("quit", output.TrimEnd());
        }

        [Fact]
        public void TableShowsItsColumnsAndARowOpensItsScreenOnThatSize()
        {
            string output = new App().Run(App.Menu(0), App.Menu(0), "show", App.Menu(3), "show", "click Canvas/LogoContainer/ReturnBtn", "show");
            Assert.Contains(@"Canvas/ItemParent/ScrollRect/ResultItemsTitle/Label5: A\ncm²", output);
            Assert.Contains(Rows + "3/Label1: 14", output);
            Assert.Contains(Rows + "3/Label5: 21.516", output);
            Assert.Contains(App.Item(0) + "/Label: 工14", output);
            Assert.Contains(App.Item(3) + "/Label: 140", output);
            string[] tables = output.Split(new[] { "ResultItemsTitle/Label1" }, StringSplitOptions.None);
            // Three pieces mean two shows printed the column header, the first and the last.
            // Returning from the screen therefore lists the table again, with row 3 still there.
            Assert.Equal(3, tables.Length);
            Assert.Contains(Rows + "3/Label1: 14", tables[2]);
            Assert.Contains(Title + "热轧工字钢", tables[2]);
        }

        [Fact]
        public void PaidSearchFindsEntriesAndRowsAndOpensAHit()
        {
            string output = new App().Paid().Run(App.Steps(App.Buy, "click Canvas/LogoContainer/SearchBtn",
                "type " + Search + "Input 工字", "show", "type " + Search + "Input 工字14", "show", "type " + Search + "Input 16", "show",
                "click " + Search + "ClearBtn", "show", "type " + Search + "Input 工字16", App.Menu(2), "show", App.Save, App.Menu(1), "show",
                "click Canvas/LogoContainer/ReturnBtn", App.OpenNewest, "show"));
            // Each show prints the search field, so the piece after its Nth occurrence holds the
            // Nth show's rows. These are entries for a word, table rows for a word plus a size,
            // rows of other families for a bare number, and the full menu after clearing.
            string[] shows = output.Split(new[] { Search + "Input" }, StringSplitOptions.None);
            Assert.Contains(Rows + "1/Label: 热轧工字钢", shows[1]);
            Assert.Contains(Rows + "2/Label2: 14", shows[2]);
            Assert.Contains(Rows + "2/Label3: 16.890", shows[2]);
            Assert.Contains(Rows + "4/Label1: 热轧圆钢", shows[3]);
            Assert.Contains(Rows + "8/Label: 截面计算器", shows[4]);
            // The three screens shown are the hit for 工字16, the row opened after saving, and the
            // newest favourite reopened, which must be the saved 工16.
            string[] screens = output.Split(App.Item(0) + "/Label: ");
            Assert.StartsWith("工16", screens[1]);
            Assert.StartsWith("工10", screens[2]);
            Assert.StartsWith("工16", screens[3]);
        }

        [Fact]
        public void PaidEscapeLeavesATableOpenedFromASearchLikeReturn()
        {
            string output = new App().Paid().Run(App.Steps(App.Buy, "click Canvas/LogoContainer/SearchBtn", "type " + Search + "Input 槽钢",
                App.Menu(2), "show", "key Escape", "show", "click Canvas/LogoContainer/ReturnBtn", "key Escape", "show"));
            string[] parts = output.Split(new[] { Title }, StringSplitOptions.None);
            Assert.StartsWith("冷弯内卷边槽钢", parts[1]);
            Assert.StartsWith("型钢手册", parts[2]);
            // The return button is hidden on the main scene, so clicking it prints this message
            // instead of acting.
            Assert.Contains("ReturnBtn is not shown", output);
            Assert.Contains("Canvas/AlertWindow/Label: 确定退出本软件吗？", parts[3]);
            Assert.DoesNotContain("AlertWindow", parts[2]);
        }

        [Fact]
        public void UnpaidSearchAndOpenAskForThePurchase()
        {
            string output = new App().Run("click Canvas/LogoContainer/SearchBtn", "show", "click Canvas/AlertWindow/Btn2",
                "click Canvas/LogoContainer/OpenBtn", "show");
            Assert.Contains(@"Canvas/AlertWindow/Label: 快速搜索为高级功能\n", output);
            Assert.Contains(@"Canvas/AlertWindow/Label: 打开保存为高级功能\n", output);
            Assert.DoesNotContain("SearchInput", output);
        }

        [Fact]
        public void PaidFavouritesOpenOnTheSavedSizeAndDeleteAfterAsking()
        {
            App app = new App().Paid();
            // Three saves: 工14, then 工20a from the table, then 工14 again after opening it from the
            // list. The list shows the newest first.
            string output = app.Run(App.Steps(App.Buy, App.Menu(0), App.Menu(0), App.Menu(3), App.Save, App.Menu(5), App.Save,
                "click Canvas/LogoContainer/OpenBtn", "show", "click Canvas/ProductsContainer/ScrollRect/Content/1", "show", App.Save, App.OpenNewest, "show",
                "click Canvas/LogoContainer/ReturnBtn", "click Canvas/LogoContainer/OpenBtn", "click Canvas/ProductsContainer/ScrollRect/Content/0/DeleteBtn", "show",
                "click Canvas/AlertWindow/Btn2", "show"));
            Assert.Contains("Canvas/ProductsContainer/ScrollRect/Content/0/TitleLb: 工20a", output);
            Assert.Contains("Canvas/ProductsContainer/ScrollRect/Content/1/TitleLb: 工14", output);
            // Three pieces mean 工14 was shown as a screen twice: from its list row and as the
            // newest favourite.
            Assert.Equal(3, output.Split(App.Item(0) + "/Label: 工14").Length);
            Assert.DoesNotContain(App.Item(0) + "/Label: 工20a", output);
            Assert.Contains("Canvas/AlertWindow/Label: 确定删除该文件吗？", output);
            // The deleted file was the newest of three. File names begin with the screen number,
            // here 11.
            Assert.Equal(2, app.SavedFiles().Length);
            Assert.Contains("/11.", app.SavedFiles()[0]);
            Assert.EndsWith("Canvas/ProductsContainer/ScrollRect/Content/1/TitleLb: 工14",
                output.Substring(0, output.LastIndexOf("Canvas/ProductsContainer/ScrollRect/Content/1/ContentLb")).TrimEnd());
        }

        [Fact]
        public void PaidFavouritesSavedUnderOneNumberAreBothListed()
        {
            App app = new App().Paid();
            // One favourite from screen 11 and one from screen 12. Each file name is the screen, a
            // number and xml, joined by dots.
            app.Run(App.Steps(App.Buy, App.Menu(0), App.Menu(0), App.Menu(3), App.Save, "click Canvas/LogoContainer/ReturnBtn", App.Menu(1), App.Menu(2), App.Save));
            string[] files = app.SavedFiles();
            string number = Path.GetFileName(Array.Find(files, f => f.Contains("/11."))).Split('.')[1];
            // Renaming the channel file to the I-beam file's number gives two favourites whose
            // names differ only in the screen part.
            File.Move(Array.Find(files, f => f.Contains("/12.")), Path.Combine(app.dataPath, "12." + number + ".xml"));
            // A second App on the same folder starts with fresh static state, so its list comes
            // only from the files on disk.
            string output = new App(app.dataPath).Paid().Run(App.Steps(App.Buy, "click Canvas/LogoContainer/OpenBtn", "show"));
            Assert.Contains("TitleLb: 工14", output);
            Assert.Contains("TitleLb: 〔6.3", output);
        }

        /// <summary>Flat bars (23, 24), pipes (51, 52, 53) and section calculators (81, 813): a favourite is loaded when opened from the list, not again when a table's size is opened next.</summary>
        [Theory]
        [InlineData(1, 2)]
        [InlineData(1, 3)]
        [InlineData(4, 0)]
        [InlineData(4, 1)]
        [InlineData(4, 2)]
        [InlineData(7, 0)]
        [InlineData(7, 12)]
        public void PaidFavouriteOfATypedSizeLoadsOnlyWhenOpened(int family, int entry)
        {
            // These entries open a screen with no table. After the favourite loads, the run goes
            // back twice and opens I-beam 工10 from its table.
            string output = new App().Paid().Run(App.Steps(App.Buy, App.Menu(family), App.Menu(entry), App.Save, App.OpenNewest, "show",
                "click Canvas/LogoContainer/ReturnBtn", "click Canvas/LogoContainer/ReturnBtn", App.Menu(0), App.Menu(0), App.Menu(1), "show"));
            // Split gives two pieces only if the loaded message was printed exactly once: by the
            // favourite, not by the later table row.
            Assert.Equal(2, output.Split("Label: 文件已加载成功").Length);
            Assert.Contains(App.Item(0) + "/Label: 工10", output);
        }

        [Fact]
        public void SettingsMenuOpensAboutMoreAppsPurchaseAndHelp()
        {
            string more = "click Canvas/LogoContainer/MoreBtn";
            // Replacing Canvas with click Canvas gives the same command as prefixing click. This
            // App is not paid, so the purchase row ends in the unfinished-purchase message.
            string output = new App().Run(more, App.Setting(0).Replace("Canvas", "click Canvas"), "show", "click Canvas/AlertWindow/Btn1",
                more, "click " + App.Setting(1), "click Canvas/MoreAppsContainer/ScrollRect/Content/0", "click Canvas/MoreAppsContainer/Btn",
                more, "click " + App.Setting(2), "show", more, "click " + App.Setting(3), "click Canvas/HelpInstructionsContainer/ScrollRect/Content/0");
            Assert.Contains("Canvas/AlertWindow/Btn1/Text: 前往官方微博", output);
            // The open lines record the links the player was asked to open from the about alert,
            // the first more-apps row and the first help row.
            Assert.Contains("open http://weibo.com/exampleofficial", output);
            Assert.Contains("open http://app.example/apps/calculator", output);
            Assert.Contains("Canvas/AlertContainer/Label: (red) 购买未完成", output);
            Assert.Contains("open http://app.example/help", output);
        }
    }
}
