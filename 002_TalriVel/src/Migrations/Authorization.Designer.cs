#pragma warning disable 1591

using Microsoft.EntityFrameworkCore;

namespace TalriVel.Migrations
{
    partial class Authorization
    {
        protected override void BuildTargetModel(global::Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("ProductVersion", "5.0.9")
                .HasAnnotation("SqlServer:ValueGenerationStrategy", global::Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            modelBuilder.Entity("TalriVel.Models.Action", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<int>("Capacity")
                        .HasColumnType("int");

                    b.Property<global::System.Guid>("ClientID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("Course")
                        .IsRequired()
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<global::System.DateTime?>("DueDate")
                        .HasColumnType("datetime2");

                    b.Property<global::System.DateTime?>("FeedbackDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("FeedbackText")
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<int?>("PriorityID")
                        .HasColumnType("int");

                    b.Property<string>("PriorityLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<global::System.Guid?>("ResponsibleID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("Sprint")
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<int?>("StatusID")
                        .HasColumnType("int");

                    b.Property<string>("StatusLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.HasKey("ID");

                    b.HasIndex("ClientID");

                    b.HasIndex("ResponsibleID");

                    b.HasIndex("PriorityID", "PriorityLanguageID");

                    b.HasIndex("StatusID", "StatusLanguageID");

                    b.ToTable("Action");
                });

            modelBuilder.Entity("TalriVel.Models.ActionAssign", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.Guid>("ActionID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid>("IdeaID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("ID");

                    b.HasIndex("ActionID");

                    b.HasIndex("IdeaID");

                    b.ToTable("ActionAssign");
                });

            modelBuilder.Entity("TalriVel.Models.ActionFile", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.Guid>("ActionID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<byte[]>("AttachedFile")
                        .HasColumnType("varbinary(max)");

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("OriginalFilename")
                        .IsRequired()
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("ID");

                    b.HasIndex("ActionID");

                    b.ToTable("ActionFile");
                });

            modelBuilder.Entity("TalriVel.Models.ActionPriority", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("LanguageID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("Short")
                        .IsRequired()
                        .HasColumnType("nvarchar(1)")
                        .HasMaxLength(1);

                    b.HasKey("ID", "LanguageID");

                    b.HasIndex("LanguageID");

                    b.ToTable("ActionPriority");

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
                        });
                });

            modelBuilder.Entity("TalriVel.Models.ActionStatus", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("LanguageID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.HasKey("ID", "LanguageID");

                    b.HasIndex("LanguageID");

                    b.ToTable("ActionStatus");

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
                        });
                });

            modelBuilder.Entity("TalriVel.Models.AgendaTemplate", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("LanguageID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<string>("TemplateText")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.HasKey("ID", "LanguageID");

                    b.HasIndex("LanguageID");

                    b.ToTable("AgendaTemplate");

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
                        });
                });

