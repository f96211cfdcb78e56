using Microsoft.EntityFrameworkCore;
using TalriVel.DAL;
using Xunit;

namespace BackEnd.Tests;

public class MigrationsTests
{
    // The login orders the pending migrations by name and compares their 14-digit ids as numbers.
    [Fact]
    public void MigrationsAreFoundInIdOrder()
    {
        using var db = new TordeBexContext(new DbContextOptionsBuilder<TordeBexContext>().UseSqlite("DataSource=:memory:").Options);
        var ids = db.Database.GetMigrations().ToList();
        Assert.Equal("20220129085718_IdeaProjectState", ids[0]);
        Assert.Equal("20261120141338_ProductTreeRework", ids[^1]);
        Assert.All(ids.Zip(ids.Skip(1)), p => Assert.True(long.Parse(p.First[..14]) < long.Parse(p.Second[..14]), p.Second));
    }
}
