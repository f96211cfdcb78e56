#pragma warning disable 1591

using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace TalriVel.Migrations
{
    partial class IdeaProjectState
    {
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder.HasAnnotation(
				"Relational:MaxIdentifierLength",
				128
			);
            modelBuilder.HasAnnotation(
				"ProductVersion",
				"5.0.9"
			);
            modelBuilder.HasAnnotation(
				"SqlServer:ValueGenerationStrategy",
				SqlServerValueGenerationStrategy.IdentityColumn
			);
            modelBuilder.Entity(
				"TalriVel.Models.Action",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<int>("Capacity")
						.HasColumnType(
							"int"
						);
					b.Property<Guid>("ClientID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<string>("Course")
						.IsRequired(
							true
						)
						.HasMaxLength(
							200
						)
						.HasColumnType(
							"nvarchar(200)"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("Description")
						.IsRequired(
							true
						)
						.HasMaxLength(
							200
						)
						.HasColumnType(
							"nvarchar(200)"
						);
					b.Property<DateTime?>("DueDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<DateTime?>("FeedbackDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("FeedbackText")
						.HasMaxLength(
							200
						)
						.HasColumnType(
							"nvarchar(200)"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<int?>("PriorityID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("PriorityLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<Guid?>("ResponsibleID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<int?>("StatusID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("StatusLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"ClientID"
					);
					b.HasIndex(
						"ResponsibleID"
					);
					b.HasIndex(
						"PriorityID",
						"PriorityLanguageID"
					);
					b.HasIndex(
						"StatusID",
						"StatusLanguageID"
					);

					b.ToTable(
						"Action"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ActionAssign",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<Guid>("ActionID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<Guid>("IdeaID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"ActionID"
					);
					b.HasIndex(
						"IdeaID"
					);

					b.ToTable(
						"ActionAssign"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ActionFile",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<Guid>("ActionID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<byte[]>("AttachedFile")
						.HasColumnType(
							"varbinary(max)"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("Description")
						.IsRequired(
							true
						)
						.HasMaxLength(
							200
						)
						.HasColumnType(
							"nvarchar(200)"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("OriginalFilename")
						.IsRequired(
							true
						)
						.HasMaxLength(
							200
						)
						.HasColumnType(
							"nvarchar(200)"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"ActionID"
					);

					b.ToTable(
						"ActionFile"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ActionPriority",
				b => {
					b.Property<int>("ID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("LanguageID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("Short")
						.IsRequired(
							true
						)
						.HasMaxLength(
							1
						)
						.HasColumnType(
							"nvarchar(1)"
						);
					b.HasKey(
						"ID",
						"LanguageID"
					);

					b.ToTable(
						"ActionPriority"
					);
					b.HasData(
						new
						{
							ID = 1,
							LanguageID = "de",
							Name = "hoch",
							Short = "A"
						},
						new
						{
							ID = 2,
							LanguageID = "de",
							Name = "mittel",
							Short = "B"
						},
						new
						{
							ID = 3,
							LanguageID = "de",
							Name = "niedrig",
							Short = "C"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ActionStatus",
				b => {
					b.Property<int>("ID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("LanguageID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.HasKey(
						"ID",
						"LanguageID"
					);

					b.ToTable(
						"ActionStatus"
					);
					b.HasData(
						new
						{
							ID = 1,
							LanguageID = "de",
							Name = "offen"
						},
						new
						{
							ID = 2,
							LanguageID = "de",
							Name = "in Arbeit"
						},
						new
						{
							ID = 3,
							LanguageID = "de",
							Name = "erledigt"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.AgendaTemplate",
				b => {
					b.Property<int>("ID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("LanguageID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<string>("TemplateText")
						.IsRequired(
							true
						)
						.HasColumnType(
							"nvarchar(max)"
						);
					b.HasKey(
						"ID",
						"LanguageID"
					);

					b.ToTable(
						"AgendaTemplate"
					);
					b.HasData(
						new
						{
							ID = 1,
							LanguageID = "de",
							Name = "Konkurrenz Analyse",
							TemplateText = "1) Eröffnung und Einleitung, gegenseitige Vorstellung, Übersicht DFMA\r\n2) Analyseumfang, Vorstellung der Konkurrenz Produkte, Stand der Entwicklung der eigenen Produkten\r\n3) Zieldefinition und erwünschte Resultate, Abstimmung zum Vorgehen\r\n4) Zerlegung der verschiedenen Produkten mit DFA-Grob - Analyse und Ideenaufnahme(...)\r\n5) Vertiefung der Analysen mit DFA Detailfragen(evtl.)\r\n6) Klassifizierung der Befunden und Brainstorming zur Produktoptimierung\r\n7) Entwicklung neue Entwürfen(evtl.), Konkretisierung der Ideen\r\n8) Bewertung der Entwürfe / Ideen hinsichtlich Einsparungspotentialen und Risiken"
						},
						new
						{
							ID = 2,
							LanguageID = "de",
							Name = "Setup/ Architektur",
							TemplateText = "1) Eröffnung und Einleitung, gegenseitige Vorstellung, Übersicht DFMA\r\n2) Zieldefinition und erwünschte Resultate, Abstimmung zum Vorgehen\r\n3) Analyseumfang, Stand der Entwicklung\r\n4) Konzept - Analyse und Bearbeitung der Detailfragen zur Konzeptanalyse\r\n5) Knackpunkte, Brainstorming zu Produktoptimierung\r\n6) Konkretisierung neuer Ideen und Bewertung hinsichtlic Kundennutzen, Produktkosten und Risiken\r\n7) Umsetzungsentscheidungen, weiteres Vorgehe"
						},
						new
						{
							ID = 3,
							LanguageID = "de",
							Name = "PickUp / DFA (Groboptimierung)",
							TemplateText = "1) Eröffnung und Einleitung, gegenseitige Vorstellung, Übersicht DFMA\r\n2) Zieldefinition und erwünschte Resultate, Abstimmung zum Vorgehen\r\n3) Analyseumfang, Stand der Entwicklung\r\n4) DFA IST Analyse und Bearbeitung der Detailfragen zur DFA IST Analyse\r\n5) Knackpunkte, Brainstorming zu Produktoptimierung\r\n6) Konkretisierung neuer Ideen und Bewertung hinsichtlich Einsparungspotentialen und Risiken\r\n7) Umsetzungsentscheidungen, weiteres Vorgehen"
						},
						new
						{
							ID = 4,
							LanguageID = "de",
							Name = "CheckUp / DFA (Feinoptimierung)",
							TemplateText = "1) Eröffnung und Einleitung\r\n2) Neuer Stand der Entwicklung\r\n3) Aktualisierung Stand der Entwicklung in Delta - Bewertung / Bericht / DFA\r\n4) Brainstorming zur weitere Produktoptimierung\r\n5) Konkretisierung neuer Ideen, Bewertung hinsichtlich Einsparungspotentialen und Risiken\r\n6) Umsetzungsentscheidungen, weiteres Vorgehen"
						},
						new
						{
							ID = 5,
							LanguageID = "de",
							Name = "DFM Concurrent Costing (ZSB/ Teileoptimierung)",
							TemplateText = "1) Eröffnung und Einleitung\r\n2) Neuer Stand der Entwicklun / Anforderungen\r\n3) Herstellmöglichkeiten der Teile\r\n4) Brainstorming für Optimierung auf Teile / ZSB Ebene\r\n5) Technologie - Vergleich bzgl.Kosten und Risiken\r\n6) Konkretisieren und Entscheidung weiteres Vorgehen"
						},
						new
						{
							ID = 6,
							LanguageID = "de",
							Name = "Feedback",
							TemplateText = "1) Eröffnung und Einleitung\r\n2) Stand der Entwicklung / Übergabe an der Serie\r\n3) Aktualisierung der Delta - Bewertung / Bericht / DFA\r\n4) Bilanz, „lessons learned"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Client",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<string>("CountryID")
						.IsRequired(
							true
						)
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("DefaultCurrencyID")
						.IsRequired(
							true
						)
						.HasMaxLength(
							3
						)
						.HasColumnType(
							"nvarchar(3)"
						);
					b.Property<string>("DefaultLanguageID")
						.IsRequired(
							true
						)
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasColumnType(
							"nvarchar(max)"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"CountryID"
					);
					b.HasIndex(
						"DefaultCurrencyID"
					);
					b.HasIndex(
						"DefaultLanguageID"
					);

					b.ToTable(
						"Client"
					);
					b.HasData(
						new
						{
							ID = new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
							CountryID = "DE",
							DefaultCurrencyID = "EUR",
							DefaultLanguageID = "de",
							InsertDate = new DateTime(2022, 1, 29, 9, 57, 17, 289, DateTimeKind.Local).AddTicks(2876),
							InsertUser = "jdoe",
							Name = "Example Corp"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.CostPriority",
				b => {
					b.Property<int>("ID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("LanguageID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.HasKey(
						"ID",
						"LanguageID"
					);

					b.ToTable(
						"CostPriority"
					);
					b.HasData(
						new
						{
							ID = 1,
							LanguageID = "de",
							Name = "hoch"
						},
						new
						{
							ID = 2,
							LanguageID = "de",
							Name = "mittel"
						},
						new
						{
							ID = 3,
							LanguageID = "de",
							Name = "niedrig"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Country",
				b => {
					b.Property<string>("ID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.HasKey(
						"ID"
					);

					b.ToTable(
						"Country"
					);
					b.HasData(
						new
						{
							ID = "DE",
							Name = "Deutschland"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Currency",
				b => {
					b.Property<string>("ID")
						.HasMaxLength(
							3
						)
						.HasColumnType(
							"nvarchar(3)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<string>("Subunit")
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<int?>("SubunitFactor")
						.HasColumnType(
							"int"
						);
					b.Property<string>("Symbol")
						.HasMaxLength(
							1
						)
						.HasColumnType(
							"nvarchar(1)"
						);
					b.HasKey(
						"ID"
					);

					b.ToTable(
						"Currency"
					);
					b.HasData(
						new
						{
							ID = "EUR",
							Name = "Europäischer Euro",
							Subunit = "Cents",
							SubunitFactor = 100,
							Symbol = "€"
						},
						new
						{
							ID = "JPY",
							Name = "Japanische Yen",
							Subunit = "Sen",
							SubunitFactor = 100,
							Symbol = "¥"
						},
						new
						{
							ID = "USD",
							Name = "US Amerikanische Dollar",
							Subunit = "Cents",
							SubunitFactor = 100,
							Symbol = "$"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Employee",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<string>("AdressLine1")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<string>("AdressLine2")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<string>("City")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<Guid?>("ClientID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("EmployeeID")
						.IsRequired(
							true
						)
						.HasMaxLength(
							20
						)
						.HasColumnType(
							"nvarchar(20)"
						);
					b.Property<string>("Firstname")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("Lastname")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<string>("Mail")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<string>("Mobile")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<string>("Phone")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<int?>("Title")
						.HasColumnType(
							"int"
						);
					b.Property<string>("WindowsUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<string>("ZipCode")
						.IsRequired(
							true
						)
						.HasMaxLength(
							5
						)
						.HasColumnType(
							"nvarchar(5)"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"ClientID"
					);

					b.ToTable(
						"Employee"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Fulfillment",
				b => {
					b.Property<int>("ID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("LanguageID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							30
						)
						.HasColumnType(
							"nvarchar(30)"
						);
					b.HasKey(
						"ID",
						"LanguageID"
					);

					b.ToTable(
						"Fulfillment"
					);
					b.HasData(
						new
						{
							ID = 1,
							LanguageID = "de",
							Name = "voll"
						},
						new
						{
							ID = 2,
							LanguageID = "de",
							Name = "teilweise"
						},
						new
						{
							ID = 3,
							LanguageID = "de",
							Name = "nicht"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Idea",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<string>("Category")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<Guid>("ClientID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("Description")
						.IsRequired(
							true
						)
						.HasMaxLength(
							200
						)
						.HasColumnType(
							"nvarchar(200)"
						);
					b.Property<decimal>("DevInvestCostsEstTotalPart")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<decimal>("DevInvestDirectTotalPart")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<decimal>("DevSpendHours")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<decimal>("DirectCosts")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<int?>("ImplementYear")
						.HasColumnType(
							"int"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<decimal>("InvestmentCosts")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<string>("Number")
						.IsRequired(
							true
						)
						.HasMaxLength(
							20
						)
						.HasColumnType(
							"nvarchar(20)"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<string>("PostCondition")
						.IsRequired(
							true
						)
						.HasMaxLength(
							200
						)
						.HasColumnType(
							"nvarchar(200)"
						);
					b.Property<string>("PreCondition")
						.IsRequired(
							true
						)
						.HasMaxLength(
							200
						)
						.HasColumnType(
							"nvarchar(200)"
						);
					b.Property<Guid>("ProjectID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<int?>("ProjectStateAtCreationID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("ProjectStateAtCreationLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<int?>("ProjectStateCompleteUntilID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("ProjectStateCompleteUntilLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<bool>("Protected")
						.HasColumnType(
							"bit"
						);
					b.Property<int?>("RelationID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("RelationLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<int?>("RiskCostID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("RiskCostLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<int?>("RiskFunctionID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("RiskFunctionLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<int?>("RiskTimeID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("RiskTimeLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<int?>("RiskWeightID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("RiskWeightLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<int?>("StatusID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("StatusLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<float>("Weight")
						.HasColumnType(
							"real"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"ClientID"
					);
					b.HasIndex(
						"ProjectID"
					);
					b.HasIndex(
						"ProjectStateAtCreationID",
						"ProjectStateAtCreationLanguageID"
					);
					b.HasIndex(
						"ProjectStateCompleteUntilID",
						"ProjectStateCompleteUntilLanguageID"
					);
					b.HasIndex(
						"RelationID",
						"RelationLanguageID"
					);
					b.HasIndex(
						"RiskCostID",
						"RiskCostLanguageID"
					);
					b.HasIndex(
						"RiskFunctionID",
						"RiskFunctionLanguageID"
					);
					b.HasIndex(
						"RiskTimeID",
						"RiskTimeLanguageID"
					);
					b.HasIndex(
						"RiskWeightID",
						"RiskWeightLanguageID"
					);
					b.HasIndex(
						"StatusID",
						"StatusLanguageID"
					);

					b.ToTable(
						"Idea"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.IdeaItemPost",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<decimal>("AssemblyInvest")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("Description")
						.IsRequired(
							true
						)
						.HasMaxLength(
							200
						)
						.HasColumnType(
							"nvarchar(200)"
						);
					b.Property<Guid>("IdeaID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<decimal>("LaborCost")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<decimal>("ManuInvest")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<int>("NumberOfParts")
						.HasColumnType(
							"int"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<decimal>("PartCost")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<float>("PartWeight")
						.HasColumnType(
							"real"
						);
					b.Property<string>("Partnumber")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"IdeaID"
					);

					b.ToTable(
						"IdeaItemPost"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.IdeaItemPre",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<decimal>("AssemblyInvest")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("Description")
						.IsRequired(
							true
						)
						.HasMaxLength(
							200
						)
						.HasColumnType(
							"nvarchar(200)"
						);
					b.Property<Guid>("IdeaID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<decimal>("LaborCost")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<decimal>("ManuInvest")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<int>("NumberOfParts")
						.HasColumnType(
							"int"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<decimal>("PartCost")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<float>("PartWeight")
						.HasColumnType(
							"real"
						);
					b.Property<string>("Partnumber")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"IdeaID"
					);

					b.ToTable(
						"IdeaItemPre"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.IdeaRelation",
				b => {
					b.Property<int>("ID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("LanguageID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.HasKey(
						"ID",
						"LanguageID"
					);

					b.ToTable(
						"IdeaRelation"
					);
					b.HasData(
						new
						{
							ID = 1,
							LanguageID = "de",
							Name = "Chance"
						},
						new
						{
							ID = 2,
							LanguageID = "de",
							Name = "Risiko"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.IdeaRisk",
				b => {
					b.Property<int>("ID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("LanguageID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.HasKey(
						"ID",
						"LanguageID"
					);

					b.ToTable(
						"IdeaRisk"
					);
					b.HasData(
						new
						{
							ID = 1,
							LanguageID = "de",
							Name = "gering"
						},
						new
						{
							ID = 2,
							LanguageID = "de",
							Name = "mittel"
						},
						new
						{
							ID = 3,
							LanguageID = "de",
							Name = "hoch"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.IdeaSecond",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<decimal>("AddToolingDirectCost")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<decimal>("DirectCost")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<decimal>("EngineerAddCost")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<bool>("EngineerNeed")
						.HasColumnType(
							"bit"
						);
					b.Property<Guid>("IdeaID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<int>("LCYears")
						.HasColumnType(
							"int"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<string>("Product")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<int>("QuantityLC")
						.HasColumnType(
							"int"
						);
					b.Property<bool>("ToolUsage")
						.HasColumnType(
							"bit"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"IdeaID"
					);

					b.ToTable(
						"IdeaSecond"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.IdeaStatus",
				b => {
					b.Property<int>("ID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("LanguageID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("Short")
						.IsRequired(
							true
						)
						.HasMaxLength(
							1
						)
						.HasColumnType(
							"nvarchar(1)"
						);
					b.HasKey(
						"ID",
						"LanguageID"
					);

					b.ToTable(
						"IdeaStatus"
					);
					b.HasData(
						new
						{
							ID = 1,
							LanguageID = "de",
							Name = "Umsetzen",
							Short = "A"
						},
						new
						{
							ID = 2,
							LanguageID = "de",
							Name = "Bedingt umsetzen",
							Short = "B"
						},
						new
						{
							ID = 3,
							LanguageID = "de",
							Name = "Nicht umsetzen",
							Short = "C"
						},
						new
						{
							ID = 4,
							LanguageID = "de",
							Name = "Umgesetzt",
							Short = "D"
						},
						new
						{
							ID = 5,
							LanguageID = "de",
							Name = "Zusatzfunktion",
							Short = "M"
						},
						new
						{
							ID = 6,
							LanguageID = "de",
							Name = "zurückgewiesen",
							Short = "R"
						},
						new
						{
							ID = 7,
							LanguageID = "de",
							Name = "Variante (nicht umgesetzt)",
							Short = "V"
						},
						new
						{
							ID = 8,
							LanguageID = "de",
							Name = "Baseline",
							Short = "Z"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.IdeaVariantRestriction",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<string>("Comment")
						.IsRequired(
							true
						)
						.HasMaxLength(
							500
						)
						.HasColumnType(
							"nvarchar(500)"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<Guid>("IdeaID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<Guid?>("ProductVariantID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<float>("VariantShare")
						.HasColumnType(
							"real"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"IdeaID"
					);
					b.HasIndex(
						"ProductVariantID"
					);

					b.ToTable(
						"IdeaVariantRestriction"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Language",
				b => {
					b.Property<string>("ID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.HasKey(
						"ID"
					);

					b.ToTable(
						"Language"
					);
					b.HasData(
						new
						{
							ID = "en",
							Name = "Englisch"
						},
						new
						{
							ID = "de",
							Name = "Deutsch"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.MeetingExpectation",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<string>("Comment")
						.IsRequired(
							true
						)
						.HasMaxLength(
							1000
						)
						.HasColumnType(
							"nvarchar(1000)"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("Expectation")
						.IsRequired(
							true
						)
						.HasMaxLength(
							1000
						)
						.HasColumnType(
							"nvarchar(1000)"
						);
					b.Property<int?>("FulfillmentID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("FulfillmentLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<Guid>("ProjectMeetingID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"ProjectMeetingID"
					);
					b.HasIndex(
						"FulfillmentID",
						"FulfillmentLanguageID"
					);

					b.ToTable(
						"MeetingExpectation"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.MeetingParticipant",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<Guid?>("EmployeeID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<bool>("ParticipationDay1")
						.HasColumnType(
							"bit"
						);
					b.Property<bool>("ParticipationDay2")
						.HasColumnType(
							"bit"
						);
					b.Property<bool>("ParticipationDay3")
						.HasColumnType(
							"bit"
						);
					b.Property<bool>("ParticipationDay4")
						.HasColumnType(
							"bit"
						);
					b.Property<bool>("ParticipationDay5")
						.HasColumnType(
							"bit"
						);
					b.Property<Guid>("ProjectMeetingID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"EmployeeID"
					);
					b.HasIndex(
						"ProjectMeetingID"
					);

					b.ToTable(
						"MeetingParticipant"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Organization",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<Guid?>("ClientID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<string>("CostCenter")
						.IsRequired(
							true
						)
						.HasMaxLength(
							10
						)
						.HasColumnType(
							"nvarchar(10)"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("Description")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<bool>("Display_CC")
						.HasColumnType(
							"bit"
						);
					b.Property<Guid?>("EmployeeID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<bool>("IsAssemblyLine")
						.HasColumnType(
							"bit"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<Guid?>("ParentOrgID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<string>("Siglum")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"ClientID"
					);
					b.HasIndex(
						"EmployeeID"
					);
					b.HasIndex(
						"ParentOrgID"
					);

					b.ToTable(
						"Organization"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.OrganizationEmployee",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<bool>("Active")
						.HasColumnType(
							"bit"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<Guid>("EmployeeID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime?>("EntryDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<DateTime?>("ExitDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<Guid>("ParentOrgID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"EmployeeID"
					);
					b.HasIndex(
						"ParentOrgID"
					);

					b.ToTable(
						"OrganizationEmployee"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.PersonTitle",
				b => {
					b.Property<int>("ID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("LanguageID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("Title")
						.IsRequired(
							true
						)
						.HasMaxLength(
							30
						)
						.HasColumnType(
							"nvarchar(30)"
						);
					b.HasKey(
						"ID",
						"LanguageID"
					);

					b.ToTable(
						"PersonTitle"
					);
					b.HasData(
						new
						{
							ID = 1,
							LanguageID = "de",
							Title = "Herr"
						},
						new
						{
							ID = 2,
							LanguageID = "de",
							Title = "Frau"
						},
						new
						{
							ID = 3,
							LanguageID = "de",
							Title = "Divers"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ProductVariant",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<Guid>("ProjectID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<string>("VariantName")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<float>("VariantShare")
						.HasColumnType(
							"real"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"ProjectID"
					);

					b.ToTable(
						"ProductVariant"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Project",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<int>("AmortIdeas")
						.HasColumnType(
							"int"
						);
					b.Property<int>("AmortManuQuant_Timeline")
						.HasColumnType(
							"int"
						);
					b.Property<int>("AmortYears")
						.HasColumnType(
							"int"
						);
					b.Property<Guid?>("ClientID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<string>("ConceptPath")
						.IsRequired(
							true
						)
						.HasMaxLength(
							255
						)
						.HasColumnType(
							"nvarchar(255)"
						);
					b.Property<int?>("CostPriorityID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("CostPriorityLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<DateTime>("CreationDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("CurrencyID")
						.HasColumnType(
							"nvarchar(3)"
						);
					b.Property<string>("Customer")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("Description")
						.IsRequired(
							true
						)
						.HasMaxLength(
							200
						)
						.HasColumnType(
							"nvarchar(200)"
						);
					b.Property<float>("Efficiency")
						.HasColumnType(
							"real"
						);
					b.Property<decimal>("HourlyRate")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<decimal>("HourlyRateDev")
						.HasColumnType(
							"decimal(18,2)"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("Keywords")
						.IsRequired(
							true
						)
						.HasMaxLength(
							200
						)
						.HasColumnType(
							"nvarchar(200)"
						);
					b.Property<int>("LifeCycleDuration")
						.HasColumnType(
							"int"
						);
					b.Property<int>("LifeCycleManuQuant_Timeline")
						.HasColumnType(
							"int"
						);
					b.Property<string>("LogoPathClient")
						.IsRequired(
							true
						)
						.HasMaxLength(
							255
						)
						.HasColumnType(
							"nvarchar(255)"
						);
					b.Property<string>("LogoPathCustomer")
						.IsRequired(
							true
						)
						.HasMaxLength(
							255
						)
						.HasColumnType(
							"nvarchar(255)"
						);
					b.Property<int?>("MainAssemblyLine")
						.HasColumnType(
							"int"
						);
					b.Property<int>("ManuQuantYears")
						.HasColumnType(
							"int"
						);
					b.Property<int>("ManuRateCharacteristic")
						.HasColumnType(
							"int"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<bool?>("NewProduct")
						.HasColumnType(
							"bit"
						);
					b.Property<bool?>("NewTechnology")
						.HasColumnType(
							"bit"
						);
					b.Property<int?>("NoOfPartsConstr")
						.HasColumnType(
							"int"
						);
					b.Property<int?>("NoOfPartsOther")
						.HasColumnType(
							"int"
						);
					b.Property<int?>("NoOfPartsProcure")
						.HasColumnType(
							"int"
						);
					b.Property<int>("NoOfShifts")
						.HasColumnType(
							"int"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<int?>("PriorityID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("PriorityLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<int?>("ProdMaturity")
						.HasColumnType(
							"int"
						);
					b.Property<byte[]>("ProjectImage")
						.HasColumnType(
							"varbinary(max)"
						);
					b.Property<int?>("ProjectStateID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("ProjectStateLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<float?>("RampUpSkale1")
						.HasColumnType(
							"real"
						);
					b.Property<float?>("RampUpSkale2")
						.HasColumnType(
							"real"
						);
					b.Property<bool>("RatioProject")
						.HasColumnType(
							"bit"
						);
					b.Property<bool?>("Released")
						.HasColumnType(
							"bit"
						);
					b.Property<float>("Rework")
						.HasColumnType(
							"real"
						);
					b.Property<DateTime>("SOP")
						.HasColumnType(
							"datetime2"
						);
					b.Property<float>("Scrap")
						.HasColumnType(
							"real"
						);
					b.Property<int>("ShiftDurationMin")
						.HasColumnType(
							"int"
						);
					b.Property<int?>("ShiftModelID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("ShiftModelLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("ShiftModelName")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("SpecificGoals")
						.IsRequired(
							true
						)
						.HasMaxLength(
							500
						)
						.HasColumnType(
							"nvarchar(500)"
						);
					b.Property<int?>("TaktTime")
						.HasColumnType(
							"int"
						);
					b.Property<float>("TargetRTY")
						.HasColumnType(
							"real"
						);
					b.Property<float>("TargetRework")
						.HasColumnType(
							"real"
						);
					b.Property<float>("TargetScrap")
						.HasColumnType(
							"real"
						);
					b.Property<int>("WorkdaysPerYear")
						.HasColumnType(
							"int"
						);
					b.Property<float?>("YearlyInterestRate")
						.IsRequired(
							true
						)
						.HasColumnType(
							"real"
						);
					b.Property<float?>("YieldFirstTime")
						.HasColumnType(
							"real"
						);
					b.Property<float>("YieldRolledThrough")
						.HasColumnType(
							"real"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"ClientID"
					);
					b.HasIndex(
						"CurrencyID"
					);
					b.HasIndex(
						"CostPriorityID",
						"CostPriorityLanguageID"
					);
					b.HasIndex(
						"PriorityID",
						"PriorityLanguageID"
					);
					b.HasIndex(
						"ProjectStateID",
						"ProjectStateLanguageID"
					);
					b.HasIndex(
						"ShiftModelID",
						"ShiftModelLanguageID"
					);

					b.ToTable(
						"Project"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ProjectEmployee",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<Guid?>("EmployeeID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<Guid>("ProjectID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<int?>("ProjectRoleID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("ProjectRoleLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"EmployeeID"
					);
					b.HasIndex(
						"ProjectID"
					);
					b.HasIndex(
						"ProjectRoleID",
						"ProjectRoleLanguageID"
					);

					b.ToTable(
						"ProjectEmployee"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ProjectMeeting",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<string>("Agenda")
						.HasColumnType(
							"nvarchar(max)"
						);
					b.Property<int?>("AgendaTemplateID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("AgendaTemplateLanguageID")
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<Guid>("ClientID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<DateTime>("Date")
						.HasColumnType(
							"datetime2"
						);
					b.Property<DateTime?>("DeleteDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("DeleteUser")
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<int>("DurationDays")
						.HasColumnType(
							"int"
						);
					b.Property<string>("Feedback")
						.HasColumnType(
							"nvarchar(max)"
						);
					b.Property<DateTime>("InsertDate")
						.HasColumnType(
							"datetime2"
						);
					b.Property<string>("InsertUser")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<Guid?>("OriginalID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<Guid>("ProjectID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"ClientID"
					);
					b.HasIndex(
						"ProjectID"
					);
					b.HasIndex(
						"AgendaTemplateID",
						"AgendaTemplateLanguageID"
					);

					b.ToTable(
						"ProjectMeeting"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ProjectPriority",
				b => {
					b.Property<int>("ID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("LanguageID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.HasKey(
						"ID",
						"LanguageID"
					);

					b.ToTable(
						"ProjectPriority"
					);
					b.HasData(
						new
						{
							ID = 1,
							LanguageID = "de",
							Name = "hoch"
						},
						new
						{
							ID = 2,
							LanguageID = "de",
							Name = "mittel"
						},
						new
						{
							ID = 3,
							LanguageID = "de",
							Name = "niedrig"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ProjectRole",
				b => {
					b.Property<int>("ID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("LanguageID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("RoleName")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.HasKey(
						"ID",
						"LanguageID"
					);

					b.ToTable(
						"ProjectRole"
					);
					b.HasData(
						new
						{
							ID = 1,
							LanguageID = "de",
							RoleName = "Systementwicklung"
						},
						new
						{
							ID = 2,
							LanguageID = "de",
							RoleName = "Design"
						},
						new
						{
							ID = 3,
							LanguageID = "de",
							RoleName = "Elektronik / Hardware"
						},
						new
						{
							ID = 4,
							LanguageID = "de",
							RoleName = "Montage / Assembly"
						},
						new
						{
							ID = 5,
							LanguageID = "de",
							RoleName = "Controlling"
						},
						new
						{
							ID = 6,
							LanguageID = "de",
							RoleName = "Vorentwicklung"
						},
						new
						{
							ID = 7,
							LanguageID = "de",
							RoleName = "Software"
						},
						new
						{
							ID = 8,
							LanguageID = "de",
							RoleName = "Werkzeug -/ Musterbau"
						},
						new
						{
							ID = 9,
							LanguageID = "de",
							RoleName = "Konstruktion"
						},
						new
						{
							ID = 10,
							LanguageID = "de",
							RoleName = "Prozessentwicklung"
						},
						new
						{
							ID = 11,
							LanguageID = "de",
							RoleName = "Lieferantenentwicklung"
						},
						new
						{
							ID = 12,
							LanguageID = "de",
							RoleName = "Anderer Spezialist"
						},
						new
						{
							ID = 13,
							LanguageID = "de",
							RoleName = "Marketing"
						},
						new
						{
							ID = 14,
							LanguageID = "de",
							RoleName = "Einkaufsexperte"
						},
						new
						{
							ID = 15,
							LanguageID = "de",
							RoleName = "Qualitätssicherung"
						},
						new
						{
							ID = 16,
							LanguageID = "de",
							RoleName = "Fertigungsspezialist"
						},
						new
						{
							ID = 17,
							LanguageID = "de",
							RoleName = "Projektleiter"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ProjectState",
				b => {
					b.Property<int>("ID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("LanguageID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("Description")
						.IsRequired(
							true
						)
						.HasMaxLength(
							100
						)
						.HasColumnType(
							"nvarchar(100)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							20
						)
						.HasColumnType(
							"nvarchar(20)"
						);
					b.HasKey(
						"ID",
						"LanguageID"
					);

					b.ToTable(
						"ProjectState"
					);
					b.HasData(
						new
						{
							ID = 0,
							LanguageID = "de",
							Description = "Initialisiert",
							Name = "I"
						},
						new
						{
							ID = 1,
							LanguageID = "de",
							Description = "Reifegrad 1",
							Name = "1"
						},
						new
						{
							ID = 2,
							LanguageID = "de",
							Description = "Reifegrad 2",
							Name = "2"
						},
						new
						{
							ID = 3,
							LanguageID = "de",
							Description = "Reifegrad 3",
							Name = "3"
						},
						new
						{
							ID = 4,
							LanguageID = "de",
							Description = "Produktiv - Aktiv",
							Name = "P"
						},
						new
						{
							ID = 9,
							LanguageID = "de",
							Description = "Beendet - ohne Produkt",
							Name = "X"
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ProjectTimeline",
				b => {
					b.Property<Guid>("ID")
						.ValueGeneratedOnAdd()
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<int>("CycleTime")
						.HasColumnType(
							"int"
						);
					b.Property<int>("Increase")
						.HasColumnType(
							"int"
						);
					b.Property<int>("ManuQuant")
						.HasColumnType(
							"int"
						);
					b.Property<Guid?>("ProjectID")
						.HasColumnType(
							"uniqueidentifier"
						);
					b.Property<int>("TotalQuant")
						.HasColumnType(
							"int"
						);
					b.Property<int>("Year")
						.HasColumnType(
							"int"
						);
					b.HasKey(
						"ID"
					);
					b.HasIndex(
						"ProjectID"
					);

					b.ToTable(
						"ProjectTimeline"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ShiftModel",
				b => {
					b.Property<int>("ID")
						.HasColumnType(
							"int"
						);
					b.Property<string>("LanguageID")
						.HasMaxLength(
							2
						)
						.HasColumnType(
							"nvarchar(2)"
						);
					b.Property<string>("Description")
						.IsRequired(
							true
						)
						.HasMaxLength(
							500
						)
						.HasColumnType(
							"nvarchar(500)"
						);
					b.Property<string>("Name")
						.IsRequired(
							true
						)
						.HasMaxLength(
							50
						)
						.HasColumnType(
							"nvarchar(50)"
						);
					b.Property<int>("NoOfShifts")
						.HasColumnType(
							"int"
						);
					b.Property<int>("ShiftDurationMin")
						.HasColumnType(
							"int"
						);
					b.Property<int>("WorkdaysPerYear")
						.HasColumnType(
							"int"
						);
					b.HasKey(
						"ID",
						"LanguageID"
					);

					b.ToTable(
						"ShiftModel"
					);
					b.HasData(
						new
						{
							ID = 1,
							LanguageID = "de",
							Description = "Dies ist das Standard - Ein-Schichtmodell mit 220AT im Jahr, im Ein-Schichtbetrieb mit jeweils 8 Arbeitsstunden pro Schicht.",
							Name = "Einschicht  - 220 - 1 - 8",
							NoOfShifts = 1,
							ShiftDurationMin = 480,
							WorkdaysPerYear = 220
						},
						new
						{
							ID = 2,
							LanguageID = "de",
							Description = "Dies ist das Standard - Zwei-Schichtmodell mit 250AT im Jahr, im Zwei-Schichtbetrieb mit jeweils 7 Arbeitsstunden pro Schicht.",
							Name = "Zweischicht - 250 - 2 - 7",
							NoOfShifts = 2,
							ShiftDurationMin = 420,
							WorkdaysPerYear = 250
						},
						new
						{
							ID = 3,
							LanguageID = "de",
							Description = "Dies ist das Standard -Drei-Schichtmodell mit 250AT im Jahr, im Drei -Schichtbetrieb mit jeweils 7 Arbeitsstunden pro Schicht.",
							Name = "Dreischicht - 250 - 3 - 7",
							NoOfShifts = 3,
							ShiftDurationMin = 420,
							WorkdaysPerYear = 250
						} );
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Action",
				b => {
					b.HasOne(
						"TalriVel.Models.Client",
						"Client"
					)
						.WithMany( null )
						.HasForeignKey(
							"ClientID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();
					b.HasOne(
						"TalriVel.Models.Employee",
						"Responsible"
					)
						.WithMany( null )
						.HasForeignKey(
							"ResponsibleID"
						);
					b.HasOne(
						"TalriVel.Models.ActionPriority",
						"Priority"
					)
						.WithMany( null )
						.HasForeignKey(
							"PriorityID",
							"PriorityLanguageID"
						);
					b.HasOne(
						"TalriVel.Models.ActionStatus",
						"Status"
					)
						.WithMany( null )
						.HasForeignKey(
							"StatusID",
							"StatusLanguageID"
						);

					b.Navigation(
						"Client"
					);

					b.Navigation(
						"Priority"
					);

					b.Navigation(
						"Responsible"
					);

					b.Navigation(
						"Status"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ActionAssign",
				b => {
					b.HasOne(
						"TalriVel.Models.Action",
						"Action"
					)
						.WithMany(
							"ActionAssignments"
						)
						.HasForeignKey(
							"ActionID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();
					b.HasOne(
						"TalriVel.Models.Idea",
						"Idea"
					)
						.WithMany(
							"ActionAssignments"
						)
						.HasForeignKey(
							"IdeaID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();

					b.Navigation(
						"Action"
					);

					b.Navigation(
						"Idea"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ActionFile",
				b => {
					b.HasOne(
						"TalriVel.Models.Action",
						"Action"
					)
						.WithMany(
							"Files"
						)
						.HasForeignKey(
							"ActionID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();

					b.Navigation(
						"Action"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Client",
				b => {
					b.HasOne(
						"TalriVel.Models.Country",
						"Country"
					)
						.WithMany( null )
						.HasForeignKey(
							"CountryID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();
					b.HasOne(
						"TalriVel.Models.Currency",
						"DefaultCurrency"
					)
						.WithMany( null )
						.HasForeignKey(
							"DefaultCurrencyID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();
					b.HasOne(
						"TalriVel.Models.Language",
						"DefaultLanguage"
					)
						.WithMany( null )
						.HasForeignKey(
							"DefaultLanguageID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();

					b.Navigation(
						"Country"
					);

					b.Navigation(
						"DefaultCurrency"
					);

					b.Navigation(
						"DefaultLanguage"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Employee",
				b => {
					b.HasOne(
						"TalriVel.Models.Client",
						"Client"
					)
						.WithMany( null )
						.HasForeignKey(
							"ClientID"
						);

					b.Navigation(
						"Client"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Idea",
				b => {
					b.HasOne(
						"TalriVel.Models.Client",
						"Client"
					)
						.WithMany( null )
						.HasForeignKey(
							"ClientID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();
					b.HasOne(
						"TalriVel.Models.Project",
						"Project"
					)
						.WithMany(
							"Ideas"
						)
						.HasForeignKey(
							"ProjectID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();
					b.HasOne(
						"TalriVel.Models.ProjectState",
						"ProjectStateAtCreation"
					)
						.WithMany( null )
						.HasForeignKey(
							"ProjectStateAtCreationID",
							"ProjectStateAtCreationLanguageID"
						);
					b.HasOne(
						"TalriVel.Models.ProjectState",
						"ProjectStateCompleteUntil"
					)
						.WithMany( null )
						.HasForeignKey(
							"ProjectStateCompleteUntilID",
							"ProjectStateCompleteUntilLanguageID"
						);
					b.HasOne(
						"TalriVel.Models.IdeaRelation",
						"Relation"
					)
						.WithMany( null )
						.HasForeignKey(
							"RelationID",
							"RelationLanguageID"
						);
					b.HasOne(
						"TalriVel.Models.IdeaRisk",
						"RiskCost"
					)
						.WithMany( null )
						.HasForeignKey(
							"RiskCostID",
							"RiskCostLanguageID"
						);
					b.HasOne(
						"TalriVel.Models.IdeaRisk",
						"RiskFunction"
					)
						.WithMany( null )
						.HasForeignKey(
							"RiskFunctionID",
							"RiskFunctionLanguageID"
						);
					b.HasOne(
						"TalriVel.Models.IdeaRisk",
						"RiskTime"
					)
						.WithMany( null )
						.HasForeignKey(
							"RiskTimeID",
							"RiskTimeLanguageID"
						);
					b.HasOne(
						"TalriVel.Models.IdeaRisk",
						"RiskWeight"
					)
						.WithMany( null )
						.HasForeignKey(
							"RiskWeightID",
							"RiskWeightLanguageID"
						);
					b.HasOne(
						"TalriVel.Models.IdeaStatus",
						"Status"
					)
						.WithMany( null )
						.HasForeignKey(
							"StatusID",
							"StatusLanguageID"
						);

					b.Navigation(
						"Client"
					);

					b.Navigation(
						"Project"
					);

					b.Navigation(
						"ProjectStateAtCreation"
					);

					b.Navigation(
						"ProjectStateCompleteUntil"
					);

					b.Navigation(
						"Relation"
					);

					b.Navigation(
						"RiskCost"
					);

					b.Navigation(
						"RiskFunction"
					);

					b.Navigation(
						"RiskTime"
					);

					b.Navigation(
						"RiskWeight"
					);

					b.Navigation(
						"Status"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.IdeaItemPost",
				b => {
					b.HasOne(
						"TalriVel.Models.Idea",
						"Idea"
					)
						.WithMany(
							"IdeaItemsPost"
						)
						.HasForeignKey(
							"IdeaID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();

					b.Navigation(
						"Idea"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.IdeaItemPre",
				b => {
					b.HasOne(
						"TalriVel.Models.Idea",
						"Idea"
					)
						.WithMany(
							"IdeaItemsPre"
						)
						.HasForeignKey(
							"IdeaID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();

					b.Navigation(
						"Idea"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.IdeaSecond",
				b => {
					b.HasOne(
						"TalriVel.Models.Idea",
						"Idea"
					)
						.WithMany(
							"IdeaSeconds"
						)
						.HasForeignKey(
							"IdeaID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();

					b.Navigation(
						"Idea"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.IdeaVariantRestriction",
				b => {
					b.HasOne(
						"TalriVel.Models.Idea",
						"Idea"
					)
						.WithMany(
							"IdeaRestrictions"
						)
						.HasForeignKey(
							"IdeaID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();
					b.HasOne(
						"TalriVel.Models.ProductVariant",
						"ProductVariant"
					)
						.WithMany( null )
						.HasForeignKey(
							"ProductVariantID"
						);

					b.Navigation(
						"Idea"
					);

					b.Navigation(
						"ProductVariant"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.MeetingExpectation",
				b => {
					b.HasOne(
						"TalriVel.Models.ProjectMeeting",
						"ProjectMeeting"
					)
						.WithMany(
							"MeetingExpectations"
						)
						.HasForeignKey(
							"ProjectMeetingID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();
					b.HasOne(
						"TalriVel.Models.Fulfillment",
						"Fulfillment"
					)
						.WithMany( null )
						.HasForeignKey(
							"FulfillmentID",
							"FulfillmentLanguageID"
						);

					b.Navigation(
						"Fulfillment"
					);

					b.Navigation(
						"ProjectMeeting"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.MeetingParticipant",
				b => {
					b.HasOne(
						"TalriVel.Models.Employee",
						"Employee"
					)
						.WithMany( null )
						.HasForeignKey(
							"EmployeeID"
						);
					b.HasOne(
						"TalriVel.Models.ProjectMeeting",
						"ProjectMeeting"
					)
						.WithMany(
							"MeetingParticipant"
						)
						.HasForeignKey(
							"ProjectMeetingID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();

					b.Navigation(
						"Employee"
					);

					b.Navigation(
						"ProjectMeeting"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Organization",
				b => {
					b.HasOne(
						"TalriVel.Models.Client",
						"Client"
					)
						.WithMany( null )
						.HasForeignKey(
							"ClientID"
						);
					b.HasOne(
						"TalriVel.Models.Employee",
						"Employee"
					)
						.WithMany( null )
						.HasForeignKey(
							"EmployeeID"
						);
					b.HasOne(
						"TalriVel.Models.Organization",
						"ParentOrg"
					)
						.WithMany(
							"Organizations"
						)
						.HasForeignKey(
							"ParentOrgID"
						);

					b.Navigation(
						"Client"
					);

					b.Navigation(
						"Employee"
					);

					b.Navigation(
						"ParentOrg"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.OrganizationEmployee",
				b => {
					b.HasOne(
						"TalriVel.Models.Employee",
						"Employee"
					)
						.WithMany(
							"Organizations"
						)
						.HasForeignKey(
							"EmployeeID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();
					b.HasOne(
						"TalriVel.Models.Organization",
						"ParentOrg"
					)
						.WithMany(
							"Employees"
						)
						.HasForeignKey(
							"ParentOrgID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();

					b.Navigation(
						"Employee"
					);

					b.Navigation(
						"ParentOrg"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ProductVariant",
				b => {
					b.HasOne(
						"TalriVel.Models.Project",
						"Project"
					)
						.WithMany(
							"ProductVariants"
						)
						.HasForeignKey(
							"ProjectID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();

					b.Navigation(
						"Project"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Project",
				b => {
					b.HasOne(
						"TalriVel.Models.Client",
						"Client"
					)
						.WithMany( null )
						.HasForeignKey(
							"ClientID"
						);
					b.HasOne(
						"TalriVel.Models.Currency",
						"Currency"
					)
						.WithMany( null )
						.HasForeignKey(
							"CurrencyID"
						);
					b.HasOne(
						"TalriVel.Models.CostPriority",
						"CostPriority"
					)
						.WithMany( null )
						.HasForeignKey(
							"CostPriorityID",
							"CostPriorityLanguageID"
						);
					b.HasOne(
						"TalriVel.Models.ProjectPriority",
						"Priority"
					)
						.WithMany( null )
						.HasForeignKey(
							"PriorityID",
							"PriorityLanguageID"
						);
					b.HasOne(
						"TalriVel.Models.ProjectState",
						"ProjectState"
					)
						.WithMany( null )
						.HasForeignKey(
							"ProjectStateID",
							"ProjectStateLanguageID"
						);
					b.HasOne(
						"TalriVel.Models.ShiftModel",
						"ShiftModel"
					)
						.WithMany( null )
						.HasForeignKey(
							"ShiftModelID",
							"ShiftModelLanguageID"
						);

					b.Navigation(
						"Client"
					);

					b.Navigation(
						"CostPriority"
					);

					b.Navigation(
						"Currency"
					);

					b.Navigation(
						"Priority"
					);

					b.Navigation(
						"ProjectState"
					);

					b.Navigation(
						"ShiftModel"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ProjectEmployee",
				b => {
					b.HasOne(
						"TalriVel.Models.Employee",
						"Employee"
					)
						.WithMany( null )
						.HasForeignKey(
							"EmployeeID"
						);
					b.HasOne(
						"TalriVel.Models.Project",
						"Project"
					)
						.WithMany(
							"ProjectEmployees"
						)
						.HasForeignKey(
							"ProjectID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();
					b.HasOne(
						"TalriVel.Models.ProjectRole",
						"ProjectRole"
					)
						.WithMany( null )
						.HasForeignKey(
							"ProjectRoleID",
							"ProjectRoleLanguageID"
						);

					b.Navigation(
						"Employee"
					);

					b.Navigation(
						"Project"
					);

					b.Navigation(
						"ProjectRole"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ProjectMeeting",
				b => {
					b.HasOne(
						"TalriVel.Models.Client",
						"Client"
					)
						.WithMany( null )
						.HasForeignKey(
							"ClientID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();
					b.HasOne(
						"TalriVel.Models.Project",
						"Project"
					)
						.WithMany(
							"ProjectMeetings"
						)
						.HasForeignKey(
							"ProjectID"
						)
						.OnDelete(
							DeleteBehavior.Cascade
						)
						.IsRequired();
					b.HasOne(
						"TalriVel.Models.AgendaTemplate",
						"AgendaTemplate"
					)
						.WithMany( null )
						.HasForeignKey(
							"AgendaTemplateID",
							"AgendaTemplateLanguageID"
						);

					b.Navigation(
						"AgendaTemplate"
					);

					b.Navigation(
						"Client"
					);

					b.Navigation(
						"Project"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ProjectTimeline",
				b => {
					b.HasOne(
						"TalriVel.Models.Project",
						"Project"
					)
						.WithMany( null )
						.HasForeignKey(
							"ProjectID"
						);

					b.Navigation(
						"Project"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Action",
				b => {
					b.Navigation(
						"ActionAssignments"
					);

					b.Navigation(
						"Files"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Employee",
				b => {
					b.Navigation(
						"Organizations"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Idea",
				b => {
					b.Navigation(
						"ActionAssignments"
					);

					b.Navigation(
						"IdeaItemsPost"
					);

					b.Navigation(
						"IdeaItemsPre"
					);

					b.Navigation(
						"IdeaRestrictions"
					);

					b.Navigation(
						"IdeaSeconds"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Organization",
				b => {
					b.Navigation(
						"Employees"
					);

					b.Navigation(
						"Organizations"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.Project",
				b => {
					b.Navigation(
						"Ideas"
					);

					b.Navigation(
						"ProductVariants"
					);

					b.Navigation(
						"ProjectEmployees"
					);

					b.Navigation(
						"ProjectMeetings"
					);
				}
			);
			modelBuilder.Entity(
				"TalriVel.Models.ProjectMeeting",
				b => {
					b.Navigation(
						"MeetingExpectations"
					);

					b.Navigation(
						"MeetingParticipant"
					);
				}
			);		}
    }
}
