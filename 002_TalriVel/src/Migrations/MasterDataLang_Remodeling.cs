using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable
#pragma warning disable CS8981

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    public partial class MasterDataLang_Remodeling : Migration
    {
    }
}
