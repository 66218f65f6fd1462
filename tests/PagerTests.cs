/*
 * Drives all three pagers through the same cases by wrapping each one in a Pager. A Pager's
 * delegates give a page as one string per slot, the current page number, the page count, and the
 * text expected for a given table row. Make fills a four-column table whose cells read
 * "column-row" and picks the pager by name. AssertPage then compares a returned page with ten
 * expected slots.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SingerP;
using Xunit;

// The three pagers share their rules; each test walks all three through SongTab, each reading its
// own columns: SingerPage column 1, FoodTypePage.Page column 0, FoodPage.Page columns 0 to 3.
public class PagerTests
{
    private class Pager
    {
        public Func<int, string[]> Down, Up;
        public Func<int> NowPage, Pages;
        public Func<int, string> Row;
    }

    public static IEnumerable<object[]> Names()
    {
        return new[] { new object[] { "SingerPage" }, new object[] { "FoodTypePage" }, new object[] { "FoodPage" } };
    }

    private static string[] Slots(string[,] page)
    {
        if (page == null)
            return null;
        // The cells of a slot are joined with "|" and the outer bars are trimmed. For example,
        // cells "0-3", "", "", "" give "0-3", and an all-empty slot gives "".
        return Enumerable.Range(0, page.GetLength(0))
            .Select(i => string.Join("|", Enumerable.Range(0, page.GetLength(1)).Select(j => page[i, j])).Trim('|'))
            .ToArray();
    }

    private static Pager Make(string name, int rows)
    {
        var table = new DataTable();
        for (int c = 0; c < 4; c++)
            table.Columns.Add("c" + c);
        for (int r = 0; r < rows; r++)
            table.Rows.Add("0-" + r, "1-" + r, "2-" + r, "3-" + r);
        if (name == "SingerPage")
        {
            var pager = new SingerPage { SongTab = table };
            return new Pager { Down = pager.PageDownSongTxt, Up = pager.PageUpSongTxt, NowPage = () => pager.NowPage, Pages = () => pager.Page, Row = r => "1-" + r };
        }
        if (name == "FoodTypePage")
        {
            var pager = new FoodTypePage.Page { SongTab = table };
            return new Pager { Down = n => Slots(pager.PageDownSongTxt(n)), Up = n => Slots(pager.PageUpSongTxt(n)), NowPage = () => pager.NowPage, Pages = () => pager.SPage, Row = r => "0-" + r };
        }
        var foods = new FoodPage.Page { SongTab = table };
        return new Pager { Down = n => Slots(foods.PageDownSongTxt(n)), Up = n => Slots(foods.PageUpSongTxt(n)), NowPage = () => foods.NowPage, Pages = () => foods.SPage, Row = r => $"0-{r}|1-{r}|2-{r}|3-{r}" };
    }

    // The page that starts at row first, with empty slots past the last row.
    private static void AssertPage(Pager pager, string[] shown, int first, int rows, int nowPage)
    {
        // There are always ten slots, because every test pages by 10; slot r holds row r's text
        // while r < rows and is empty after that.
        Assert.Equal(Enumerable.Range(first, 10).Select(r => r < rows ? pager.Row(r) : ""), shown);
        Assert.Equal(nowPage, pager.NowPage());
    }

    [Theory]
    [MemberData(nameof(Names))]
    public void PagingDownAndUpWalksThePagesAndWraps(string name)
    {
        // 23 rows in pages of 10 make three pages, the last holding rows 20 to 22 and seven empty
        // slots. Down past page 3 wraps to page 1, and Up from page 1 wraps to page 3.
        Pager pager = Make(name, 23);
        AssertPage(pager, pager.Down(10), 0, 23, 1);
        Assert.Equal(3, pager.Pages());
        AssertPage(pager, pager.Down(10), 10, 23, 2);
        AssertPage(pager, pager.Down(10), 20, 23, 3);
        AssertPage(pager, pager.Down(10), 0, 23, 1);
        AssertPage(pager, pager.Up(10), 20, 23, 3);
        AssertPage(pager, pager.Up(10), 10, 23, 2);
        AssertPage(pager, pager.Up(10), 0, 23, 1);
    }

    [Theory]
    [MemberData(nameof(Names))]
    public void PagingUpFromASingleShortPageStaysOnIt(string name)
    {
        Pager pager = Make(name, 5);
        AssertPage(pager, pager.Down(10), 0, 5, 1);
        // With only one page, Up wraps onto that same page.
        AssertPage(pager, pager.Up(10), 0, 5, 1);
        Assert.Equal(1, pager.Pages());
    }

    [Theory]
    [MemberData(nameof(Names))]
    public void AnEmptyTableGivesNull(string name)
    {
        Pager pager = Make(name, 0);
        // An empty table has no page at all, so both directions give null rather than ten empty
        // slots.
        Assert.Null(pager.Down(10));
        Assert.Null(pager.Up(10));
    }
}
