using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    public partial class UserContextID_ExtViewsUpdate : Migration
    {
    }
}
