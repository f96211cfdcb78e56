/*
 * Changes the schema and seed data for the TordeBexContext model in one forward step, running the
 * operations in the order they appear in Up. It first widens the Name columns of three translation
 * tables and adds four required category columns to IndustrySolutionLang. It then creates the
 * vExt_ProductTree hierarchy view, makes sure seven language codes exist in Language, and inserts
 * localized lookup rows for each of those codes. The width changes must run before the inserts,
 * because some seeded names are longer than the old limits. Every raw SQL batch passes
 * suppressTransaction: false, so it runs inside the migration's transaction.
 */
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20250910132153_IndSolCategory_MasterDataLength")]
    public partial class IndSolCategory_MasterDataLength : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Widens ProductEntryTypeLang.Name from 20 to 50 characters and keeps it non-nullable,
            // so existing values are preserved. This step must stay ahead of the seeding batches
            // below. The Spanish row 6, 'Grupo de construcción excluido.', is 31 characters long
            // (5 + 1 + 2 + 1 + 12 + 1 + 9). Under nvarchar(20), SQL Server's default settings
            // would reject that insert with a truncation error and abort the migration. The
            // Italian row 6, 'Gruppo di costruzione escluso.', is 30 characters and hits the same
            // limit.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "ProductEntryTypeLang",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(20)",
                oldMaxLength: 20);

            // Widens ProcurementTypeLang.Name from 20 to 50 characters, again non-nullable, so
            // current rows keep their text unchanged. The French seed row 2, 'Approvisionnement
            // externe', is 25 characters (17 + 1 + 7). It is the value in this migration that
            // would overflow the old width, so this change must run before the French batch. The
            // other languages' procurement names stay at or below 19 characters, for example
            // 'Fabrication interne' and 'Adquisición externa'.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "ProcurementTypeLang",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(20)",
                oldMaxLength: 20);

            // Adds CatComponent to IndustrySolutionLang as a required nvarchar(100) column. SQL
            // Server cannot add a NOT NULL column to a table that already has rows unless a
            // default fills them. EF therefore emits this defaultValue as a default constraint.
            // Existing rows take the default, and later inserts that leave the column out also
            // receive it. SQL Server appends added columns at the end of the table. Any positional
            // INSERT into IndustrySolutionLang without a column list must now supply four more
            // values.
            migrationBuilder.AddColumn<string>(
                name: "CatComponent",
                table: "IndustrySolutionLang",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: false,
                defaultValue: "");

            // Adds CatMaterial with the same shape as CatComponent: nvarchar(100), not null, with
            // a default that populates rows already in IndustrySolutionLang. Each AddColumn is a
            // separate ALTER TABLE. If this column name already existed on the table, the
            // statement would fail and the whole migration transaction would roll back, including
            // the width changes made above. Values longer than 100 characters are rejected on
            // insert or update under SQL Server's default truncation checks.
            migrationBuilder.AddColumn<string>(
                name: "CatMaterial",
                table: "IndustrySolutionLang",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: false,
                defaultValue: "");

            // Adds CatProcess, the third of the four parallel category text columns on
            // IndustrySolutionLang. Like the others, it is limited to 100 characters and is
            // non-nullable. The default value is what lets the NOT NULL column be added without
            // first updating every existing row. Code that writes IndustrySolutionLang rows must
            // supply a value or rely on that default, because writing a null explicitly violates
            // the constraint.
            migrationBuilder.AddColumn<string>(
                name: "CatProcess",
                table: "IndustrySolutionLang",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: false,
                defaultValue: "");

            // Adds CatSystem, the last of the four category columns, with the same 100-character
            // non-nullable definition and default. After this step, IndustrySolutionLang carries
            // CatComponent, CatMaterial, CatProcess and CatSystem in that order at the end of its
            // column list. That order only matters for statements that address columns by position
            // rather than by name.
            migrationBuilder.AddColumn<string>(
                name: "CatSystem",
                table: "IndustrySolutionLang",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: false,
                defaultValue: "");

            // Widens FulfillmentLang.Name from 30 to 50 characters and leaves it non-nullable. The
            // FulfillmentLang values seeded later in this migration are short, such as
            // 'partiellement' at 13 characters, so they fit either width. The change only raises
            // the ceiling for names stored in this column. Widening never truncates existing data,
            // so no row is rewritten.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "FulfillmentLang",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(30)",
                oldMaxLength: 30);

            // Creates vExt_ProductTree, which turns the parent/child rows of vExt_ProductSim into
            // rows carrying depth, indentation and a full name path. The recursive CTE starts from
            // rows with a null ParentID at Level 0, then repeatedly joins children to rows already
            // found, adding 1 to Level and appending ' / ' plus the child name to path. Both
            // branches cast path to varchar(4000), because SQL Server requires anchor and
            // recursive columns to have the same type. For root A, child B and grandchild C, the
            // grandchild gets path 'A / B / C', Level 2 and TreeName of eight spaces then 'C'.
            // Rows whose chain never reaches a null parent are omitted.
            migrationBuilder.Sql(@"create view vExt_ProductTree as
            WITH tree AS (
                SELECT
                    p.ID,
                    p.ParentID,
                    p.Name,
                    0 AS [Level],
                    CAST(p.Name AS varchar(4000)) AS path
                FROM vExt_ProductSim p
                WHERE p.ParentID IS NULL
                UNION ALL
                SELECT
                    c.ID,
                    c.ParentID,
                    c.Name,
                    t.[Level] + 1,
                    CAST(t.path + ' / ' + c.Name AS varchar(4000)) AS path
                FROM vExt_ProductSim c
                JOIN tree t ON c.ParentID = t.ID
            )
            SELECT
                REPLICATE('    ', T.[Level]) + T.Name AS TreeName,
                T.ID,
                T.ParentID,
                T.[Level],
                T.path,
                S.ProjectID, [SortKey], [PartNumber], [PartsRequired], [PartsLifetime], [TaktTime], [PartsProdQCorr], [PartsProdQCorrLifetime], [HourlyRate], [Efficiency], [ManualWorkTime], 
                    [ProcessingTime], [ProcessingBatch], [WorkloadInventory], [CO2Process], [ProcessTimeProductQCorr], [ProcessTimeProductLifetime], [ProcessTimeProductQCorrLifetime], [CO2Item], 
                    [ProcessCostProdEff], [ProcessCostProdLifetime], [ProcessCostProdQCorrLifetime], [ProcessCostProdTotal], [ProcessCostProdQCorrLifetimeTotal], [PartCosts], [ProductCosts], 
                    [ToolInvestCosts], [AssemblyToolCosts], [TotalCostsWithToolLifetime], [TotalCostsWithToolQCorrLifetime], [WeightPart], [Memo], [ManuMaterial], [ManuProcess], [RTYComponent], 
                    [ScrapShareComponent], [AvgReworkComponent], [RolledThroughputYield], [ScrapShare], [AvgRework], [TimeRelease], [TimeReleasePerson], [ProzessingTime], [AssemblyDepreciation], 
                    [MachineInvest], [MachineHourlyRate], [UseMachineHourlyRate], [InsertUser], [InsertDate], [ClientID], [ProductEntryTypeID], [ProcurementTypeID], [TimeTypeID], [CO2ItemUnit], 
                    [CO2ProcessUnit], [CostTarget], [DFMAnalysis], [DFMFile], [EstimationLevel]
            FROM tree as T
            join dbo.vExt_ProductSim as S on T.ID = S.ID  ", suppressTransaction: false);

            // Inserts each of seven language codes only when no row with that ID exists, so
            // databases that already hold some of them get no duplicates. The inserts have no
            // column list, so the two values fill Language's columns by position. They work only
            // while the table has exactly two insertable columns in ID, Name order. The updates
            // then set display names for eight codes, including 'en', which this batch never
            // inserts; a missing code simply updates no row. This batch runs before the
            // per-language seeding, so every code used there is already in Language.
            migrationBuilder.Sql(@"if not exists(select * from Language where ID = 'fr')
	                                    insert Language values ('fr', 'French')
                                    if not exists(select * from Language where ID = 'es')
	                                    insert Language values ('es', 'Spanish')
                                    if not exists(select * from Language where ID = 'hu')
	                                    insert Language values ('hu', 'Hungarian')
                                    if not exists(select * from Language where ID = 'it')
	                                    insert Language values ('it', 'Italian')
                                    if not exists(select * from Language where ID = 'pt')
	                                    insert Language values ('pt', 'Portuguese')
                                    if not exists(select * from Language where ID = 'ro')
	                                    insert Language values ('ro', 'Romanian')
                                    if not exists(select * from Language where ID = 'zh')
	                                    insert Language values ('zh', 'Chinese')

                                    update Language set Name = 'English' where ID = 'en'
                                    update Language set Name = 'French' where ID = 'fr'
                                    update Language set Name = 'Spanish' where ID = 'es'
                                    update Language set Name = 'Hungarian' where ID = 'hu'
                                    update Language set Name = 'Italian' where ID = 'it'
                                    update Language set Name = 'Portuguese' where ID = 'pt'
                                    update Language set Name = 'Romanian' where ID = 'ro'
                                    update Language set Name = 'Chinese' where ID = 'zh'  ", suppressTransaction: false);

            // Seeds Spanish text for 76 lookup rows across 16 translation tables. The inserts have
            // no existence checks, so running this against a database that already holds 'es' rows
            // either duplicates them or fails on a key, depending on each table's constraints. A
            // failure aborts the migration transaction. Values are positional and follow each
            // table's column order. ProjectStateLang takes the language code before the state
            // number, while the other tables take the ID first. AgendaTemplateLang takes a title
            // and a long agenda text, and ShiftModelLang takes a fourth value after the name.
            migrationBuilder.Sql(@"insert ProjectStateLang values ('es', 0, 'Inicializado')
                                insert ProjectStateLang values ('es', 1, 'Grado de madurez 1')
                                insert ProjectStateLang values ('es', 2, 'Grado de madurez 2')
                                insert ProjectStateLang values ('es', 3, 'Grado de madurez 3')
                                insert ProjectStateLang values ('es', 4, 'Productivo - Activo')
                                insert ProjectStateLang values ('es', 9, 'Finalizado - sin producto')

                                insert AgendaTemplateLang values (1, 'es', 'Análisis de la competencia', '1) Apertura e introducción, presentación mutua, visión general de DFMA 2) Alcance del análisis, presentación de productos de la competencia, estado del desarrollo de los propios productos 3) Definición de objetivos y resultados deseados, coordinación del enfoque 4) Descomposición de los diferentes productos con análisis DFA grueso y recopilación de ideas(...) 5) Profundización de los análisis con preguntas detalladas de DFA (posiblemente) 6) Clasificación de los hallazgos y lluvia de ideas para la optimización del producto 7) Desarrollo de nuevos diseños (posiblemente), concretización de las ideas 8) Evaluación de los diseños / ideas en términos de potenciales de ahorro y riesgos')
                                insert AgendaTemplateLang values (2, 'es', 'Configuración/ Arquitectura', '1) Apertura e introducción, presentación mutua, visión general de DFMA 2) Definición de objetivos y resultados deseados, coordinación sobre el enfoque 3) Alcance del análisis, estado del desarrollo 4) Concepto - análisis y tratamiento de las preguntas detalladas sobre el análisis del concepto 5) Puntos críticos, lluvia de ideas sobre la optimización del producto 6) Concreción de nuevas ideas y evaluación en relación con el beneficio para el cliente, costos del producto y riesgos 7) Decisiones de implementación, próximos pasos')
                                insert AgendaTemplateLang values (3, 'es', 'Recogida / DFA (Optimización de Grob)', '1) Apertura e introducción, presentación mutua, visión general de DFMA 2) Definición de objetivos y resultados deseados, coordinación sobre el enfoque 3) Alcance del análisis, estado del desarrollo 4) Análisis IST de DFA y tratamiento de preguntas detalladas sobre el análisis IST de DFA 5) Puntos críticos, lluvia de ideas sobre la optimización del producto 6) Concreción de nuevas ideas y evaluación en términos de potenciales de ahorro y riesgos 7) Decisiones de implementación, próximos pasos')
                                insert AgendaTemplateLang values (4, 'es', 'CheckUp / DFA (Feinoptimización)', '1) Apertura e introducción 2) Nuevo estado del desarrollo 3) Actualización del estado del desarrollo en Delta - Evaluación / Informe / DFA 4) Lluvia de ideas para la optimización del producto 5) Especificación de nuevas ideas, evaluación en términos de potenciales de ahorro y riesgos 6) Decisiones de implementación, próximos pasos')
                                insert AgendaTemplateLang values (5, 'es', 'Costeo Concurrente DFM (ZSB/ Optimización de Piezas)', '1) Apertura e introducción 2) Nuevo estado del desarrollo / requisitos 3) Posibilidades de fabricación de las piezas 4) Lluvia de ideas para la optimización a nivel de piezas / ZSB 5) Tecnología - comparación en términos de costos y riesgos 6) Especificar y decidir el próximo paso')
                                insert AgendaTemplateLang values (6, 'es', 'Comentarios', '1) Apertura e introducción 2) Estado del desarrollo / Transferencia a la serie 3) Actualización de la evaluación Delta / Informe / DFA 4) Balance, lecciones aprendidas')

                                insert ActionPriorityLang values (1, 'es', 'alto')
                                insert ActionPriorityLang values (2, 'es', 'medio')
                                insert ActionPriorityLang values (3, 'es', 'bajo')
                                insert ActionStatusLang values (1, 'es', 'abierto')
                                insert ActionStatusLang values (2, 'es', 'en trabajo')
                                insert ActionStatusLang values (3, 'es', 'hecho')
                                insert CostPriorityLang values (1, 'es', 'alto')
                                insert CostPriorityLang values (2, 'es', 'medio')
                                insert CostPriorityLang values (3, 'es', 'bajo')
                                insert FulfillmentLang values (1, 'es', 'lleno')
                                insert FulfillmentLang values (2, 'es', 'parcialmente')
                                insert FulfillmentLang values (3, 'es', 'no')
                                insert IdeaRelationLang values (1, 'es', 'Oportunidad')
                                insert IdeaRelationLang values (2, 'es', 'Riesgo')
                                insert IdeaRiskLang values (1, 'es', 'poco')
                                insert IdeaRiskLang values (2, 'es', 'medio')
                                insert IdeaRiskLang values (3, 'es', 'alto')
                                insert IdeaStatusLang values (1, 'es', 'Implementar')
                                insert IdeaStatusLang values (2, 'es', 'Comprobar')
                                insert IdeaStatusLang values (3, 'es', 'Später umsetzen')
                                insert IdeaStatusLang values (4, 'es', 'Implementado')
                                insert IdeaStatusLang values (5, 'es', 'Función adicional')
                                insert IdeaStatusLang values (6, 'es', 'rechazado')
                                insert IdeaStatusLang values (7, 'es', 'Variante (no implementada)')
                                insert PersonTitleLang values (1, 'es', 'Señor')
                                insert PersonTitleLang values (2, 'es', 'Mujer')
                                insert PersonTitleLang values (3, 'es', 'Buceadores')
                                insert ProcurementTypeLang values (1, 'es', 'Fabricación propia')
                                insert ProcurementTypeLang values (2, 'es', 'Adquisición externa')
                                insert ProcurementTypeLang values (3, 'es', 'Montaje')
                                insert ProductEntryTypeLang values (1, 'es', 'Cabeza')
                                insert ProductEntryTypeLang values (2, 'es', 'Parte')
                                insert ProductEntryTypeLang values (3, 'es', 'Proceso')
                                insert ProductEntryTypeLang values (4, 'es', 'Grupo de construcción')
                                insert ProductEntryTypeLang values (5, 'es', 'Examen')
                                insert ProductEntryTypeLang values (6, 'es', 'Grupo de construcción excluido.')
                                insert ProjectPriorityLang values (1, 'es', 'alto')
                                insert ProjectPriorityLang values (2, 'es', 'medio')
                                insert ProjectPriorityLang values (3, 'es', 'bajo')
                                insert ProjectRoleLang values (1, 'es', 'Desarrollo de sistemas')
                                insert ProjectRoleLang values (10, 'es', 'Desarrollo de procesos')
                                insert ProjectRoleLang values (11, 'es', 'Desarrollo de proveedores')
                                insert ProjectRoleLang values (12, 'es', 'Otro especialista')
                                insert ProjectRoleLang values (13, 'es', 'Marketing')
                                insert ProjectRoleLang values (14, 'es', 'Experto en compras')
                                insert ProjectRoleLang values (15, 'es', 'Aseguramiento de la calidad')
                                insert ProjectRoleLang values (16, 'es', 'Especialista en fabricación')
                                insert ProjectRoleLang values (17, 'es', 'Jefe de proyecto')
                                insert ProjectRoleLang values (18, 'es', 'Moderador DFMA')
                                insert ProjectRoleLang values (2, 'es', 'Diseño')
                                insert ProjectRoleLang values (3, 'es', 'Electrónica / Hardware')
                                insert ProjectRoleLang values (4, 'es', 'Montaje')
                                insert ProjectRoleLang values (5, 'es', 'Controlando')
                                insert ProjectRoleLang values (6, 'es', 'Desarrollo previo')
                                insert ProjectRoleLang values (7, 'es', 'Software')
                                insert ProjectRoleLang values (8, 'es', 'Herramienta -/ Construcción de muestras')
                                insert ProjectRoleLang values (9, 'es', 'Construcción')
                                insert ShiftModelLang values (1, 'es', 'Einschicht - 220 - 1 - 8', '')
                                insert ShiftModelLang values (2, 'es', 'Dos capas - 250 - 2 - 7', '')
                                insert ShiftModelLang values (3, 'es', 'Dreischicht - 250 - 3 - 7', '')
                                insert TimeTypeLang values (1, 'es', 'Catálogo de tiempo personalizado')
                                insert TimeTypeLang values (2, 'es', 'Medición')
                                insert TimeTypeLang values (3, 'es', 'Estimación')
                                insert TimeTypeLang values (4, 'es', 'Valor DFA')   ", suppressTransaction: false);

            // Seeds the French rows with the same tables and ID sets as the Spanish batch: states
            // 0–4 and 9, agenda templates 1–6, project roles 1–18, and so on. Doubled apostrophes
            // are T-SQL's escape for a single apostrophe inside a literal, so 'l''analyse' is
            // stored as l'analyse. Removing one of the pair ends the literal early and makes the
            // whole batch a syntax error. Nothing from this batch is applied in that case. The
            // text values here have no N prefix.
            migrationBuilder.Sql(@"insert ProjectStateLang values ('fr', 0, 'Initialisé')
                                insert ProjectStateLang values ('fr', 1, 'Niveau de maturité 1')
                                insert ProjectStateLang values ('fr', 2, 'Niveau de maturité 2')
                                insert ProjectStateLang values ('fr', 3, 'Niveau de maturité 3')
                                insert ProjectStateLang values ('fr', 4, 'Productif - Actif')
                                insert ProjectStateLang values ('fr', 9, 'Terminé - sans produit')

                                insert AgendaTemplateLang values (1, 'fr', 'Analyse de la concurrence', '1) Ouverture et introduction, présentation mutuelle, aperçu du DFMA 2) Portée de l''analyse, présentation des produits concurrents, état de développement de nos propres produits 3) Définition des objectifs et résultats souhaités, accord sur la démarche 4) Décomposition des différents produits avec analyse DFA grossière et collecte d''idées(...) 5) Approfondissement des analyses avec des questions détaillées DFA (éventuellement) 6) Classification des résultats et brainstorming pour l''optimisation des produits 7) Développement de nouveaux concepts (éventuellement), concrétisation des idées 8) Évaluation des concepts / idées en termes de potentiel d''économies et de risques')
                                insert AgendaTemplateLang values (2, 'fr', 'Configuration/ Architecture', '1) Ouverture et introduction, présentation mutuelle, aperçu du DFMA 2) Définition des objectifs et résultats souhaités, accord sur la démarche 3) Portée de l''analyse, état de développement 4) Concept - analyse et traitement des questions détaillées concernant l''analyse du concept 5) Points critiques, brainstorming sur l''optimisation du produit 6) Précision des nouvelles idées et évaluation en termes d''avantages pour le client, coûts du produit et risques 7) Décisions de mise en œuvre, prochaines étapes')
                                insert AgendaTemplateLang values (3, 'fr', 'Ramassage / DFA (optimisation de parcours)', '1) Ouverture et introduction, présentation mutuelle, aperçu du DFMA 2) Définition des objectifs et résultats souhaités, accord sur la démarche 3) Portée de l''analyse, état de développement 4) Analyse IST DFA et traitement des questions détaillées concernant l''analyse IST DFA 5) Points critiques, brainstorming sur l''optimisation des produits 6) Précision des nouvelles idées et évaluation en termes de potentiel d''économies et de risques 7) Décisions de mise en œuvre, prochaines étapes')
                                insert AgendaTemplateLang values (4, 'fr', 'CheckUp / DFA (Optimisation fine)', '1) Ouverture et introduction 2) Nouvel état du développement 3) Mise à jour de l''état du développement dans Delta - Évaluation / Rapport / DFA 4) Brainstorming pour une optimisation supplémentaire du produit 5) Précision des nouvelles idées, évaluation en termes de potentiel d''économies et de risques 6) Décisions de mise en œuvre, prochaines étapes')
                                insert AgendaTemplateLang values (5, 'fr', 'DFM Coût Concurrent (ZSB/ Optimisation des pièces)', '1) Ouverture et introduction 2) Nouvel état du développement / exigences 3) Possibilités de fabrication des pièces 4) Brainstorming pour l''optimisation au niveau des pièces / ZSB 5) Technologie - comparaison en termes de coûts et de risques 6) Préciser et décider des prochaines étapes')
                                insert AgendaTemplateLang values (6, 'fr', 'Retour', '1) Ouverture et introduction 2) État du développement / Transfert à la série 3) Mise à jour de l''évaluation Delta / Rapport / DFA 4) Bilan, leçons apprises')

                                insert ActionPriorityLang values (1, 'fr', 'haut')
                                insert ActionPriorityLang values (2, 'fr', 'moyen')
                                insert ActionPriorityLang values (3, 'fr', 'bas')
                                insert ActionStatusLang values (1, 'fr', 'ouvert')
                                insert ActionStatusLang values (2, 'fr', 'en cours')
                                insert ActionStatusLang values (3, 'fr', 'fait')
                                insert CostPriorityLang values (1, 'fr', 'haut')
                                insert CostPriorityLang values (2, 'fr', 'moyen')
                                insert CostPriorityLang values (3, 'fr', 'bas')
                                insert FulfillmentLang values (1, 'fr', 'plein')
                                insert FulfillmentLang values (2, 'fr', 'partiellement')
                                insert FulfillmentLang values (3, 'fr', 'pas')
                                insert IdeaRelationLang values (1, 'fr', 'Chance')
                                insert IdeaRelationLang values (2, 'fr', 'Risque')
                                insert IdeaRiskLang values (1, 'fr', 'faible')
                                insert IdeaRiskLang values (2, 'fr', 'moyen')
                                insert IdeaRiskLang values (3, 'fr', 'haut')
                                insert IdeaStatusLang values (1, 'fr', 'Mettre en œuvre')
                                insert IdeaStatusLang values (2, 'fr', 'Vérifier')
                                insert IdeaStatusLang values (3, 'fr', 'Mettre en œuvre plus tard')
                                insert IdeaStatusLang values (4, 'fr', 'Mis en œuvre')
                                insert IdeaStatusLang values (5, 'fr', 'Fonction supplémentaire')
                                insert IdeaStatusLang values (6, 'fr', 'rejeté')
                                insert IdeaStatusLang values (7, 'fr', 'Variante (non mise en œuvre)')
                                insert PersonTitleLang values (1, 'fr', 'Monsieur')
                                insert PersonTitleLang values (2, 'fr', 'Femme')
                                insert PersonTitleLang values (3, 'fr', 'Plongeurs')
                                insert ProcurementTypeLang values (1, 'fr', 'Fabrication interne')
                                insert ProcurementTypeLang values (2, 'fr', 'Approvisionnement externe')
                                insert ProcurementTypeLang values (3, 'fr', 'Montage')
                                insert ProductEntryTypeLang values (1, 'fr', 'Tête')
                                insert ProductEntryTypeLang values (2, 'fr', 'Part')
                                insert ProductEntryTypeLang values (3, 'fr', 'Process')
                                insert ProductEntryTypeLang values (4, 'fr', 'Groupe de construction')
                                insert ProductEntryTypeLang values (5, 'fr', 'Examen')
                                insert ProductEntryTypeLang values (6, 'fr', 'Groupe de construction excl.')
                                insert ProjectPriorityLang values (1, 'fr', 'haut')
                                insert ProjectPriorityLang values (2, 'fr', 'moyen')
                                insert ProjectPriorityLang values (3, 'fr', 'bas')
                                insert ProjectRoleLang values (1, 'fr', 'Développement de systèmes')
                                insert ProjectRoleLang values (10, 'fr', 'Développement de processus')
                                insert ProjectRoleLang values (11, 'fr', 'Développement des fournisseurs')
                                insert ProjectRoleLang values (12, 'fr', 'Autre spécialiste')
                                insert ProjectRoleLang values (13, 'fr', 'Marketing')
                                insert ProjectRoleLang values (14, 'fr', 'Expert en achats')
                                insert ProjectRoleLang values (15, 'fr', 'Assurance qualité')
                                insert ProjectRoleLang values (16, 'fr', 'Spécialiste de la fabrication')
                                insert ProjectRoleLang values (17, 'fr', 'Chef de projet')
                                insert ProjectRoleLang values (18, 'fr', 'Modérateur DFMA')
                                insert ProjectRoleLang values (2, 'fr', 'Conception')
                                insert ProjectRoleLang values (3, 'fr', 'Électronique / Matériel')
                                insert ProjectRoleLang values (4, 'fr', 'Montage')
                                insert ProjectRoleLang values (5, 'fr', 'Contrôle')
                                insert ProjectRoleLang values (6, 'fr', 'Pré-développement')
                                insert ProjectRoleLang values (7, 'fr', 'Logiciel')
                                insert ProjectRoleLang values (8, 'fr', 'Outils -/ Construction de modèles')
                                insert ProjectRoleLang values (9, 'fr', 'Construction')
                                insert ShiftModelLang values (1, 'fr', 'Einschicht - 220 - 1 - 8', '')
                                insert ShiftModelLang values (2, 'fr', 'Deux couches - 250 - 2 - 7', '')
                                insert ShiftModelLang values (3, 'fr', 'Dreischicht - 250 - 3 - 7', '')
                                insert TimeTypeLang values (1, 'fr', 'Catalogue de temps personnalisé')
                                insert TimeTypeLang values (2, 'fr', 'Mesure')
                                insert TimeTypeLang values (3, 'fr', 'Estimation')
                                insert TimeTypeLang values (4, 'fr', 'DFA Valeur')      ", suppressTransaction: false);

            // Seeds the Hungarian rows, mixing plain and N-prefixed literals. An N'...' literal is
            // nvarchar and keeps every character as written. A plain '...' literal is varchar, so
            // it is converted through the database collation's code page before it is stored in
            // the target column. For project roles, the statements list IDs as 1, 10–18, then 2–9.
            // Each row carries its own ID, so statement order has no effect: all 18 roles are
            // stored, the same as in the other batches.
            migrationBuilder.Sql(@"insert ProjectStateLang values ('hu', 0, 'Inicializálva')
                                insert ProjectStateLang values ('hu', 1, 'Érettségi szint 1')
                                insert ProjectStateLang values ('hu', 2, 'Érettségi szint 2')
                                insert ProjectStateLang values ('hu', 3, 'Érettségi szint 3')
                                insert ProjectStateLang values ('hu', 4, 'Termékeny - Aktív')
                                insert ProjectStateLang values ('hu', 9, N'Befejeződött - termék nélkül')

                                insert AgendaTemplateLang values (1, 'hu', N'Versenytárs Elemzés', N'1) Megnyitó és bevezetés, kölcsönös bemutatkozás, DFMA áttekintés 2) Elemzési terjedelem, a versenytárs termékek bemutatása, a saját termékek fejlesztésének állapota 3) Célmeghatározás és kívánt eredmények, a megközelítés összehangolása 4) A különböző termékek szétszedése DFA durva elemzéssel és ötletgyűjtéssel (...) 5) Az elemzések elmélyítése DFA részletes kérdésekkel (esetleg) 6) Az eredmények osztályozása és ötletbörze a termékoptimalizálás érdekében 7) Új tervek kidolgozása (esetleg), az ötletek konkretizálása 8) A tervek / ötletek értékelése a megtakarítási lehetőségek és kockázatok szempontjából')
                                insert AgendaTemplateLang values (2, 'hu', 'Beállítás/ Architektúra', '1) Megnyitó és bevezetés, kölcsönös bemutatkozás, DFMA áttekintés 2) Célmeghatározás és kívánt eredmények, eljárás egyeztetése 3) Elemzési terjedelem, fejlesztési állapot 4) Koncepció - a koncepcióelemzés részletes kérdéseinek elemzése és feldolgozása 5) Kulcspontok, ötletbörze a termékoptimalizálásról 6) Új ötletek konkretizálása és értékelés a vásárlói haszon, termék költségek és kockázatok szempontjából 7) Megvalósítási döntések, további lépések')
                                insert AgendaTemplateLang values (3, 'hu', 'Felszedés / DFA (Groboptimierung)', '1) Megnyitó és bevezetés, kölcsönös bemutatkozás, DFMA áttekintés 2) Célmeghatározás és kívánt eredmények, eljárás egyeztetése 3) Elemzési terjedelem, fejlesztési állapot 4) DFA JELEN állapot elemzés és a DFA JELEN állapot elemzés részletes kérdéseinek feldolgozása 5) Kulcspontok, ötletbörze a termékoptimalizálásról 6) Új ötletek konkretizálása és értékelés a megtakarítási potenciálok és kockázatok szempontjából 7) Megvalósítási döntések, további lépések')
                                insert AgendaTemplateLang values (4, 'hu', 'CheckUp / DFA (Finomítás)', '1) Megnyitó és bevezetés 2) A fejlesztés új állapota 3) A Delta fejlesztés állapotának frissítése - értékelés / jelentés / DFA 4) Ötletbörze a további termékoptimalizálásról 5) Új ötletek konkretizálása, értékelés a megtakarítási potenciálok és kockázatok szempontjából 6) Megvalósítási döntések, további lépések')
                                insert AgendaTemplateLang values (5, 'hu', N'DFM párhuzamos költségszámítás (ZSB/ Alkatrészoptimalizálás)', N'1) Megnyitó és bevezetés 2) Új fejlesztési állapot / követelmények 3) A részek gyártási lehetőségei 4) Ötletelés a részek / ZSB szintű optimalizálásra 5) Technológia - költségek és kockázatok összehasonlítása 6) Konkrétizálás és döntés a további lépésekről')
                                insert AgendaTemplateLang values (6, 'hu', 'Visszajelzés', '1) Megnyitó és bevezetés 2) Fejlesztési állapot / Átadás a sorozatnak 3) Delta - értékelés frissítése / Jelentés / DFA 4) Mérleg, tanulságok')

                                insert ActionPriorityLang values (1, 'hu', 'magas')
                                insert ActionPriorityLang values (2, 'hu', N'középső')
                                insert ActionPriorityLang values (3, 'hu', 'alacsony')
                                insert ActionStatusLang values (1, 'hu', 'nyitott')
                                insert ActionStatusLang values (2, 'hu', 'munkában')
                                insert ActionStatusLang values (3, 'hu', 'elvégezve')
                                insert CostPriorityLang values (1, 'hu', 'magas')
                                insert CostPriorityLang values (2, 'hu', N'középső')
                                insert CostPriorityLang values (3, 'hu', 'alacsony')
                                insert FulfillmentLang values (1, 'hu', 'teljes')
                                insert FulfillmentLang values (2, 'hu', 'részben')
                                insert FulfillmentLang values (3, 'hu', 'nem')
                                insert IdeaRelationLang values (1, 'hu', 'Esély')
                                insert IdeaRelationLang values (2, 'hu', 'Kockázat')
                                insert IdeaRiskLang values (1, 'hu', 'kicsi')
                                insert IdeaRiskLang values (2, 'hu', N'középső')
                                insert IdeaRiskLang values (3, 'hu', 'magas')
                                insert IdeaStatusLang values (1, 'hu', 'Megvalósítani')
                                insert IdeaStatusLang values (2, 'hu', N'Ellenőriz')
                                insert IdeaStatusLang values (3, 'hu', N'Később megvalósítani')
                                insert IdeaStatusLang values (4, 'hu', 'Megvalósítva')
                                insert IdeaStatusLang values (5, 'hu', N'Kiegészítő funkció')
                                insert IdeaStatusLang values (6, 'hu', 'visszautasítva')
                                insert IdeaStatusLang values (7, 'hu', 'Változat (nem megvalósítva)')
                                insert PersonTitleLang values (1, 'hu', 'Uram')
                                insert PersonTitleLang values (2, 'hu', 'Asszony')
                                insert PersonTitleLang values (3, 'hu', 'Diver')
                                insert ProcurementTypeLang values (1, 'hu', 'Saját gyártás')
                                insert ProcurementTypeLang values (2, 'hu', N'Külső beszerzés')
                                insert ProcurementTypeLang values (3, 'hu', 'Montázs')
                                insert ProductEntryTypeLang values (1, 'hu', 'Fej')
                                insert ProductEntryTypeLang values (2, 'hu', 'Rész')
                                insert ProductEntryTypeLang values (3, 'hu', 'Folyamat')
                                insert ProductEntryTypeLang values (4, 'hu', 'Baugruppe')
                                insert ProductEntryTypeLang values (5, 'hu', 'Vizsga')
                                insert ProductEntryTypeLang values (6, 'hu', 'Baugruppe kiemelt.')
                                insert ProjectPriorityLang values (1, 'hu', 'magas')
                                insert ProjectPriorityLang values (2, 'hu', N'középső')
                                insert ProjectPriorityLang values (3, 'hu', 'alacsony')
                                insert ProjectRoleLang values (1, 'hu', 'Rendszerfejlesztés')
                                insert ProjectRoleLang values (10, 'hu', 'Folyamatfejlesztés')
                                insert ProjectRoleLang values (11, 'hu', 'Beszállítói fejlesztés')
                                insert ProjectRoleLang values (12, 'hu', N'Másik szakértő')
                                insert ProjectRoleLang values (13, 'hu', 'Marketing')
                                insert ProjectRoleLang values (14, 'hu', N'Beszerzési szakértő')
                                insert ProjectRoleLang values (15, 'hu', N'Minőségbiztosítás')
                                insert ProjectRoleLang values (16, 'hu', N'Gyártási szakértő')
                                insert ProjectRoleLang values (17, 'hu', N'Projektvezető')
                                insert ProjectRoleLang values (18, 'hu', 'DFMA Moderátor')
                                insert ProjectRoleLang values (2, 'hu', 'Tervezés')
                                insert ProjectRoleLang values (3, 'hu', 'Elektronika / Hardver')
                                insert ProjectRoleLang values (4, 'hu', 'Montázs')
                                insert ProjectRoleLang values (5, 'hu', 'Irányítás')
                                insert ProjectRoleLang values (6, 'hu', N'Előfejlesztés')
                                insert ProjectRoleLang values (7, 'hu', 'Szoftver')
                                insert ProjectRoleLang values (8, 'hu', 'Eszköz -/ Mintagyártás')
                                insert ProjectRoleLang values (9, 'hu', 'Konstrukció')
                                insert ShiftModelLang values (1, 'hu', 'Einschicht - 220 - 1 - 8', '')
                                insert ShiftModelLang values (2, 'hu', 'Két réteg - 250 - 2 - 7', '')
                                insert ShiftModelLang values (3, 'hu', 'Háromréteg - 250 - 3 - 7', '')
                                insert TimeTypeLang values (1, 'hu', N'Felhasználó által definiált idő katalógus')
                                insert TimeTypeLang values (2, 'hu', 'Mérés')
                                insert TimeTypeLang values (3, 'hu', 'Becslés')
                                insert TimeTypeLang values (4, 'hu', 'DFA érték')       ", suppressTransaction: false);

            // Seeds the Italian rows using the same ID sets as every other language batch. As a
            // result, each lookup ID ends up with one text per language code, and a read keyed on
            // ID plus code finds exactly one row, provided the batch ran once. The apostrophe in
            // 'l''ottimizzazione' and similar phrases is escaped by doubling, as in the French
            // batch. ShiftModelLang again receives a fourth positional value after the name.
            migrationBuilder.Sql(@"insert ProjectStateLang values ('it', 0, 'Inizializzato')
                                insert ProjectStateLang values ('it', 1, 'Reifegrad 1')
                                insert ProjectStateLang values ('it', 2, 'Reifegrad 2')
                                insert ProjectStateLang values ('it', 3, 'Livello di maturità 3')
                                insert ProjectStateLang values ('it', 4, 'Produttivo - Attivo')
                                insert ProjectStateLang values ('it', 9, 'Terminato - senza prodotto')

                                insert AgendaTemplateLang values (1, 'it', 'Analisi della concorrenza', '1) Apertura e introduzione, presentazione reciproca, panoramica DFMA 2) Ambito di analisi, presentazione dei prodotti concorrenti, stato dello sviluppo dei propri prodotti 3) Definizione degli obiettivi e risultati desiderati, coordinamento delle modalità 4) Smontaggio dei vari prodotti con analisi DFA grossolana e raccolta di idee(...) 5) Approfondimento delle analisi con domande dettagliate DFA (eventualmente) 6) Classificazione dei risultati e brainstorming per l''ottimizzazione del prodotto 7) Sviluppo di nuovi progetti (eventualmente), concretizzazione delle idee 8) Valutazione dei progetti / idee in termini di potenziali risparmi e rischi')
                                insert AgendaTemplateLang values (2, 'it', 'Setup/ Architettura', '1) Apertura e introduzione, presentazione reciproca, panoramica DFMA 2) Definizione degli obiettivi e risultati desiderati, coordinamento del procedimento 3) Ambito di analisi, stato dello sviluppo 4) Concetto - analisi e trattamento delle questioni dettagliate relative all''analisi del concetto 5) Punti critici, brainstorming per l''ottimizzazione del prodotto 6) Concretizzazione di nuove idee e valutazione in termini di utilità per il cliente, costi del prodotto e rischi 7) Decisioni di attuazione, ulteriori procedure')
                                insert AgendaTemplateLang values (3, 'it', 'PickUp / DFA (Ottimizzazione Grob)', '1) Apertura e introduzione, presentazione reciproca, panoramica DFMA 2) Definizione degli obiettivi e risultati desiderati, coordinamento del procedimento 3) Ambito di analisi, stato dello sviluppo 4) Analisi DFA IST e trattamento delle domande dettagliate relative all''analisi DFA IST 5) Punti critici, brainstorming per l''ottimizzazione del prodotto 6) Concretizzazione di nuove idee e valutazione in termini di potenziali risparmi e rischi 7) Decisioni di attuazione, ulteriori passi da seguire')
                                insert AgendaTemplateLang values (4, 'it', 'CheckUp / DFA (Feinoptimierung)', '1) Apertura e introduzione 2) Nuovo stato dello sviluppo 3) Aggiornamento sullo stato dello sviluppo in Delta - valutazione / rapporto / DFA 4) Brainstorming per ulteriori ottimizzazioni del prodotto 5) Concretizzazione di nuove idee, valutazione in termini di potenziali risparmi e rischi 6) Decisioni di attuazione, prossimi passi')
                                insert AgendaTemplateLang values (5, 'it', 'DFM Concurrent Costing (ZSB/ Teileoptimierung)', '1) Apertura e introduzione 2) Nuovo stato dello sviluppo / requisiti 3) Possibilità di produzione dei pezzi 4) Brainstorming per ottimizzazione a livello di pezzi / ZSB 5) Tecnologia - confronto riguardo a costi e rischi 6) Concretizzare e decidere il prossimo passo')
                                insert AgendaTemplateLang values (6, 'it', 'Feedback', '1) Apertura e introduzione 2) Stato dello sviluppo / Consegna alla serie 3) Aggiornamento della valutazione Delta / Rapporto / DFA 4) Bilancio, lezioni apprese')

                                insert ActionPriorityLang values (1, 'it', 'alto')
                                insert ActionPriorityLang values (2, 'it', 'medio')
                                insert ActionPriorityLang values (3, 'it', 'basso')
                                insert ActionStatusLang values (1, 'it', 'offen')
                                insert ActionStatusLang values (2, 'it', 'in lavoro')
                                insert ActionStatusLang values (3, 'it', 'fatto')
                                insert CostPriorityLang values (1, 'it', 'alto')
                                insert CostPriorityLang values (2, 'it', 'medio')
                                insert CostPriorityLang values (3, 'it', 'basso')
                                insert FulfillmentLang values (1, 'it', 'pieno')
                                insert FulfillmentLang values (2, 'it', 'parziale')
                                insert FulfillmentLang values (3, 'it', 'non')
                                insert IdeaRelationLang values (1, 'it', 'Occasione')
                                insert IdeaRelationLang values (2, 'it', 'Rischio')
                                insert IdeaRiskLang values (1, 'it', 'poco')
                                insert IdeaRiskLang values (2, 'it', 'medio')
                                insert IdeaRiskLang values (3, 'it', 'alto')
                                insert IdeaStatusLang values (1, 'it', 'Realizzare')
                                insert IdeaStatusLang values (2, 'it', 'Controllare')
                                insert IdeaStatusLang values (3, 'it', 'Successivamente implementare')
                                insert IdeaStatusLang values (4, 'it', 'Umgesetzt')
                                insert IdeaStatusLang values (5, 'it', 'Funzione aggiuntiva')
                                insert IdeaStatusLang values (6, 'it', 'respinto')
                                insert IdeaStatusLang values (7, 'it', 'Variante (non implementata)')
                                insert PersonTitleLang values (1, 'it', 'Signore')
                                insert PersonTitleLang values (2, 'it', 'Donna')
                                insert PersonTitleLang values (3, 'it', 'Subacquei')
                                insert ProcurementTypeLang values (1, 'it', 'Produzione interna')
                                insert ProcurementTypeLang values (2, 'it', 'Acquisto esterno')
                                insert ProcurementTypeLang values (3, 'it', 'Montaggio')
                                insert ProductEntryTypeLang values (1, 'it', 'Testa')
                                insert ProductEntryTypeLang values (2, 'it', 'Parte')
                                insert ProductEntryTypeLang values (3, 'it', 'Processo')
                                insert ProductEntryTypeLang values (4, 'it', 'Gruppo di costruzione')
                                insert ProductEntryTypeLang values (5, 'it', 'Esame')
                                insert ProductEntryTypeLang values (6, 'it', 'Gruppo di costruzione escluso.')
                                insert ProjectPriorityLang values (1, 'it', 'alto')
                                insert ProjectPriorityLang values (2, 'it', 'medio')
                                insert ProjectPriorityLang values (3, 'it', 'basso')
                                insert ProjectRoleLang values (1, 'it', 'Systementwicklung')
                                insert ProjectRoleLang values (10, 'it', 'Sviluppo del processo')
                                insert ProjectRoleLang values (11, 'it', 'Sviluppo fornitori')
                                insert ProjectRoleLang values (12, 'it', 'Altro specialista')
                                insert ProjectRoleLang values (13, 'it', 'Marketing')
                                insert ProjectRoleLang values (14, 'it', 'Esperto di acquisti')
                                insert ProjectRoleLang values (15, 'it', 'Controllo qualità')
                                insert ProjectRoleLang values (16, 'it', 'Specialista della produzione')
                                insert ProjectRoleLang values (17, 'it', 'Projektleiter')
                                insert ProjectRoleLang values (18, 'it', 'Moderatore DFMA')
                                insert ProjectRoleLang values (2, 'it', 'Design')
                                insert ProjectRoleLang values (3, 'it', 'Elettronica / Hardware')
                                insert ProjectRoleLang values (4, 'it', 'Montaggio')
                                insert ProjectRoleLang values (5, 'it', 'Controllo')
                                insert ProjectRoleLang values (6, 'it', 'Sviluppo preliminare')
                                insert ProjectRoleLang values (7, 'it', 'Software')
                                insert ProjectRoleLang values (8, 'it', 'Strumenti -/ Costruzione di modelli')
                                insert ProjectRoleLang values (9, 'it', 'Costruzione')
                                insert ShiftModelLang values (1, 'it', 'Einschicht - 220 - 1 - 8', '')
                                insert ShiftModelLang values (2, 'it', 'Due strati - 250 - 2 - 7', '')
                                insert ShiftModelLang values (3, 'it', 'Dreischicht - 250 - 3 - 7', '')
                                insert TimeTypeLang values (1, 'it', 'Catalogo orario personalizzato')
                                insert TimeTypeLang values (2, 'it', 'Misura')
                                insert TimeTypeLang values (3, 'it', 'Stima')
                                insert TimeTypeLang values (4, 'it', 'DFA Valore')      ", suppressTransaction: false);

            // Seeds the Portuguese rows. The longest ProductEntryTypeLang name here is 'Grupo de
            // construção excluído.', at 29 characters (5 + 1 + 2 + 1 + 10 + 1 + 9). It depends on
            // that column having been widened to 50 earlier in Up. The AgendaTemplateLang rows
            // carry long numbered agenda texts in their fourth value, which must fit whatever
            // width that column has. If one insert in the batch fails, the whole migration rolls
            // back rather than leaving Portuguese half-seeded.
            migrationBuilder.Sql(@"insert ProjectStateLang values ('pt', 0, 'Inicializado')
                                insert ProjectStateLang values ('pt', 1, 'Nível de maturidade 1')
                                insert ProjectStateLang values ('pt', 2, 'Reifegrad 2')
                                insert ProjectStateLang values ('pt', 3, 'Nível de maturidade 3')
                                insert ProjectStateLang values ('pt', 4, 'Produtivo - Ativo')
                                insert ProjectStateLang values ('pt', 9, 'Finalizado - sem produto')

                                insert AgendaTemplateLang values (1, 'pt', 'Análise de Concorrência', '1) Abertura e introdução, apresentação mútua, visão geral do DFMA 2) Escopo da análise, apresentação dos produtos concorrentes, estado de desenvolvimento dos próprios produtos 3) Definição de objetivos e resultados desejados, alinhamento sobre o procedimento 4) Decomposição dos diferentes produtos com análise DFA-grossa e coleta de ideias(...) 5) Aprofundamento das análises com perguntas detalhadas de DFA (se necessário) 6) Classificação dos achados e brainstorming para otimização de produtos 7) Desenvolvimento de novos projetos (se necessário), concretização das ideias 8) Avaliação dos projetos / ideias em relação ao potencial de economia e riscos')
                                insert AgendaTemplateLang values (2, 'pt', 'Configuração/ Arquitetura', '1) Abertura e introdução, apresentação mútua, visão geral do DFMA 2) Definição de objetivos e resultados desejados, alinhamento sobre o procedimento 3) Escopo da análise, estado do desenvolvimento 4) Conceito - análise e tratamento das questões detalhadas para a análise do conceito 5) Pontos críticos, brainstorming para otimização do produto 6) Concretização de novas ideias e avaliação em relação ao benefício para o cliente, custos do produto e riscos 7) Decisões de implementação, próximos passos')
                                insert AgendaTemplateLang values (3, 'pt', 'Coleta / DFA (Otimização de Grob)', '1) Abertura e introdução, apresentação mútua, visão geral do DFMA 2) Definição de objetivos e resultados desejados, alinhamento sobre o procedimento 3) Escopo da análise, estado do desenvolvimento 4) Análise IST do DFA e tratamento das questões detalhadas sobre a análise IST do DFA 5) Pontos críticos, brainstorming para otimização de produtos 6) Concretização de novas ideias e avaliação em relação ao potencial de economia e riscos 7) Decisões de implementação, próximos passos')
                                insert AgendaTemplateLang values (4, 'pt', 'CheckUp / DFA (Feinoptimização)', '1) Abertura e Introdução 2) Novo Estado do Desenvolvimento 3) Atualização do Estado do Desenvolvimento em Delta - Avaliação / Relatório / DFA 4) Brainstorming para otimização adicional do produto 5) Concretização de novas ideias, avaliação em relação ao potencial de economia e riscos 6) Decisões de implementação, próximos passos')
                                insert AgendaTemplateLang values (5, 'pt', 'Custeio Concomitante DFM (ZSB/ Otimização de Peças)', '1) Abertura e Introdução 2) Novo estado do desenvolvimento / requisitos 3) Possibilidades de fabricação das peças 4) Brainstorming para otimização em nível de peças / ZSB 5) Tecnologia - comparação em relação a custos e riscos 6) Concretizar e decidir os próximos passos')
                                insert AgendaTemplateLang values (6, 'pt', 'Feedback', '1) Abertura e Introdução 2) Estado do Desenvolvimento / Transferência para a Série 3) Atualização da Avaliação Delta / Relatório / DFA 4) Balanço, lições aprendidas')

                                insert ActionPriorityLang values (1, 'pt', 'alto')
                                insert ActionPriorityLang values (2, 'pt', 'médio')
                                insert ActionPriorityLang values (3, 'pt', 'baixo')
                                insert ActionStatusLang values (1, 'pt', 'aberto')
                                insert ActionStatusLang values (2, 'pt', 'em trabalho')
                                insert ActionStatusLang values (3, 'pt', 'feito')
                                insert CostPriorityLang values (1, 'pt', 'alto')
                                insert CostPriorityLang values (2, 'pt', 'médio')
                                insert CostPriorityLang values (3, 'pt', 'baixo')
                                insert FulfillmentLang values (1, 'pt', 'cheio')
                                insert FulfillmentLang values (2, 'pt', 'parcialmente')
                                insert FulfillmentLang values (3, 'pt', 'não')
                                insert IdeaRelationLang values (1, 'pt', 'Chance')
                                insert IdeaRelationLang values (2, 'pt', 'Risco')
                                insert IdeaRiskLang values (1, 'pt', 'pouco')
                                insert IdeaRiskLang values (2, 'pt', 'médio')
                                insert IdeaRiskLang values (3, 'pt', 'alto')
                                insert IdeaStatusLang values (1, 'pt', 'Implementar')
                                insert IdeaStatusLang values (2, 'pt', 'Verificar')
                                insert IdeaStatusLang values (3, 'pt', 'Implementar mais tarde')
                                insert IdeaStatusLang values (4, 'pt', 'Implementado')
                                insert IdeaStatusLang values (5, 'pt', 'Função adicional')
                                insert IdeaStatusLang values (6, 'pt', 'rejeitado')
                                insert IdeaStatusLang values (7, 'pt', 'Variante (não implementada)')
                                insert PersonTitleLang values (1, 'pt', 'Senhor')
                                insert PersonTitleLang values (2, 'pt', 'Mulher')
                                insert PersonTitleLang values (3, 'pt', 'Mergulhadores')
                                insert ProcurementTypeLang values (1, 'pt', 'Fabricação própria')
                                insert ProcurementTypeLang values (2, 'pt', 'Aquisição externa')
                                insert ProcurementTypeLang values (3, 'pt', 'Montagem')
                                insert ProductEntryTypeLang values (1, 'pt', 'Cabeça')
                                insert ProductEntryTypeLang values (2, 'pt', 'Parte')
                                insert ProductEntryTypeLang values (3, 'pt', 'Processo')
                                insert ProductEntryTypeLang values (4, 'pt', 'Grupo de construção')
                                insert ProductEntryTypeLang values (5, 'pt', 'Exame')
                                insert ProductEntryTypeLang values (6, 'pt', 'Grupo de construção excluído.')
                                insert ProjectPriorityLang values (1, 'pt', 'alto')
                                insert ProjectPriorityLang values (2, 'pt', 'médio')
                                insert ProjectPriorityLang values (3, 'pt', 'baixo')
                                insert ProjectRoleLang values (1, 'pt', 'Desenvolvimento de Sistemas')
                                insert ProjectRoleLang values (10, 'pt', 'Desenvolvimento de processos')
                                insert ProjectRoleLang values (11, 'pt', 'Desenvolvimento de Fornecedores')
                                insert ProjectRoleLang values (12, 'pt', 'Outro especialista')
                                insert ProjectRoleLang values (13, 'pt', 'Marketing')
                                insert ProjectRoleLang values (14, 'pt', 'Especialista em compras')
                                insert ProjectRoleLang values (15, 'pt', 'Garantia de qualidade')
                                insert ProjectRoleLang values (16, 'pt', 'Especialista em fabricação')
                                insert ProjectRoleLang values (17, 'pt', 'Gerente de projeto')
                                insert ProjectRoleLang values (18, 'pt', 'Moderador DFMA')
                                insert ProjectRoleLang values (2, 'pt', 'Design')
                                insert ProjectRoleLang values (3, 'pt', 'Eletrônica / Hardware')
                                insert ProjectRoleLang values (4, 'pt', 'Montagem')
                                insert ProjectRoleLang values (5, 'pt', 'Controlando')
                                insert ProjectRoleLang values (6, 'pt', 'Pré-desenvolvimento')
                                insert ProjectRoleLang values (7, 'pt', 'Software')
                                insert ProjectRoleLang values (8, 'pt', 'Ferramenta -/ Construção de Modelos')
                                insert ProjectRoleLang values (9, 'pt', 'Construção')
                                insert ShiftModelLang values (1, 'pt', 'Einschicht - 220 - 1 - 8', '')
                                insert ShiftModelLang values (2, 'pt', 'Duas camadas - 250 - 2 - 7', '')
                                insert ShiftModelLang values (3, 'pt', 'Dreischicht - 250 - 3 - 7', '')
                                insert TimeTypeLang values (1, 'pt', 'Catálogo de Tempo Personalizado')
                                insert TimeTypeLang values (2, 'pt', 'Medida')
                                insert TimeTypeLang values (3, 'pt', 'Estimativa')
                                insert TimeTypeLang values (4, 'pt', 'DFA Valor')       ", suppressTransaction: false);

            // Seeds the Romanian rows. Values containing ș, ț or ă, such as N'Inițializat' and
            // N'Doamnă', are written as N literals so that they reach the server as Unicode
            // instead of passing through a single-byte code page. The language code 'ro' is
            // inserted into Language by the earlier guarded batch. This batch also relies on the
            // ProductEntryTypeLang widening: N'Grupă de construcție exclusă.' is 29 characters
            // long.
            migrationBuilder.Sql(@"insert ProjectStateLang values ('ro', 0, N'Inițializat')
                                insert ProjectStateLang values ('ro', 1, 'Reifegrad 1')
                                insert ProjectStateLang values ('ro', 2, 'Reifegrad 2')
                                insert ProjectStateLang values ('ro', 3, 'Reifegrad 3')
                                insert ProjectStateLang values ('ro', 4, 'Productiv - Activ')
                                insert ProjectStateLang values ('ro', 9, N'Finalizat - fără produs')

                                insert AgendaTemplateLang values (1, 'ro', N'Analiza concurenței', N'1) Deschiderea și introducerea, prezentarea reciprocă, prezentarea generală DFMA 2) Domeniul analizei, prezentarea produselor concurente, stadiul dezvoltării propriilor produse 3) Definirea obiectivelor și rezultatelor dorite, coordonarea abordării 4) Descompunerea diferitelor produse cu analiza DFA-Grob și colectarea ideilor(...) 5) Aprofundarea analizelor cu întrebări detaliate DFA (eventual) 6) Clasificarea constatărilor și brainstorming pentru optimizarea produsului 7) Dezvoltarea de noi concepte (eventual), concretizarea ideilor 8) Evaluarea conceptelor / ideilor în ceea ce privește potențialele economii și riscurile')
                                insert AgendaTemplateLang values (2, 'ro', N'Setup/ Arhitectură', N'1) Deschidere și introducere, prezentare reciprocă, prezentare generală DFMA 2) Definirea obiectivelor și rezultatelor dorite, coordonarea abordării 3) Domeniul de analiză, stadiul dezvoltării 4) Concept - analiză și abordare a întrebărilor detaliate pentru analiza conceptului 5) Puncte critice, brainstorming pentru optimizarea produsului 6) Concretizarea noilor idei și evaluarea în ceea ce privește beneficiul pentru client, costurile produsului și riscurile 7) Decizii de implementare, pașii următori')
                                insert AgendaTemplateLang values (3, 'ro', N'PickUp / DFA (Groboptimierung)', N'1) Deschidere și introducere, prezentare reciprocă, prezentare generală DFMA 2) Definirea obiectivelor și rezultatelor dorite, coordonarea abordării 3) Domeniul de analiză, stadiul dezvoltării 4) Analiza DFA IST și abordarea întrebărilor detaliate referitoare la analiza DFA IST 5) Puncte critice, brainstorming pentru optimizarea produsului 6) Concretizarea noilor idei și evaluarea în ceea ce privește potențialul de economisire și riscurile 7) Decizii de implementare, pașii următori')
                                insert AgendaTemplateLang values (4, 'ro', N'CheckUp / DFA (Feinoptimierung)', N'1) Deschidere și introducere 2) Noua stare a dezvoltării 3) Actualizarea stării dezvoltării în Delta - evaluare / raport / DFA 4) Brainstorming pentru optimizarea suplimentară a produsului 5) Concretizarea noilor idei, evaluarea în ceea ce privește potențialele economii și riscurile 6) Decizii de implementare, pașii următori')
                                insert AgendaTemplateLang values (5, 'ro', N'DFM Costuri Concurente (ZSB/ Optimizarea pieselor)', N'1) Deschidere și introducere 2) Stadiul actual al dezvoltării / cerințelor 3) Posibilități de fabricație a pieselor 4) Brainstorming pentru optimizarea la nivel de piese / ZSB 5) Tehnologie - comparare în ceea ce privește costurile și riscurile 6) Concretizarea și decizia privind pașii următori')
                                insert AgendaTemplateLang values (6, 'ro', N'Feedback', N'1) Deschidere și introducere 2) Stadiul dezvoltării / Predare către serie 3) Actualizare a evaluării Delta / Raport / DFA 4) Bilanț, lecții învățate')

                                insert ActionPriorityLang values (1, 'ro', 'înalt')
                                insert ActionPriorityLang values (2, 'ro', 'mediu')
                                insert ActionPriorityLang values (3, 'ro', N'scăzut')
                                insert ActionStatusLang values (1, 'ro', 'offen')
                                insert ActionStatusLang values (2, 'ro', 'în lucru')
                                insert ActionStatusLang values (3, 'ro', 'finalizat')
                                insert CostPriorityLang values (1, 'ro', 'înalt')
                                insert CostPriorityLang values (2, 'ro', 'mediu')
                                insert CostPriorityLang values (3, 'ro', N'scăzut')
                                insert FulfillmentLang values (1, 'ro', 'plin')
                                insert FulfillmentLang values (2, 'ro', N'parțial')
                                insert FulfillmentLang values (3, 'ro', 'nu')
                                insert IdeaRelationLang values (1, 'ro', N'Șansă')
                                insert IdeaRelationLang values (2, 'ro', 'Riscul')
                                insert IdeaRiskLang values (1, 'ro', 'mic')
                                insert IdeaRiskLang values (2, 'ro', 'mediu')
                                insert IdeaRiskLang values (3, 'ro', 'înalt')
                                insert IdeaStatusLang values (1, 'ro', 'Implementare')
                                insert IdeaStatusLang values (2, 'ro', 'Verifica')
                                insert IdeaStatusLang values (3, 'ro', 'Implementa mai târziu')
                                insert IdeaStatusLang values (4, 'ro', 'Implementat')
                                insert IdeaStatusLang values (5, 'ro', N'Funcție suplimentară')
                                insert IdeaStatusLang values (6, 'ro', 'respins')
                                insert IdeaStatusLang values (7, 'ro', N'Variantă (neimplementată)')
                                insert PersonTitleLang values (1, 'ro', 'Domn')
                                insert PersonTitleLang values (2, 'ro', N'Doamnă')
                                insert PersonTitleLang values (3, 'ro', 'Diveri')
                                insert ProcurementTypeLang values (1, 'ro', N'Producție internă')
                                insert ProcurementTypeLang values (2, 'ro', N'Achiziție externă')
                                insert ProcurementTypeLang values (3, 'ro', 'Montaj')
                                insert ProductEntryTypeLang values (1, 'ro', 'Cap')
                                insert ProductEntryTypeLang values (2, 'ro', 'Parte')
                                insert ProductEntryTypeLang values (3, 'ro', 'Proces')
                                insert ProductEntryTypeLang values (4, 'ro', N'Grup de construcție')
                                insert ProductEntryTypeLang values (5, 'ro', 'Examinare')
                                insert ProductEntryTypeLang values (6, 'ro', N'Grupă de construcție exclusă.')
                                insert ProjectPriorityLang values (1, 'ro', 'înalt')
                                insert ProjectPriorityLang values (2, 'ro', 'mediu')
                                insert ProjectPriorityLang values (3, 'ro', N'scăzut')
                                insert ProjectRoleLang values (1, 'ro', 'Dezvoltarea sistemului')
                                insert ProjectRoleLang values (10, 'ro', 'Dezvoltarea procesului')
                                insert ProjectRoleLang values (11, 'ro', 'Dezvoltarea furnizorilor')
                                insert ProjectRoleLang values (12, 'ro', 'Alt specialist')
                                insert ProjectRoleLang values (13, 'ro', 'Marketing')
                                insert ProjectRoleLang values (14, 'ro', N'Expert de achiziții')
                                insert ProjectRoleLang values (15, 'ro', N'Asigurarea calității')
                                insert ProjectRoleLang values (16, 'ro', N'Specialist în producție')
                                insert ProjectRoleLang values (17, 'ro', 'Manager de proiect')
                                insert ProjectRoleLang values (18, 'ro', 'Moderator DFMA')
                                insert ProjectRoleLang values (2, 'ro', 'Design')
                                insert ProjectRoleLang values (3, 'ro', 'Electronice / Hardware')
                                insert ProjectRoleLang values (4, 'ro', 'Montaj')
                                insert ProjectRoleLang values (5, 'ro', 'Control')
                                insert ProjectRoleLang values (6, 'ro', N'Dezvoltare preliminară')
                                insert ProjectRoleLang values (7, 'ro', 'Software')
                                insert ProjectRoleLang values (8, 'ro', N'Unelte -/ Construcție de modele')
                                insert ProjectRoleLang values (9, 'ro', 'Konstruktion')
                                insert ShiftModelLang values (1, 'ro', 'Einschicht - 220 - 1 - 8', '')
                                insert ShiftModelLang values (2, 'ro', N'Două straturi - 250 - 2 - 7', '')
                                insert ShiftModelLang values (3, 'ro', 'Dreischicht - 250 - 3 - 7', '')
                                insert TimeTypeLang values (1, 'ro', 'Catalog de timp personalizat')
                                insert TimeTypeLang values (2, 'ro', N'Măsurare')
                                insert TimeTypeLang values (3, 'ro', 'Estimare')
                                insert TimeTypeLang values (4, 'ro', 'DFA Valoare')     ", suppressTransaction: false);

            // Seeds the Chinese rows, the last batch in Up. Every translated text is an N literal,
            // because Chinese characters exist only in Unicode. Without the prefix they would pass
            // through a single-byte code page before storage. The language code 'zh' and
            // ShiftModelLang's trailing fourth value stay plain literals, since they hold no such
            // characters. As in the other batches, each table receives the same ID set, and the
            // rows commit together with the rest of the migration's transaction.
            migrationBuilder.Sql(@"insert ProjectStateLang values ('zh', 0, N'初始化')
                                insert ProjectStateLang values ('zh', 1, N'成熟度 1')
                                insert ProjectStateLang values ('zh', 2, N'成熟度 2')
                                insert ProjectStateLang values ('zh', 3, N'成熟度 3')
                                insert ProjectStateLang values ('zh', 4, N'高效 - 活跃')
                                insert ProjectStateLang values ('zh', 9, N'结束 - 没有产品')

                                insert AgendaTemplateLang values (1, 'zh', N'竞争分析', N'1) 开幕和介绍，互相介绍，DFMA概述 2) 分析范围，竞争产品介绍，自有产品的开发现状 3) 目标定义和期望结果，协调行动方案 4) 对不同产品进行DFA粗略分析和创意收集(...) 5) 通过DFA详细问题深化分析（如有必要） 6) 结果分类和产品优化头脑风暴 7) 开发新设计（如有必要），具体化创意 8) 从节省潜力和风险的角度评估设计/创意')
                                insert AgendaTemplateLang values (2, 'zh', N'设置/架构', N'1) 开幕和介绍，互相介绍，DFMA概述 2) 目标定义和期望结果，关于方法的协调 3) 分析范围，开发现状 4) 概念 - 概念分析的详细问题的分析和处理 5) 关键点，产品优化的头脑风暴 6) 新想法的具体化及其对客户利益、产品成本和风险的评估 7) 实施决策，后续步骤')
                                insert AgendaTemplateLang values (3, 'zh', N'取件 / DFA (优化)', N'1) 开场和介绍，互相介绍，DFMA概述 2) 目标定义和期望结果，关于方法的协调 3) 分析范围，开发现状 4) DFA现状分析及DFA现状分析的详细问题处理 5) 关键点，产品优化的头脑风暴 6) 新想法的具体化及其在节省潜力和风险方面的评估 7) 实施决策，后续步骤')
                                insert AgendaTemplateLang values (4, 'zh', N'检查 / DFA (精细优化)', N'1) 开幕和引言 2) 发展新进展 3) Delta中发展现状的更新 - 评估/报告/DFA 4) 关于进一步产品优化的头脑风暴 5) 新想法的具体化，评估节省潜力和风险 6) 实施决策，后续步骤')
                                insert AgendaTemplateLang values (5, 'zh', N'DFM并行成本核算（ZSB/零件优化）', N'1) 开幕和引言 2) 新的开发/需求状态 3) 部件的制造可能性 4) 针对部件/ZSB层面的优化头脑风暴 5) 技术 - 成本和风险的比较 6) 明确和决定进一步的步骤')
                                insert AgendaTemplateLang values (6, 'zh', N'反馈', N'1) 开幕和介绍 2) 开发状态 / 系列交接 3) Delta 评估更新 / 报告 / DFA 4) 经验教训')

                                insert ActionPriorityLang values (1, 'zh', N'高')
                                insert ActionPriorityLang values (2, 'zh', N'中间')
                                insert ActionPriorityLang values (3, 'zh', N'低')
                                insert ActionStatusLang values (1, 'zh', N'开放')
                                insert ActionStatusLang values (2, 'zh', N'在工作中')
                                insert ActionStatusLang values (3, 'zh', N'完成')
                                insert CostPriorityLang values (1, 'zh', N'高')
                                insert CostPriorityLang values (2, 'zh', N'中间')
                                insert CostPriorityLang values (3, 'zh', N'低')
                                insert FulfillmentLang values (1, 'zh', N'满')
                                insert FulfillmentLang values (2, 'zh', N'部分')
                                insert FulfillmentLang values (3, 'zh', N'不')
                                insert IdeaRelationLang values (1, 'zh', N'机会')
                                insert IdeaRelationLang values (2, 'zh', N'风险')
                                insert IdeaRiskLang values (1, 'zh', N'微不足道')
                                insert IdeaRiskLang values (2, 'zh', N'中间')
                                insert IdeaRiskLang values (3, 'zh', N'高')
                                insert IdeaStatusLang values (1, 'zh', N'实施')
                                insert IdeaStatusLang values (2, 'zh', N'检查')
                                insert IdeaStatusLang values (3, 'zh', N'稍后实施')
                                insert IdeaStatusLang values (4, 'zh', N'实施')
                                insert IdeaStatusLang values (5, 'zh', N'附加功能')
                                insert IdeaStatusLang values (6, 'zh', N'拒绝')
                                insert IdeaStatusLang values (7, 'zh', N'变体（未实施）')
                                insert PersonTitleLang values (1, 'zh', N'先生')
                                insert PersonTitleLang values (2, 'zh', N'女士')
                                insert PersonTitleLang values (3, 'zh', N'潜水员')
                                insert ProcurementTypeLang values (1, 'zh', N'自制')
                                insert ProcurementTypeLang values (2, 'zh', N'外部采购')
                                insert ProcurementTypeLang values (3, 'zh', N'蒙太奇')
                                insert ProductEntryTypeLang values (1, 'zh', N'头')
                                insert ProductEntryTypeLang values (2, 'zh', N'部分')
                                insert ProductEntryTypeLang values (3, 'zh', N'过程')
                                insert ProductEntryTypeLang values (4, 'zh', N'构件')
                                insert ProductEntryTypeLang values (5, 'zh', N'考试')
                                insert ProductEntryTypeLang values (6, 'zh', N'构件已排除')
                                insert ProjectPriorityLang values (1, 'zh', N'高')
                                insert ProjectPriorityLang values (2, 'zh', N'中间')
                                insert ProjectPriorityLang values (3, 'zh', N'低')
                                insert ProjectRoleLang values (1, 'zh', N'系统开发')
                                insert ProjectRoleLang values (10, 'zh', N'过程开发')
                                insert ProjectRoleLang values (11, 'zh', N'供应商发展')
                                insert ProjectRoleLang values (12, 'zh', N'其他专家')
                                insert ProjectRoleLang values (13, 'zh', N'市场营销')
                                insert ProjectRoleLang values (14, 'zh', N'采购专家')
                                insert ProjectRoleLang values (15, 'zh', N'质量保证')
                                insert ProjectRoleLang values (16, 'zh', N'制造专家')
                                insert ProjectRoleLang values (17, 'zh', N'项目经理')
                                insert ProjectRoleLang values (18, 'zh', N'DFMA 版主')
                                insert ProjectRoleLang values (2, 'zh', N'设计')
                                insert ProjectRoleLang values (3, 'zh', N'电子 / 硬件')
                                insert ProjectRoleLang values (4, 'zh', N'蒙太奇')
                                insert ProjectRoleLang values (5, 'zh', N'控制')
                                insert ProjectRoleLang values (6, 'zh', N'前期开发')
                                insert ProjectRoleLang values (7, 'zh', N'软件')
                                insert ProjectRoleLang values (8, 'zh', N'工具 -/ 模具制造')
                                insert ProjectRoleLang values (9, 'zh', N'构造')
                                insert ShiftModelLang values (1, 'zh', N'单层 - 220 - 1 - 8', '')
                                insert ShiftModelLang values (2, 'zh', N'两层 - 250 - 2 - 7', '')
                                insert ShiftModelLang values (3, 'zh', N'三层 - 250 - 3 - 7', '')
                                insert TimeTypeLang values (1, 'zh', N'用户定义的时间目录')
                                insert TimeTypeLang values (2, 'zh', N'测量')
                                insert TimeTypeLang values (3, 'zh', N'估计')
                                insert TimeTypeLang values (4, 'zh', N'DFA 值')       ", suppressTransaction: false);
        }
    }
}
