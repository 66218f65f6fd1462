/*
 * Checks SongBase.Data against both back ends through the four calls sqlset, sqlsatrt, sqladd and
 * sqladp. NewData builds a Data object whose songs table holds exactly two titles; each test then
 * sets Selectsql before calling into Data. The cases cover reading rows back under the table name,
 * a failing query giving null, a failing statement throwing, and an adapter writing one edited row
 * back.
 */
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using SongBase;
using Stubs;
using Xunit;

// sa 1 goes through SqlClient to the SQL Server stand-in, any other sa through the OleDb stand-in;
// both keep their data in a SQLite file that the test makes.
public class DataTests
{
    private const int SqlServerPort = 14330;

    static DataTests()
    {
        // The static constructor runs once, so every sa 1 test shares this one database file. That
        // shared file is why NewData empties songs before filling it.
        TdsServer.Start(SqlServerPort, Path.GetTempFileName());
    }

    private static Data NewData(int sa)
    {
        var data = new Data(sa == 1
            ? "Data Source=127.0.0.1," + SqlServerPort + ";User ID=sa;Password=x"
            : "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.GetTempFileName());
        // DELETE leaves the table empty, so SQLite numbers the two new rows 1 and 2 again on every
        // call.
        data.Selectsql = "CREATE TABLE IF NOT EXISTS songs (id INTEGER PRIMARY KEY, title TEXT); DELETE FROM songs";
        data.sqladd(sa);
        data.Selectsql = "INSERT INTO songs (title) VALUES ('月亮代表我的心'), ('Rain')";
        data.sqladd(sa);
        return data;
    }

    private static string[] Titles(DataTable table)
    {
        return table.Rows.Cast<DataRow>().Select(row => row["title"].ToString()).ToArray();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void RowsThatSqladdAddsAreReadBackUnderTheTableName(int sa)
    {
        Data data = NewData(sa);
        data.Selectsql = "SELECT id, title FROM songs ORDER BY id";
        var titles = new[] { "月亮代表我的心", "Rain" };
        Assert.Equal(titles, Titles(data.sqlset("songs", sa).Tables["songs"]));
        Assert.Equal(titles, Titles(data.sqlsatrt("songs", sa)));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void SqlsatrtGivesNullWhenTheQueryFails(int sa)
    {
        Data data = NewData(sa);
        // No table named missing exists, so the query fails, and sqlsatrt answers null rather than
        // throwing.
        data.Selectsql = "SELECT title FROM missing";
        Assert.Null(data.sqlsatrt("missing", sa));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void SqladdPassesOnAStatementThatFails(int sa)
    {
        Data data = NewData(sa);
        // id 1 already belongs to the first title NewData inserted, so the primary key rejects
        // this row.
        data.Selectsql = "INSERT INTO songs (id, title) VALUES (1, 'Again')";
        Assert.ThrowsAny<DbException>(() => data.sqladd(sa));
    }

    [Fact]
    public void SqladpAdapterFillsAndUpdatesThroughItsClosedConnection()
    {
        Data data = NewData(2);
        data.Selectsql = "SELECT id, title FROM songs ORDER BY id";
        var adapter = data.sqladp();
        var set = new DataSet();
        adapter.Fill(set, "songs");
        set.Tables["songs"].Rows[1]["title"] = "Snow";
        // The update command is built on the adapter's own connection, which is left closed;
        // DbDataAdapter.Update opens it for the write.
        DbCommand update = adapter.SelectCommand.Connection.CreateCommand();
        update.CommandText = "UPDATE songs SET title = @title WHERE id = @id";
        foreach (string column in new[] { "title", "id" })
        {
            DbParameter parameter = update.CreateParameter();
            parameter.ParameterName = "@" + column;
            parameter.SourceColumn = column;
            update.Parameters.Add(parameter);
        }
        adapter.UpdateCommand = update;
        // Only the second row was edited, so exactly one row is written back.
        Assert.Equal(1, adapter.Update(set, "songs"));
        Assert.Equal(new[] { "月亮代表我的心", "Snow" }, Titles(data.sqlsatrt("songs", 2)));
    }
}