            modelBuilder.Entity("TalriVel.Models.AuthActivity", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.HasKey("ID");

                    b.ToTable("AuthActivity");
                });

            modelBuilder.Entity("TalriVel.Models.AuthObject", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.HasKey("ID");

                    b.ToTable("AuthObject");
                });

            modelBuilder.Entity("TalriVel.Models.AuthRole", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<int>("AuthActivityID")
                        .HasColumnType("int");

                    b.Property<int>("AuthObjectID")
                        .HasColumnType("int");

                    b.Property<bool>("IsAdministrator")
                        .HasColumnType("bit");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<string>("Parameter")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.HasKey("ID");

                    b.HasIndex("AuthActivityID");

                    b.HasIndex("AuthObjectID");

                    b.ToTable("AuthRole");
                });

            modelBuilder.Entity("TalriVel.Models.Client", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("CountryID")
                        .IsRequired()
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<string>("DefaultCurrencyID")
                        .IsRequired()
                        .HasColumnType("nvarchar(3)")
                        .HasMaxLength(3);

                    b.Property<string>("DefaultLanguageID")
                        .IsRequired()
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<byte[]>("Logo")
                        .HasColumnType("varbinary(max)");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("ID");

                    b.HasIndex("CountryID");

                    b.HasIndex("DefaultCurrencyID");

                    b.HasIndex("DefaultLanguageID");

                    b.ToTable("Client");

                    b.HasData(
                        new
                        {
                            ID = new global::System.Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                            CountryID = "DE",
                            DefaultCurrencyID = "EUR",
                            DefaultLanguageID = "de",
                            InsertDate = new global::System.DateTime(2022, 9, 16, 8, 45, 39, 123, global::System.DateTimeKind.Local).AddTicks(7378),
                            InsertUser = "Jonas",
                            Name = "Nordtal Werke AG"
                        });
                });

            modelBuilder.Entity("TalriVel.Models.CostPriority", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("LanguageID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.HasKey("ID", "LanguageID");

                    b.HasIndex("LanguageID");

                    b.ToTable("CostPriority");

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
                        });
                });

            modelBuilder.Entity("TalriVel.Models.Country", b =>
                {
                    b.Property<string>("ID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.HasKey("ID");

                    b.ToTable("Country");

                    b.HasData(
                        new
                        {
                            ID = "DE",
                            Name = "Deutschland"
                        });
                });

            modelBuilder.Entity("TalriVel.Models.Currency", b =>
                {
                    b.Property<string>("ID")
                        .HasColumnType("nvarchar(3)")
                        .HasMaxLength(3);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<string>("Subunit")
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<int?>("SubunitFactor")
                        .HasColumnType("int");

                    b.Property<string>("Symbol")
                        .HasColumnType("nvarchar(1)")
                        .HasMaxLength(1);

                    b.HasKey("ID");

                    b.ToTable("Currency");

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
                        });
                });

            modelBuilder.Entity("TalriVel.Models.Employee", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("AdressLine1")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<string>("AdressLine2")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<string>("City")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<global::System.Guid?>("ClientID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("EmployeeID")
                        .IsRequired()
                        .HasColumnType("nvarchar(20)")
                        .HasMaxLength(20);

                    b.Property<string>("Firstname")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("Lastname")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<string>("Mail")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<string>("Mobile")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("Phone")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<int?>("Title")
                        .HasColumnType("int");

                    b.Property<string>("WindowsUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<string>("ZipCode")
                        .IsRequired()
                        .HasColumnType("nvarchar(5)")
                        .HasMaxLength(5);

                    b.HasKey("ID");

                    b.HasIndex("ClientID");

                    b.ToTable("Employee");
                });

            modelBuilder.Entity("TalriVel.Models.ErrorLog", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("AppVersion")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("ComputerName")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<string>("Culture")
                        .IsRequired()
                        .HasColumnType("nvarchar(10)")
                        .HasMaxLength(10);

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("Message")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("Source")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("StackTrace")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("WindowsUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(250)")
                        .HasMaxLength(250);

                    b.HasKey("ID");

                    b.ToTable("ErrorLog");
                });

            modelBuilder.Entity("TalriVel.Models.Fulfillment", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("LanguageID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(30)")
                        .HasMaxLength(30);

                    b.HasKey("ID", "LanguageID");

                    b.HasIndex("LanguageID");

                    b.ToTable("Fulfillment");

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
                        });
                });

            modelBuilder.Entity("TalriVel.Models.Idea", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("Category")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid>("ClientID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<decimal>("DevInvestCostsEstTotalPart")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("DevInvestDirectTotalPart")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("DevSpendHours")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("DirectCosts")
                        .HasColumnType("decimal(18,2)");

                    b.Property<int?>("ImplementYear")
                        .HasColumnType("int");

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<decimal>("InvestmentCosts")
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("Number")
                        .IsRequired()
                        .HasColumnType("nvarchar(20)")
                        .HasMaxLength(20);

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("PostCondition")
                        .IsRequired()
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<string>("PreCondition")
                        .IsRequired()
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<global::System.Guid>("ProjectID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<int?>("ProjectStateAtCreationID")
                        .HasColumnType("int");

                    b.Property<string>("ProjectStateAtCreationLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<int?>("ProjectStateCompleteUntilID")
                        .HasColumnType("int");

                    b.Property<string>("ProjectStateCompleteUntilLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<bool>("Protected")
                        .HasColumnType("bit");

                    b.Property<int?>("RelationID")
                        .HasColumnType("int");

                    b.Property<string>("RelationLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<int?>("RiskCostID")
                        .HasColumnType("int");

                    b.Property<string>("RiskCostLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<int?>("RiskFunctionID")
                        .HasColumnType("int");

                    b.Property<string>("RiskFunctionLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<int?>("RiskTimeID")
                        .HasColumnType("int");

                    b.Property<string>("RiskTimeLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<int?>("RiskWeightID")
                        .HasColumnType("int");

                    b.Property<string>("RiskWeightLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<byte[]>("SketchPost")
                        .HasColumnType("varbinary(max)");

                    b.Property<byte[]>("SketchPre")
                        .HasColumnType("varbinary(max)");

                    b.Property<int?>("StatusID")
                        .HasColumnType("int");

                    b.Property<string>("StatusLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<float>("Weight")
                        .HasColumnType("real");

                    b.HasKey("ID");

                    b.HasIndex("ClientID");

                    b.HasIndex("ProjectID");

                    b.HasIndex("ProjectStateAtCreationID", "ProjectStateAtCreationLanguageID");

                    b.HasIndex("ProjectStateCompleteUntilID", "ProjectStateCompleteUntilLanguageID");

                    b.HasIndex("RelationID", "RelationLanguageID");

                    b.HasIndex("RiskCostID", "RiskCostLanguageID");

                    b.HasIndex("RiskFunctionID", "RiskFunctionLanguageID");

                    b.HasIndex("RiskTimeID", "RiskTimeLanguageID");

                    b.HasIndex("RiskWeightID", "RiskWeightLanguageID");

                    b.HasIndex("StatusID", "StatusLanguageID");

                    b.ToTable("Idea");
                });

            modelBuilder.Entity("TalriVel.Models.IdeaItemPost", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<decimal>("AssemblyInvest")
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("Comment")
                        .IsRequired()
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<global::System.Guid>("IdeaID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<decimal>("LaborCost")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("ManuInvest")
                        .HasColumnType("decimal(18,2)");

                    b.Property<bool>("NotApplicable")
                        .HasColumnType("bit");

                    b.Property<int>("NumberOfParts")
                        .HasColumnType("int");

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<decimal>("PartCost")
                        .HasColumnType("decimal(18,2)");

                    b.Property<float>("PartWeight")
                        .HasColumnType("real");

                    b.Property<string>("Partnumber")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.HasKey("ID");

                    b.HasIndex("IdeaID");

                    b.ToTable("IdeaItemPost");
                });

            modelBuilder.Entity("TalriVel.Models.IdeaItemPre", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<decimal>("AssemblyInvest")
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("Comment")
                        .IsRequired()
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<global::System.Guid>("IdeaID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<decimal>("LaborCost")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("ManuInvest")
                        .HasColumnType("decimal(18,2)");

                    b.Property<int>("NumberOfParts")
                        .HasColumnType("int");

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<decimal>("PartCost")
                        .HasColumnType("decimal(18,2)");

                    b.Property<float>("PartWeight")
                        .HasColumnType("real");

                    b.Property<string>("Partnumber")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.HasKey("ID");

                    b.HasIndex("IdeaID");

                    b.ToTable("IdeaItemPre");
                });

            modelBuilder.Entity("TalriVel.Models.IdeaRelation", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("LanguageID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.HasKey("ID", "LanguageID");

                    b.HasIndex("LanguageID");

                    b.ToTable("IdeaRelation");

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
                        });
                });

            modelBuilder.Entity("TalriVel.Models.IdeaRisk", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("LanguageID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.HasKey("ID", "LanguageID");

                    b.HasIndex("LanguageID");

                    b.ToTable("IdeaRisk");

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
                        });
                });

            modelBuilder.Entity("TalriVel.Models.IdeaSecond", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<decimal>("AddToolingDirectCost")
                        .HasColumnType("decimal(18,2)");

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<decimal>("DirectCost")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("EngineerAddCost")
                        .HasColumnType("decimal(18,2)");

                    b.Property<bool>("EngineerNeed")
                        .HasColumnType("bit");

                    b.Property<global::System.Guid>("IdeaID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<int>("LCYears")
                        .HasColumnType("int");

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("Product")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<int>("QuantityLC")
                        .HasColumnType("int");

                    b.Property<bool>("ToolUsage")
                        .HasColumnType("bit");

                    b.HasKey("ID");

                    b.HasIndex("IdeaID");

                    b.ToTable("IdeaSecond");
                });

            modelBuilder.Entity("TalriVel.Models.IdeaStatus", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("LanguageID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<bool>("IsClosed")
                        .HasColumnType("bit");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("Short")
                        .IsRequired()
                        .HasColumnType("nvarchar(1)")
                        .HasMaxLength(1);

                    b.HasKey("ID", "LanguageID");

                    b.HasIndex("LanguageID");

                    b.ToTable("IdeaStatus");

                    b.HasData(
                        new
                        {
                            ID = 1,
                            LanguageID = "de",
                            IsClosed = false,
                            Name = "Umsetzen",
                            Short = "A"
                        },
                        new
                        {
                            ID = 2,
                            LanguageID = "de",
                            IsClosed = false,
                            Name = "Bedingt umsetzen",
                            Short = "B"
                        },
                        new
                        {
                            ID = 3,
                            LanguageID = "de",
                            IsClosed = false,
                            Name = "Nicht umsetzen",
                            Short = "C"
                        },
                        new
                        {
                            ID = 4,
                            LanguageID = "de",
                            IsClosed = true,
                            Name = "Umgesetzt",
                            Short = "D"
                        },
                        new
                        {
                            ID = 5,
                            LanguageID = "de",
                            IsClosed = false,
                            Name = "Zusatzfunktion",
                            Short = "M"
                        },
                        new
                        {
                            ID = 6,
                            LanguageID = "de",
                            IsClosed = true,
                            Name = "zurückgewiesen",
                            Short = "R"
                        },
                        new
                        {
                            ID = 7,
                            LanguageID = "de",
                            IsClosed = false,
                            Name = "Variante (nicht umgesetzt)",
                            Short = "V"
                        },
                        new
                        {
                            ID = 8,
                            LanguageID = "de",
                            IsClosed = false,
                            Name = "Baseline",
                            Short = "Z"
                        });
                });

            modelBuilder.Entity("TalriVel.Models.IdeaVariantRestriction", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("Comment")
                        .IsRequired()
                        .HasColumnType("nvarchar(500)")
                        .HasMaxLength(500);

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid>("IdeaID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.Guid?>("ProductVariantID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<float>("VariantShare")
                        .HasColumnType("real");

                    b.HasKey("ID");

                    b.HasIndex("IdeaID");

                    b.HasIndex("ProductVariantID");

                    b.ToTable("IdeaVariantRestriction");
                });

            modelBuilder.Entity("TalriVel.Models.Language", b =>
                {
                    b.Property<string>("ID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.HasKey("ID");

                    b.ToTable("Language");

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
                        });
                });

            modelBuilder.Entity("TalriVel.Models.LoginJournal", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.Guid>("ClientID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("ComputerName")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<string>("Culture")
                        .IsRequired()
                        .HasColumnType("nvarchar(10)")
                        .HasMaxLength(10);

                    b.Property<global::System.DateTime>("LogInDate")
                        .HasColumnType("datetime2");

                    b.Property<global::System.DateTime?>("LogOutDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("WindowsUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(250)")
                        .HasMaxLength(250);

                    b.HasKey("ID");

                    b.HasIndex("ClientID");

                    b.ToTable("LoginJournal");
                });

            modelBuilder.Entity("TalriVel.Models.MeetingExpectation", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("Comment")
                        .IsRequired()
                        .HasColumnType("nvarchar(1000)")
                        .HasMaxLength(1000);

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("Expectation")
                        .IsRequired()
                        .HasColumnType("nvarchar(1000)")
                        .HasMaxLength(1000);

                    b.Property<int?>("FulfillmentID")
                        .HasColumnType("int");

                    b.Property<string>("FulfillmentLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.Guid>("ProjectMeetingID")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("ID");

                    b.HasIndex("ProjectMeetingID");

                    b.HasIndex("FulfillmentID", "FulfillmentLanguageID");

                    b.ToTable("MeetingExpectation");
                });

            modelBuilder.Entity("TalriVel.Models.MeetingParticipant", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid?>("EmployeeID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<bool>("ParticipationDay1")
                        .HasColumnType("bit");

                    b.Property<bool>("ParticipationDay2")
                        .HasColumnType("bit");

                    b.Property<bool>("ParticipationDay3")
                        .HasColumnType("bit");

                    b.Property<bool>("ParticipationDay4")
                        .HasColumnType("bit");

                    b.Property<bool>("ParticipationDay5")
                        .HasColumnType("bit");

                    b.Property<global::System.Guid>("ProjectMeetingID")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("ID");

                    b.HasIndex("EmployeeID");

                    b.HasIndex("ProjectMeetingID");

                    b.ToTable("MeetingParticipant");
                });

            modelBuilder.Entity("TalriVel.Models.Organization", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.Guid?>("ClientID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("CostCenter")
                        .IsRequired()
                        .HasColumnType("nvarchar(10)")
                        .HasMaxLength(10);

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<bool>("Display_CC")
                        .HasColumnType("bit");

                    b.Property<global::System.Guid?>("EmployeeID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<bool>("IsAssemblyLine")
                        .HasColumnType("bit");

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.Guid?>("ParentOrgID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("Siglum")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.HasKey("ID");

                    b.HasIndex("ClientID");

                    b.HasIndex("EmployeeID");

                    b.HasIndex("ParentOrgID");

                    b.ToTable("Organization");
                });

            modelBuilder.Entity("TalriVel.Models.OrganizationEmployee", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<bool>("Active")
                        .HasColumnType("bit");

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid>("EmployeeID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime?>("EntryDate")
                        .HasColumnType("datetime2");

                    b.Property<global::System.DateTime?>("ExitDate")
                        .HasColumnType("datetime2");

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.Guid>("ParentOrgID")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("ID");

                    b.HasIndex("EmployeeID");

                    b.HasIndex("ParentOrgID");

                    b.ToTable("OrganizationEmployee");
                });

            modelBuilder.Entity("TalriVel.Models.PersonTitle", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("LanguageID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<string>("Title")
                        .IsRequired()
                        .HasColumnType("nvarchar(30)")
                        .HasMaxLength(30);

                    b.HasKey("ID", "LanguageID");

                    b.HasIndex("LanguageID");

                    b.ToTable("PersonTitle");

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
                        });
                });

            modelBuilder.Entity("TalriVel.Models.ProductVariant", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.Guid>("ProjectID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("VariantName")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<float>("VariantShare")
                        .HasColumnType("real");

                    b.HasKey("ID");

                    b.HasIndex("ProjectID");

                    b.ToTable("ProductVariant");
                });

            modelBuilder.Entity("TalriVel.Models.Project", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<int>("AmortIdeas")
                        .HasColumnType("int");

                    b.Property<int>("AmortManuQuant_Timeline")
                        .HasColumnType("int");

                    b.Property<int>("AmortYears")
                        .HasColumnType("int");

                    b.Property<global::System.Guid?>("ClientID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("ConceptPath")
                        .IsRequired()
                        .HasColumnType("nvarchar(255)")
                        .HasMaxLength(255);

                    b.Property<int?>("CostPriorityID")
                        .HasColumnType("int");

                    b.Property<string>("CostPriorityLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<global::System.DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("CurrencyID")
                        .HasColumnType("nvarchar(3)");

                    b.Property<string>("Customer")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<float>("Efficiency")
                        .HasColumnType("real");

                    b.Property<decimal>("HourlyRate")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("HourlyRateDev")
                        .HasColumnType("decimal(18,2)");

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("Keywords")
                        .IsRequired()
                        .HasColumnType("nvarchar(200)")
                        .HasMaxLength(200);

                    b.Property<int>("LifeCycleDuration")
                        .HasColumnType("int");

                    b.Property<int>("LifeCycleManuQuant_Timeline")
                        .HasColumnType("int");

                    b.Property<string>("LogoPathClient")
                        .IsRequired()
                        .HasColumnType("nvarchar(255)")
                        .HasMaxLength(255);

                    b.Property<string>("LogoPathCustomer")
                        .IsRequired()
                        .HasColumnType("nvarchar(255)")
                        .HasMaxLength(255);

                    b.Property<int?>("MainAssemblyLine")
                        .HasColumnType("int");

                    b.Property<int>("ManuQuantYears")
                        .HasColumnType("int");

                    b.Property<int>("ManuRateCharacteristic")
                        .HasColumnType("int");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<bool?>("NewProduct")
                        .HasColumnType("bit");

                    b.Property<bool?>("NewTechnology")
                        .HasColumnType("bit");

                    b.Property<int?>("NoOfPartsConstr")
                        .HasColumnType("int");

                    b.Property<int?>("NoOfPartsOther")
                        .HasColumnType("int");

                    b.Property<int?>("NoOfPartsProcure")
                        .HasColumnType("int");

                    b.Property<int>("NoOfShifts")
                        .HasColumnType("int");

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<int?>("PriorityID")
                        .HasColumnType("int");

                    b.Property<string>("PriorityLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<int?>("ProdMaturity")
                        .HasColumnType("int");

                    b.Property<byte[]>("ProjectImage")
                        .HasColumnType("varbinary(max)");

                    b.Property<int?>("ProjectStateID")
                        .HasColumnType("int");

                    b.Property<string>("ProjectStateLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<float?>("RampUpSkale1")
                        .HasColumnType("real");

                    b.Property<float?>("RampUpSkale2")
                        .HasColumnType("real");

                    b.Property<bool>("RatioProject")
                        .HasColumnType("bit");

                    b.Property<bool?>("Released")
                        .HasColumnType("bit");

                    b.Property<float>("Rework")
                        .HasColumnType("real");

                    b.Property<global::System.DateTime>("SOP")
                        .HasColumnType("datetime2");

                    b.Property<float>("Scrap")
                        .HasColumnType("real");

                    b.Property<int>("ShiftDurationMin")
                        .HasColumnType("int");

                    b.Property<int?>("ShiftModelID")
                        .HasColumnType("int");

                    b.Property<string>("ShiftModelLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<string>("ShiftModelName")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("SpecificGoals")
                        .IsRequired()
                        .HasColumnType("nvarchar(500)")
                        .HasMaxLength(500);

                    b.Property<int?>("TaktTime")
                        .HasColumnType("int");

                    b.Property<float>("TargetRTY")
                        .HasColumnType("real");

                    b.Property<float>("TargetRework")
                        .HasColumnType("real");

                    b.Property<float>("TargetScrap")
                        .HasColumnType("real");

                    b.Property<int>("WorkdaysPerYear")
                        .HasColumnType("int");

                    b.Property<float?>("YearlyInterestRate")
                        .IsRequired()
                        .HasColumnType("real");

                    b.Property<float?>("YieldFirstTime")
                        .HasColumnType("real");

                    b.Property<float>("YieldRolledThrough")
                        .HasColumnType("real");

                    b.HasKey("ID");

                    b.HasIndex("ClientID");

                    b.HasIndex("CurrencyID");

                    b.HasIndex("CostPriorityID", "CostPriorityLanguageID");

                    b.HasIndex("PriorityID", "PriorityLanguageID");

                    b.HasIndex("ProjectStateID", "ProjectStateLanguageID");

                    b.HasIndex("ShiftModelID", "ShiftModelLanguageID");

                    b.ToTable("Project");
                });

            modelBuilder.Entity("TalriVel.Models.ProjectEmployee", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid?>("EmployeeID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("Faculty")
                        .HasColumnType("nvarchar(max)");

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.Guid>("ProjectID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<int?>("ProjectRoleID")
                        .HasColumnType("int");

                    b.Property<string>("ProjectRoleLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.HasKey("ID");

                    b.HasIndex("EmployeeID");

                    b.HasIndex("ProjectID");

                    b.HasIndex("ProjectRoleID", "ProjectRoleLanguageID");

                    b.ToTable("ProjectEmployee");
                });

            modelBuilder.Entity("TalriVel.Models.ProjectMeeting", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("Agenda")
                        .HasColumnType("nvarchar(max)");

                    b.Property<int?>("AgendaTemplateID")
                        .HasColumnType("int");

                    b.Property<string>("AgendaTemplateLanguageID")
                        .HasColumnType("nvarchar(2)");

                    b.Property<global::System.Guid>("ClientID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime>("Date")
                        .HasColumnType("datetime2");

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<int>("DurationDays")
                        .HasColumnType("int");

                    b.Property<string>("Feedback")
                        .HasColumnType("nvarchar(max)");

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.Guid>("ProjectID")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("ID");

                    b.HasIndex("ClientID");

                    b.HasIndex("ProjectID");

                    b.HasIndex("AgendaTemplateID", "AgendaTemplateLanguageID");

                    b.ToTable("ProjectMeeting");
                });

            modelBuilder.Entity("TalriVel.Models.ProjectPriority", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("LanguageID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.HasKey("ID", "LanguageID");

                    b.HasIndex("LanguageID");

                    b.ToTable("ProjectPriority");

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
                        });
                });

            modelBuilder.Entity("TalriVel.Models.ProjectRole", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("LanguageID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<bool>("IsProjectLead")
                        .HasColumnType("bit");

                    b.Property<string>("RoleName")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.HasKey("ID", "LanguageID");

                    b.HasIndex("LanguageID");

                    b.ToTable("ProjectRole");

                    b.HasData(
                        new
                        {
                            ID = 1,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Systementwicklung"
                        },
                        new
                        {
                            ID = 2,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Design"
                        },
                        new
                        {
                            ID = 3,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Elektronik / Hardware"
                        },
                        new
                        {
                            ID = 4,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Montage / Assembly"
                        },
                        new
                        {
                            ID = 5,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Controlling"
                        },
                        new
                        {
                            ID = 6,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Vorentwicklung"
                        },
                        new
                        {
                            ID = 7,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Software"
                        },
                        new
                        {
                            ID = 8,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Werkzeug -/ Musterbau"
                        },
                        new
                        {
                            ID = 9,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Konstruktion"
                        },
                        new
                        {
                            ID = 10,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Prozessentwicklung"
                        },
                        new
                        {
                            ID = 11,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Lieferantenentwicklung"
                        },
                        new
                        {
                            ID = 12,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Anderer Spezialist"
                        },
                        new
                        {
                            ID = 13,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Marketing"
                        },
                        new
                        {
                            ID = 14,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Einkaufsexperte"
                        },
                        new
                        {
                            ID = 15,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Qualitätssicherung"
                        },
                        new
                        {
                            ID = 16,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Fertigungsspezialist"
                        },
                        new
                        {
                            ID = 17,
                            LanguageID = "de",
                            IsProjectLead = false,
                            RoleName = "Projektleiter"
                        });
                });

            modelBuilder.Entity("TalriVel.Models.ProjectState", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("LanguageID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(20)")
                        .HasMaxLength(20);

                    b.HasKey("ID", "LanguageID");

                    b.HasIndex("LanguageID");

                    b.ToTable("ProjectState");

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
                        });
                });

            modelBuilder.Entity("TalriVel.Models.ProjectTimeline", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<int>("CycleTime")
                        .HasColumnType("int");

                    b.Property<int>("Increase")
                        .HasColumnType("int");

                    b.Property<int>("ManuQuant")
                        .HasColumnType("int");

                    b.Property<global::System.Guid?>("ProjectID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<int>("TotalQuant")
                        .HasColumnType("int");

                    b.Property<int>("Year")
                        .HasColumnType("int");

                    b.HasKey("ID");

                    b.HasIndex("ProjectID");

                    b.ToTable("ProjectTimeline");
                });

            modelBuilder.Entity("TalriVel.Models.ShiftModel", b =>
                {
                    b.Property<int>("ID")
                        .HasColumnType("int");

                    b.Property<string>("LanguageID")
                        .HasColumnType("nvarchar(2)")
                        .HasMaxLength(2);

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("nvarchar(500)")
                        .HasMaxLength(500);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<int>("NoOfShifts")
                        .HasColumnType("int");

                    b.Property<int>("ShiftDurationMin")
                        .HasColumnType("int");

                    b.Property<int>("WorkdaysPerYear")
                        .HasColumnType("int");

                    b.HasKey("ID", "LanguageID");

                    b.HasIndex("LanguageID");

                    b.ToTable("ShiftModel");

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
                        });
                });

            modelBuilder.Entity("TalriVel.Models.UserRole", b =>
                {
                    b.Property<global::System.Guid>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.Guid>("AuthRoleID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime?>("DeleteDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("DeleteUser")
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid>("EmployeeID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<global::System.DateTime>("InsertDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("InsertUser")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)")
                        .HasMaxLength(50);

                    b.Property<global::System.Guid?>("OriginalID")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("ID");

                    b.HasIndex("AuthRoleID");

                    b.HasIndex("EmployeeID");

                    b.ToTable("UserRole");
                });

            modelBuilder.Entity("TalriVel.Models.Action", b =>
                {
                    b.HasOne("TalriVel.Models.Client", "Client")
                        .WithMany()
                        .HasForeignKey("ClientID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("TalriVel.Models.Employee", "Responsible")
                        .WithMany()
                        .HasForeignKey("ResponsibleID");

                    b.HasOne("TalriVel.Models.ActionPriority", "Priority")
                        .WithMany()
                        .HasForeignKey("PriorityID", "PriorityLanguageID");

                    b.HasOne("TalriVel.Models.ActionStatus", "Status")
                        .WithMany()
                        .HasForeignKey("StatusID", "StatusLanguageID");

                    b.Navigation("Client");

                    b.Navigation("Priority");

                    b.Navigation("Responsible");

                    b.Navigation("Status");
                });

            modelBuilder.Entity("TalriVel.Models.ActionAssign", b =>
                {
                    b.HasOne("TalriVel.Models.Action", "Action")
                        .WithMany("ActionAssignments")
                        .HasForeignKey("ActionID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("TalriVel.Models.Idea", "Idea")
                        .WithMany("ActionAssignments")
                        .HasForeignKey("IdeaID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Action");

                    b.Navigation("Idea");
                });

            modelBuilder.Entity("TalriVel.Models.ActionFile", b =>
                {
                    b.HasOne("TalriVel.Models.Action", "Action")
                        .WithMany("Files")
                        .HasForeignKey("ActionID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Action");
                });

            modelBuilder.Entity("TalriVel.Models.ActionPriority", b =>
                {
                    b.HasOne("TalriVel.Models.Language", "Language")
                        .WithMany()
                        .HasForeignKey("LanguageID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Language");
                });

            modelBuilder.Entity("TalriVel.Models.ActionStatus", b =>
                {
                    b.HasOne("TalriVel.Models.Language", "Language")
                        .WithMany()
                        .HasForeignKey("LanguageID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Language");
                });

            modelBuilder.Entity("TalriVel.Models.AgendaTemplate", b =>
                {
                    b.HasOne("TalriVel.Models.Language", "Language")
                        .WithMany()
                        .HasForeignKey("LanguageID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Language");
                });

            modelBuilder.Entity("TalriVel.Models.AuthRole", b =>
                {
                    b.HasOne("TalriVel.Models.AuthActivity", "AuthActivity")
                        .WithMany()
                        .HasForeignKey("AuthActivityID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("TalriVel.Models.AuthObject", "AuthObject")
                        .WithMany()
                        .HasForeignKey("AuthObjectID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("AuthActivity");

                    b.Navigation("AuthObject");
                });

            modelBuilder.Entity("TalriVel.Models.Client", b =>
                {
                    b.HasOne("TalriVel.Models.Country", "Country")
                        .WithMany()
                        .HasForeignKey("CountryID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("TalriVel.Models.Currency", "DefaultCurrency")
                        .WithMany()
                        .HasForeignKey("DefaultCurrencyID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("TalriVel.Models.Language", "DefaultLanguage")
                        .WithMany()
                        .HasForeignKey("DefaultLanguageID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Country");

                    b.Navigation("DefaultCurrency");

                    b.Navigation("DefaultLanguage");
                });

            modelBuilder.Entity("TalriVel.Models.CostPriority", b =>
                {
                    b.HasOne("TalriVel.Models.Language", "Language")
                        .WithMany()
                        .HasForeignKey("LanguageID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Language");
                });

            modelBuilder.Entity("TalriVel.Models.Employee", b =>
                {
                    b.HasOne("TalriVel.Models.Client", "Client")
                        .WithMany()
                        .HasForeignKey("ClientID");

                    b.Navigation("Client");
                });

            modelBuilder.Entity("TalriVel.Models.Fulfillment", b =>
                {
                    b.HasOne("TalriVel.Models.Language", "Language")
                        .WithMany()
                        .HasForeignKey("LanguageID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Language");
                });

            modelBuilder.Entity("TalriVel.Models.Idea", b =>
                {
                    b.HasOne("TalriVel.Models.Client", "Client")
                        .WithMany()
                        .HasForeignKey("ClientID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("TalriVel.Models.Project", "Project")
                        .WithMany("Ideas")
                        .HasForeignKey("ProjectID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("TalriVel.Models.ProjectState", "ProjectStateAtCreation")
                        .WithMany()
                        .HasForeignKey("ProjectStateAtCreationID", "ProjectStateAtCreationLanguageID");

                    b.HasOne("TalriVel.Models.ProjectState", "ProjectStateCompleteUntil")
                        .WithMany()
                        .HasForeignKey("ProjectStateCompleteUntilID", "ProjectStateCompleteUntilLanguageID");

                    b.HasOne("TalriVel.Models.IdeaRelation", "Relation")
                        .WithMany()
                        .HasForeignKey("RelationID", "RelationLanguageID");

                    b.HasOne("TalriVel.Models.IdeaRisk", "RiskCost")
                        .WithMany()
                        .HasForeignKey("RiskCostID", "RiskCostLanguageID");

                    b.HasOne("TalriVel.Models.IdeaRisk", "RiskFunction")
                        .WithMany()
                        .HasForeignKey("RiskFunctionID", "RiskFunctionLanguageID");

                    b.HasOne("TalriVel.Models.IdeaRisk", "RiskTime")
                        .WithMany()
                        .HasForeignKey("RiskTimeID", "RiskTimeLanguageID");

                    b.HasOne("TalriVel.Models.IdeaRisk", "RiskWeight")
                        .WithMany()
                        .HasForeignKey("RiskWeightID", "RiskWeightLanguageID");

                    b.HasOne("TalriVel.Models.IdeaStatus", "Status")
                        .WithMany()
                        .HasForeignKey("StatusID", "StatusLanguageID");

                    b.Navigation("Client");

                    b.Navigation("Project");

                    b.Navigation("ProjectStateAtCreation");

                    b.Navigation("ProjectStateCompleteUntil");

                    b.Navigation("Relation");

                    b.Navigation("RiskCost");

                    b.Navigation("RiskFunction");

                    b.Navigation("RiskTime");

                    b.Navigation("RiskWeight");

                    b.Navigation("Status");
                });

            modelBuilder.Entity("TalriVel.Models.IdeaItemPost", b =>
                {
                    b.HasOne("TalriVel.Models.Idea", "Idea")
                        .WithMany("IdeaItemsPost")
                        .HasForeignKey("IdeaID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Idea");
                });

            modelBuilder.Entity("TalriVel.Models.IdeaItemPre", b =>
                {
                    b.HasOne("TalriVel.Models.Idea", "Idea")
                        .WithMany("IdeaItemsPre")
                        .HasForeignKey("IdeaID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Idea");
                });

            modelBuilder.Entity("TalriVel.Models.IdeaRelation", b =>
                {
                    b.HasOne("TalriVel.Models.Language", "Language")
                        .WithMany()
                        .HasForeignKey("LanguageID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Language");
                });

            modelBuilder.Entity("TalriVel.Models.IdeaRisk", b =>
                {
                    b.HasOne("TalriVel.Models.Language", "Language")
                        .WithMany()
                        .HasForeignKey("LanguageID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Language");
                });

            modelBuilder.Entity("TalriVel.Models.IdeaSecond", b =>
                {
                    b.HasOne("TalriVel.Models.Idea", "Idea")
                        .WithMany("IdeaSeconds")
                        .HasForeignKey("IdeaID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Idea");
                });

            modelBuilder.Entity("TalriVel.Models.IdeaStatus", b =>
                {
                    b.HasOne("TalriVel.Models.Language", "Language")
                        .WithMany()
                        .HasForeignKey("LanguageID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Language");
                });

            modelBuilder.Entity("TalriVel.Models.IdeaVariantRestriction", b =>
                {
                    b.HasOne("TalriVel.Models.Idea", "Idea")
                        .WithMany("IdeaRestrictions")
                        .HasForeignKey("IdeaID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("TalriVel.Models.ProductVariant", "ProductVariant")
                        .WithMany()
                        .HasForeignKey("ProductVariantID");

                    b.Navigation("Idea");

                    b.Navigation("ProductVariant");
                });

            modelBuilder.Entity("TalriVel.Models.LoginJournal", b =>
                {
                    b.HasOne("TalriVel.Models.Client", "Client")
                        .WithMany()
                        .HasForeignKey("ClientID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Client");
                });

            modelBuilder.Entity("TalriVel.Models.MeetingExpectation", b =>
                {
                    b.HasOne("TalriVel.Models.ProjectMeeting", "ProjectMeeting")
                        .WithMany("MeetingExpectations")
                        .HasForeignKey("ProjectMeetingID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("TalriVel.Models.Fulfillment", "Fulfillment")
                        .WithMany()
                        .HasForeignKey("FulfillmentID", "FulfillmentLanguageID");

                    b.Navigation("Fulfillment");

                    b.Navigation("ProjectMeeting");
                });

            modelBuilder.Entity("TalriVel.Models.MeetingParticipant", b =>
                {
                    b.HasOne("TalriVel.Models.Employee", "Employee")
                        .WithMany()
                        .HasForeignKey("EmployeeID");

                    b.HasOne("TalriVel.Models.ProjectMeeting", "ProjectMeeting")
                        .WithMany("MeetingParticipant")
                        .HasForeignKey("ProjectMeetingID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Employee");

                    b.Navigation("ProjectMeeting");
                });

            modelBuilder.Entity("TalriVel.Models.Organization", b =>
                {
                    b.HasOne("TalriVel.Models.Client", "Client")
                        .WithMany()
                        .HasForeignKey("ClientID");

                    b.HasOne("TalriVel.Models.Employee", "Employee")
                        .WithMany()
                        .HasForeignKey("EmployeeID");

                    b.HasOne("TalriVel.Models.Organization", "ParentOrg")
                        .WithMany("Organizations")
                        .HasForeignKey("ParentOrgID");

                    b.Navigation("Client");

                    b.Navigation("Employee");

                    b.Navigation("ParentOrg");
                });

            modelBuilder.Entity("TalriVel.Models.OrganizationEmployee", b =>
                {
                    b.HasOne("TalriVel.Models.Employee", "Employee")
                        .WithMany("Organizations")
                        .HasForeignKey("EmployeeID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("TalriVel.Models.Organization", "ParentOrg")
                        .WithMany("Employees")
                        .HasForeignKey("ParentOrgID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Employee");

                    b.Navigation("ParentOrg");
                });

            modelBuilder.Entity("TalriVel.Models.PersonTitle", b =>
                {
                    b.HasOne("TalriVel.Models.Language", "Language")
                        .WithMany()
                        .HasForeignKey("LanguageID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Language");
                });

            modelBuilder.Entity("TalriVel.Models.ProductVariant", b =>
                {
                    b.HasOne("TalriVel.Models.Project", "Project")
                        .WithMany("ProductVariants")
                        .HasForeignKey("ProjectID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Project");
                });

            modelBuilder.Entity("TalriVel.Models.Project", b =>
                {
                    b.HasOne("TalriVel.Models.Client", "Client")
                        .WithMany()
                        .HasForeignKey("ClientID");

                    b.HasOne("TalriVel.Models.Currency", "Currency")
                        .WithMany()
                        .HasForeignKey("CurrencyID");

                    b.HasOne("TalriVel.Models.CostPriority", "CostPriority")
                        .WithMany()
                        .HasForeignKey("CostPriorityID", "CostPriorityLanguageID");

                    b.HasOne("TalriVel.Models.ProjectPriority", "Priority")
                        .WithMany()
                        .HasForeignKey("PriorityID", "PriorityLanguageID");

                    b.HasOne("TalriVel.Models.ProjectState", "ProjectState")
                        .WithMany()
                        .HasForeignKey("ProjectStateID", "ProjectStateLanguageID");

                    b.HasOne("TalriVel.Models.ShiftModel", "ShiftModel")
                        .WithMany()
                        .HasForeignKey("ShiftModelID", "ShiftModelLanguageID");

                    b.Navigation("Client");

                    b.Navigation("CostPriority");

                    b.Navigation("Currency");

                    b.Navigation("Priority");

                    b.Navigation("ProjectState");

                    b.Navigation("ShiftModel");
                });

            modelBuilder.Entity("TalriVel.Models.ProjectEmployee", b =>
                {
                    b.HasOne("TalriVel.Models.Employee", "Employee")
                        .WithMany()
                        .HasForeignKey("EmployeeID");

                    b.HasOne("TalriVel.Models.Project", "Project")
                        .WithMany("ProjectEmployees")
                        .HasForeignKey("ProjectID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("TalriVel.Models.ProjectRole", "ProjectRole")
                        .WithMany()
                        .HasForeignKey("ProjectRoleID", "ProjectRoleLanguageID");

                    b.Navigation("Employee");

                    b.Navigation("Project");

                    b.Navigation("ProjectRole");
                });

            modelBuilder.Entity("TalriVel.Models.ProjectMeeting", b =>
                {
                    b.HasOne("TalriVel.Models.Client", "Client")
                        .WithMany()
                        .HasForeignKey("ClientID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("TalriVel.Models.Project", "Project")
                        .WithMany("ProjectMeetings")
                        .HasForeignKey("ProjectID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("TalriVel.Models.AgendaTemplate", "AgendaTemplate")
                        .WithMany()
                        .HasForeignKey("AgendaTemplateID", "AgendaTemplateLanguageID");

                    b.Navigation("AgendaTemplate");

                    b.Navigation("Client");

                    b.Navigation("Project");
                });

            modelBuilder.Entity("TalriVel.Models.ProjectPriority", b =>
                {
                    b.HasOne("TalriVel.Models.Language", "Language")
                        .WithMany()
                        .HasForeignKey("LanguageID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Language");
                });

            modelBuilder.Entity("TalriVel.Models.ProjectRole", b =>
                {
                    b.HasOne("TalriVel.Models.Language", "Language")
                        .WithMany()
                        .HasForeignKey("LanguageID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Language");
                });

            modelBuilder.Entity("TalriVel.Models.ProjectState", b =>
                {
                    b.HasOne("TalriVel.Models.Language", "Language")
                        .WithMany()
                        .HasForeignKey("LanguageID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Language");
                });

            modelBuilder.Entity("TalriVel.Models.ProjectTimeline", b =>
                {
                    b.HasOne("TalriVel.Models.Project", "Project")
                        .WithMany()
                        .HasForeignKey("ProjectID");

                    b.Navigation("Project");
                });

            modelBuilder.Entity("TalriVel.Models.ShiftModel", b =>
                {
                    b.HasOne("TalriVel.Models.Language", "Language")
                        .WithMany()
                        .HasForeignKey("LanguageID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Language");
                });

            modelBuilder.Entity("TalriVel.Models.UserRole", b =>
                {
                    b.HasOne("TalriVel.Models.AuthRole", "AuthRole")
                        .WithMany()
                        .HasForeignKey("AuthRoleID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("TalriVel.Models.Employee", "Employee")
                        .WithMany()
                        .HasForeignKey("EmployeeID")
                        .OnDelete(global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("AuthRole");

                    b.Navigation("Employee");
                });

            modelBuilder.Entity("TalriVel.Models.Action", b =>
                {
                    b.Navigation("ActionAssignments");

                    b.Navigation("Files");
                });

            modelBuilder.Entity("TalriVel.Models.Employee", b =>
                {
                    b.Navigation("Organizations");
                });

            modelBuilder.Entity("TalriVel.Models.Idea", b =>
                {
                    b.Navigation("ActionAssignments");

                    b.Navigation("IdeaItemsPost");

                    b.Navigation("IdeaItemsPre");

                    b.Navigation("IdeaRestrictions");

                    b.Navigation("IdeaSeconds");
                });

            modelBuilder.Entity("TalriVel.Models.Organization", b =>
                {
                    b.Navigation("Employees");

                    b.Navigation("Organizations");
                });

            modelBuilder.Entity("TalriVel.Models.Project", b =>
                {
                    b.Navigation("Ideas");

                    b.Navigation("ProductVariants");

                    b.Navigation("ProjectEmployees");

                    b.Navigation("ProjectMeetings");
                });

            modelBuilder.Entity("TalriVel.Models.ProjectMeeting", b =>
                {
                    b.Navigation("MeetingExpectations");

                    b.Navigation("MeetingParticipant");
                });
#pragma warning restore 612, 618
        }
    }
}
#pragma warning restore 1591
