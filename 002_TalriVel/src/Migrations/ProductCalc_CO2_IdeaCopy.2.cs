using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    public partial class ProductCalc_CO2_IdeaCopy : Migration
    {
    }
}
