using TalriVel.DAL;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace TalriVel.Migrations
{
    [DbContext(typeof(TordeBexContext))]
    [Migration("20260226141638_UserGridColumnSettings")]
    partial class UserGridColumnSettings
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "8.0.21")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            modelBuilder.Entity("TalriVel.DAL.Shared.UserGridColumnSetting", b =>
                {
                    b.Property<string>("UserName")
                        .HasColumnType("nvarchar(450)");

                    b.Property<string>("ViewName")
                        .HasColumnType("nvarchar(450)");

                    b.Property<string>("GridName")
                        .HasColumnType("nvarchar(450)");

                    b.Property<string>("ColumnKey")
                        .HasColumnType("nvarchar(450)");

                    b.HasKey("UserName", "ViewName", "GridName", "ColumnKey");

                    b.ToTable("UserGridColumnSettings");
                });
#pragma warning restore 612, 618
        }
    }
}
