// A caller's part, once for each of the seven parts: run it with example/run, which starts the
// state-server and SQL Server stand-ins from stubs/ on 127.0.0.1 and stops them again.
using System;
using System.Data;
using System.IO;
using System.Linq;
using CDUsbDisk;
using Des;
using Net;
using SingerP;
using SongBase;

/// <summary>
/// Each demo step goes to standard output, so a run can be checked by reading what it prints.
/// </summary>
class Program
{
    /// <summary>
    /// Shows each slot of a page as its first cell, followed by its second cell when the page has
    /// more than one column.
    /// </summary>
    static string Show(string[,] page)
    {
        return string.Join(", ", Enumerable.Range(0, page.GetLength(0)).Select(i => page[i, 0] + (page.GetLength(1) > 1 ? " " + page[i, 1] : "")));
    }

    static void Main(string[] args)
    {
        // The drive type code defaults to "3", the type under which DiskFindTests expects the root
        // "/" to be listed.
        string driveType = args.Length > 0 ? args[0] : "3";
        Console.WriteLine("DiskFind.FinaUsb(\"" + driveType + "\"): " + string.Join(", ", new DiskFind().FinaUsb(driveType).Cast<string>()));

        // Both seal and open use this same key pair, so the printed round trip should give back
        // "点歌 42" unchanged.
        var des = new DesLock("vodkey01", "vodkey02");
        string sealedText = des.EncryptDES("点歌 42");
        Console.WriteLine("DesLock: " + sealedText + " -> " + des.DecryptDES(sealedText));

        var table = new DataTable();
        foreach (string column in new[] { "id", "name", "price", "type" })
            table.Columns.Add(column);
        for (int i = 1; i <= 5; i++)
            table.Rows.Add("" + i, "song " + i, "" + i * 10, "pop");
        // All three pagers read the same five-row table. With pages of 2 there are three pages, so
        // the three downs reach page 3 and the final up goes back to page 2.
        var singers = new SingerPage { SongTab = table };
        var types = new FoodTypePage.Page { SongTab = table };
        var foods = new FoodPage.Page { SongTab = table };
        foreach (string step in new[] { "down", "down", "down", "up" })
        {
            bool down = step == "down";
            // SingerPage gives a string array and counts its pages in Page; the other two pagers
            // give two-dimensional pages and count them in SPage.
            Console.WriteLine("SingerPage " + step + ": " + string.Join(", ", down ? singers.PageDownSongTxt(2) : singers.PageUpSongTxt(2)) + " (page " + singers.NowPage + " of " + singers.Page + ")");
            Console.WriteLine("FoodTypePage " + step + ": " + Show(down ? types.PageDownSongTxt(2) : types.PageUpSongTxt(2)) + " (page " + types.NowPage + " of " + types.SPage + ")");
            Console.WriteLine("FoodPage " + step + ": " + Show(down ? foods.PageDownSongTxt(2) : foods.PageUpSongTxt(2)) + " (page " + foods.NowPage + " of " + foods.SPage + ")");
        }

        var sources = new[] { "Data Source=127.0.0.1,14330;User ID=sa;Password=x", "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.GetTempFileName() };
        for (int sa = 1; sa <= 2; sa++)
        {
            var data = new Data(sources[sa - 1]);
            data.Selectsql = "CREATE TABLE songs (title TEXT)";
            data.sqladd(sa);
            data.Selectsql = "INSERT INTO songs VALUES ('月亮代表我的心'), ('Rain')";
            data.sqladd(sa);
            data.Selectsql = "SELECT title FROM songs";
            // sqlsatrt runs the current Selectsql and returns the table, whose first column holds
            // the titles.
            Console.WriteLine("Data sa " + sa + ": " + string.Join(", ", data.sqlsatrt("songs", sa).Rows.Cast<DataRow>().Select(row => row[0])));
        }

        // GetLocalIP must run before SendKey, because the state server answers only a query that
        // carries the address GetLocalIP stores in ClientSetIP.
        var net = new SCNET("vodkey01", "vodkey02", "127.0.0.1");
        net.GetLocalIP();
        Console.WriteLine("SCNET.SendKey(5) from " + net.ClientSetIP + ": " + net.SendKey(5));
        // receive waits for the state server's answer. With no server, RunStation stays 0, as
        // SCNETTests shows.
        net.receive();
        Console.WriteLine("SCNET.receive: RunStation " + net.RunStation + ", RKey " + net.RKey);
    }
}
