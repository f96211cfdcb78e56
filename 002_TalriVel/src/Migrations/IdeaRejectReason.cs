namespace TalriVel.Migrations;

using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using TalriVel.DAL;

[DbContext(typeof(TordeBexContext))]
[Migration("20251223074246_IdeaRejectReason")]
public partial class IdeaRejectReason : Migration
{
}
