using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using TalriVel.DAL;

namespace BackEnd.Tests;

/// <summary>
/// A TordeBexContext on its own SQLite database in memory, with the schema from the model and
/// lazy loading as the program has it. The database lives as long as this object.
/// </summary>
public sealed class TestDb : IDisposable
{
    public SqliteConnection Connection { get; } = new("DataSource=:memory:");
    public TordeBexContext Db { get; }

    public TestDb()
    {
        Connection.Open();
        Db = NewContext();
        Db.Database.EnsureCreated();
    }

    /// <summary>
    /// Another context on the same database, e.g. to read back what was saved.
    /// </summary>
    public TordeBexContext NewContext() =>
        new(new DbContextOptionsBuilder<TordeBexContext>().UseSqlite(Connection).UseLazyLoadingProxies().Options);

    public void Dispose()
    {
        Db.Dispose();
        Connection.Dispose();
    }
}
