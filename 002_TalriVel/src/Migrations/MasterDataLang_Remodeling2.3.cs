using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    public partial class MasterDataLang_Remodeling2 : Migration
    {
    }
}
