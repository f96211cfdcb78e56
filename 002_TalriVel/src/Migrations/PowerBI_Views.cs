/*
 * Defines a database migration that adds seven SQL views, prefixed vwPBI, over the client,
 * service, search-log, user-profile and agency tables, and removes them on rollback. Up runs one
 * raw SQL batch per view through migrationBuilder.Sql, and Down issues a matching DROP VIEW for
 * each. The views rename some columns and mostly filter out archived rows, so queries that read
 * them do not have to repeat those joins and filters. vwPBIClientService reads from vwPBIClient,
 * so vwPBIClient must already exist when it is created.
 */
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20250110095943_PowerBI_Views")]
    public partial class PowerBI_Views : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // CREATE OR ALTER replaces a view of the same name instead of failing, so re-running
            // Up redefines the view. Only rows with Archived = 0 are returned, and the encrypted
            // column is exposed as it is stored, under the name SIN.
            migrationBuilder.Sql(@"
CREATE OR ALTER VIEW vwPBIClient
          AS SELECT 
            dbo.Client.Id,
            dbo.Client.Archived,
            dbo.Client.ClientsExternalIdentifier,
            dbo.Client.CompleteInterview,
            dbo.Client.FSP,
            dbo.Client.FirstName,
            dbo.Client.GenderIdentity,
            dbo.Client.Location,
            dbo.Client.MiddleName,
            dbo.Client.NumberOfDependents,
            dbo.Client.OtherContacts,
            dbo.Client.OtherInformation,
            dbo.Client.Outcomes,
            dbo.Client.SINEncrypted AS SIN,
            dbo.Client.Surname,
            dbo.Client.SyncRowVersion,
            dbo.Client.YOB 
        FROM dbo.Client
        WHERE (dbo.Client.Archived = 0)");

            // This view selects from vwPBIClient rather than dbo.Client, so the statement above
            // must run first. The inner join also inherits that view's Archived = 0 filter. For
            // example, a service row with Archived = 0 whose client has Archived = 1 finds no
            // match and does not appear.
            migrationBuilder.Sql(@"
CREATE OR ALTER VIEW vwPBIClientService
          AS SELECT 
            dbo.ClientService.Id,
            dbo.ClientService.ClientId,
            dbo.ClientService.Archived,
            dbo.ClientService.CompleteInterview,
            dbo.ClientService.NumberOfDependents,
            dbo.ClientService.OutcomeId,
            dbo.ClientService.PostalCode,
            dbo.ClientService.ReferredById,
            dbo.ClientService.IsReferred,
            dbo.ClientService.ServiceDate,
            dbo.ClientService.ServiceTypeId,
            vwPBIClient.ClientsExternalIdentifier,
            vwPBIClient.FSP,
            vwPBIClient.FirstName,
            vwPBIClient.GenderIdentity,
            vwPBIClient.Location,
            vwPBIClient.MiddleName,
            vwPBIClient.OtherInformation,
            vwPBIClient.Outcomes,
            vwPBIClient.SIN,
            vwPBIClient.Surname,
            vwPBIClient.YOB 
        FROM vwPBIClient 
        INNER JOIN dbo.ClientService ON vwPBIClient.Id = dbo.ClientService.ClientId
        WHERE (dbo.ClientService.Archived = 0)");

            // This is a plain projection of the search log with no filter or join, so it returns
            // every logged search, including its three match ids and Maximum.
            migrationBuilder.Sql(@"
CREATE OR ALTER VIEW vwPBIPhoneticSearchLog
          AS SELECT 
            dbo.PhoneticSearchLog.Id,
            dbo.PhoneticSearchLog.ActionTaken,
            dbo.PhoneticSearchLog.ClientId,
            dbo.PhoneticSearchLog.SearchDate,
            dbo.PhoneticSearchLog.SearchType,
            dbo.PhoneticSearchLog.Searched,
            dbo.PhoneticSearchLog.UserProfileId,
            dbo.PhoneticSearchLog.Match1Id,
            dbo.PhoneticSearchLog.Match2Id,
            dbo.PhoneticSearchLog.Match3Id,
            dbo.PhoneticSearchLog.Maximum 
        FROM dbo.PhoneticSearchLog");

            // None of the outer joins drops a user. A profile with a null RegionId gets null
            // RegionName and null JurisdictionName, because the jurisdiction is reached only
            // through Region. A profile with no aspnetusers row with the same Id gets a null
            // lastlogin. There is no WHERE clause, so archived and inactive profiles are included.
            migrationBuilder.Sql(@"
CREATE OR ALTER VIEW vwPBIUserCodes
          AS SELECT
            dbo.UserProfile.ID,
            dbo.UserProfile.AgencyName,
            dbo.UserProfile.AgencyType,
            dbo.UserProfile.AgentFirstName,
            dbo.UserProfile.AgentId,
            dbo.UserProfile.AgentLastName,
            dbo.UserProfile.ClientsTested_Total,
            dbo.UserProfile.DateNotificationSent AS LastDateNotificationSent,
            dbo.UserProfile.Email,
            dbo.UserProfile.ExpirationDate,
            dbo.UserProfile.FirstName,
            dbo.UserProfile.IsActive,
            dbo.UserProfile.IsAgencyAdmin,
            dbo.UserProfile.IsAgencyAllowed,
            dbo.UserProfile.IsPasswordUpdateRequired,
            dbo.UserProfile.LastName,
            dbo.UserProfile.LastSignInDate,
            dbo.UserProfile.Notes,
            dbo.UserProfile.RegionId,
            dbo.UserProfile.RequireMFA,
            dbo.UserProfile.RolesList,
            dbo.aspnetusers.lastlogin,
            dbo.Jurisdiction.Description AS JurisdictionName,
            dbo.Region.Name AS RegionName
        FROM dbo.UserProfile 
        LEFT OUTER JOIN dbo.Region ON dbo.UserProfile.RegionId = dbo.Region.Id
        LEFT OUTER JOIN dbo.Jurisdiction ON dbo.Region.JurisdictionId = dbo.Jurisdiction.Id
        LEFT OUTER JOIN dbo.aspnetusers ON dbo.aspnetusers.Id = dbo.UserProfile.Id
        ");

            // The columns and joins match vwPBIUserCodes, with UserType and Sync_Archived added
            // and ExpirationDate left out. Rows are kept only when UserType is exactly one of the
            // two literals and Sync_Archived = 0. A null UserType fails both comparisons and is
            // excluded.
            migrationBuilder.Sql(@"
CREATE OR ALTER VIEW vwPBIAgencyUsers
          AS SELECT 
            dbo.UserProfile.ID,
            dbo.UserProfile.AgentFirstName,
            dbo.UserProfile.AgentId,
            dbo.UserProfile.AgentLastName,
            dbo.UserProfile.AgencyName,
            dbo.UserProfile.AgencyType,
            dbo.UserProfile.ClientsTested_Total,
            dbo.UserProfile.DateNotificationSent AS LastDateNotificationSent,
            dbo.UserProfile.Email,
            dbo.UserProfile.FirstName,
            dbo.UserProfile.IsActive,
            dbo.UserProfile.IsAgencyAdmin,
            dbo.UserProfile.IsAgencyAllowed,
            dbo.UserProfile.IsPasswordUpdateRequired,
            dbo.UserProfile.LastName,
            dbo.UserProfile.LastSignInDate,
            dbo.UserProfile.Notes,
            dbo.UserProfile.RegionId,
            dbo.UserProfile.RequireMFA,
            dbo.UserProfile.RolesList,
            dbo.UserProfile.UserType,
            dbo.UserProfile.Sync_Archived,
            dbo.aspnetusers.lastlogin,
            dbo.Jurisdiction.Description AS JurisdictionName,
            dbo.Region.Name AS RegionName
        FROM dbo.UserProfile 
        LEFT OUTER JOIN dbo.Region ON dbo.UserProfile.RegionId = dbo.Region.Id
        LEFT OUTER JOIN dbo.Jurisdiction ON dbo.Region.JurisdictionId = dbo.Jurisdiction.Id
        LEFT OUTER JOIN dbo.aspnetusers ON dbo.aspnetusers.Id = dbo.UserProfile.Id
        WHERE (dbo.UserProfile.UserType = N'Agency user' OR dbo.UserProfile.UserType = N'PHU user') AND (dbo.UserProfile.Sync_Archived = 0)
        ");

            // DISTINCT collapses users of the same agency into one row per distinct combination of
            // the selected columns. Agency details are matched by name string, so a user whose
            // AgencyName has no Agency row still produces a row with null agency columns. Several
            // Agency rows sharing a name give several rows.
            migrationBuilder.Sql(@"
CREATE OR ALTER VIEW vwPBIPartnerAgency
          AS SELECT DISTINCT 
            dbo.UserProfile.AgencyName,
            dbo.Jurisdiction.Description AS AgencyPCJ,
            dbo.Region.Name AS AgencyPHU,
            dbo.Agency.ContactPhoneNumber AS AgencyContactPhoneNumber,
            dbo.Agency.ContactEmailAddress AS AgencyContactEmailAddress,
            dbo.Agency.Address AS AgencyAddress,
            dbo.Agency.City AS AgencyCity,
            dbo.Agency.PostalCode AS AgencyPostalCode,
            dbo.Agency.Type AS AgencyType
        FROM dbo.UserProfile 
        LEFT OUTER JOIN dbo.Region ON dbo.UserProfile.RegionId = dbo.Region.Id
        LEFT OUTER JOIN dbo.Jurisdiction ON dbo.Region.JurisdictionId = dbo.Jurisdiction.Id
        LEFT OUTER JOIN dbo.Agency ON dbo.UserProfile.AgencyName = dbo.Agency.Name
        ");

            // Unlike vwPBIAgencyUsers, this view applies no Sync_Archived or IsActive filter. It
            // returns every profile whose UserType is exactly 'PHU user'.
            migrationBuilder.Sql(@"
CREATE OR ALTER VIEW vwPBIPHUUsers
          AS SELECT ID, FirstName, AgentFirstName,
		        AgentId, LastName, AgentLastName, AgencyName
		        , Email, UserType, IsActive
		        FROM dbo.UserProfile
                WHERE UserType IN ('PHU user');
        ");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each DROP VIEW has no IF EXISTS clause, so the statement raises an error when the
            // view is absent.
            migrationBuilder.Sql(@"DROP VIEW vwPBIClient;");
            // vwPBIClientService is built on vwPBIClient, the view dropped on the line above.
            migrationBuilder.Sql(@"DROP VIEW vwPBIClientService;");
            migrationBuilder.Sql(@"DROP VIEW vwPBIPhoneticSearchLog;");
            migrationBuilder.Sql(@"DROP VIEW vwPBIUserCodes;");
            migrationBuilder.Sql(@"DROP VIEW vwPBIAgencyUsers;");
            migrationBuilder.Sql(@"DROP VIEW vwPBIPartnerAgency;");
            // All seven views are dropped, one for each view created in Up.
            migrationBuilder.Sql(@"DROP VIEW vwPBIPHUUsers;");
        }
    }
}
