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
            string[] parts = output.Split(new[] { Title }, StringSplitOptions.None);
            Assert.StartsWith("热轧型钢", parts[1]);
            Assert.Contains(Rows + "0/Label: 热轧工字钢", parts[0]);
            Assert.StartsWith("型钢手册", parts[2]);
            Assert.StartsWith("型钢手册", parts[3]);
            Assert.Contains("Canvas/AlertWindow/Label: 确定退出本软件吗？", parts[4]);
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
            Assert.Equal(3, tables.Length);
            Assert.Contains(Rows + "3/Label1: 14", tables[2]);
            Assert.Contains(Title + "热轧工字钢", tables[2]);
        }

        [Fact]
        public void PaidSearchFindsEntriesAndRowsAndOpensAHit()
        {
            string output = new App().Paid().Run(App.Steps(App.Buy, "click Canvas/LogoContainer/SearchBtn",
                "type " + Search + "Input 工字", "show", "type " + Search + "Input 工字14", "show", "type " + Search + "Input 16", "show",
                "click " + Search + "ClearBtn", "show", "type " + Search + "Input 工字16", App.Menu(2), "show"));
            string[] shows = output.Split(new[] { Search + "Input" }, StringSplitOptions.None);
            Assert.Contains(Rows + "1/Label: 热轧工字钢", shows[1]);
            Assert.Contains(Rows + "2/Label2: 14", shows[2]);
            Assert.Contains(Rows + "2/Label3: 16.890", shows[2]);
            Assert.Contains(Rows + "4/Label1: 热轧圆钢", shows[3]);
            Assert.Contains(Rows + "8/Label: 截面计算器", shows[4]);
            Assert.Contains(App.Item(0) + "/Label: 工16", output);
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
            string[] save = { "click Canvas/LogoContainer/FileBtn", "click Canvas/FileContainer/Content/SaveBtn", "click Canvas/LogoContainer/ReturnBtn" };
            string output = app.Run(App.Steps(App.Buy, App.Menu(0), App.Menu(0), App.Menu(3), save, App.Menu(5), save,
                "click Canvas/LogoContainer/OpenBtn", "show", "click Canvas/ProductsContainer/ScrollRect/Content/1", "show",
                "click Canvas/LogoContainer/ReturnBtn", "click Canvas/LogoContainer/OpenBtn", "click Canvas/ProductsContainer/ScrollRect/Content/0/DeleteBtn", "show",
                "click Canvas/AlertWindow/Btn2", "show"));
            Assert.Contains("Canvas/ProductsContainer/ScrollRect/Content/0/TitleLb: 工20a", output);
            Assert.Contains("Canvas/ProductsContainer/ScrollRect/Content/1/TitleLb: 工14", output);
            Assert.Contains(App.Item(0) + "/Label: 工14", output);
            Assert.Contains("Canvas/AlertWindow/Label: 确定删除该文件吗？", output);
            Assert.Single(app.SavedFiles());
            Assert.Contains("/11.", app.SavedFiles()[0]);
            Assert.EndsWith("Canvas/ProductsContainer/ScrollRect/Content/OpenFileItem/TitleLb: 工14",
                output.Substring(0, output.LastIndexOf("Canvas/ProductsContainer/ScrollRect/Content/OpenFileItem/ContentLb")).TrimEnd());
        }

        [Fact]
        public void SettingsMenuOpensAboutMoreAppsPurchaseAndHelp()
        {
            string more = "click Canvas/LogoContainer/MoreBtn";
            string output = new App().Run(more, App.Setting(0).Replace("Canvas", "click Canvas"), "show", "click Canvas/AlertWindow/Btn1",
                more, "click " + App.Setting(1), "click Canvas/MoreAppsContainer/ScrollRect/Content/0", "click Canvas/MoreAppsContainer/Btn",
                more, "click " + App.Setting(2), "show", more, "click " + App.Setting(3), "click Canvas/HelpInstructionsContainer/ScrollRect/Content/0");
            Assert.Contains("Canvas/AlertWindow/Btn1/Text: 前往官方微博", output);
            Assert.Contains("open http://weibo.com/exampleofficial", output);
            Assert.Contains("open http://app.example/apps/calculator", output);
            Assert.Contains("Canvas/AlertContainer/Label: (red) 购买未完成", output);
            Assert.Contains("open http://app.example/help", output);
        }
    }
}
