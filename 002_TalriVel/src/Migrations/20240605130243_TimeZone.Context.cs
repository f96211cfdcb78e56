/*
 * Declares an Entity Framework Core migration type with an empty parameterless constructor.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

namespace TalriVel.Migrations
{
    public partial class TimeZone : Migration
    {
        public TimeZone()
        {
        }
    }
}
