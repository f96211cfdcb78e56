/*
 * Stores per-user grid column layouts, meaning visibility, display index and width, keyed by user
 * name, view, grid and column key. Each method creates its own short-lived context through
 * CreateContext and disposes it when the method ends. SaveAsync inserts or updates one setting.
 * SaveManyAsync does the same for a batch belonging to one grid, using one lookup query and one
 * save. LoadAsync reads a grid's columns in display order.
 */
using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TorvoVex.Controller
{
    public class UserGridColumnSettingsController : BaseController<UserGridColumnSettings>
    {
        /// <summary>
        /// No context is passed in, unlike the sibling controllers, because every method opens its
        /// own context.
        /// </summary>
        public UserGridColumnSettingsController()
        {
        }

        /// <summary>
        /// Speichert eine einzelne Einstellung (Insert/Update)
        /// </summary>
        /// <param name="setting"></param>
        public async Task SaveAsync(UserGridColumnSettings setting, CancellationToken cancellationToken = default)
        {
            await using TordeBexContext db = CreateContext();

            // An existing row must match all four key fields. Only then are its values
            // overwritten; otherwise the passed object itself is added and becomes tracked.
            var existing = db.UserGridColumnSettings.FirstOrDefault(x => x.UserName == setting.UserName && x.ViewName == setting.ViewName && x.GridName == setting.GridName && x.ColumnKey == setting.ColumnKey);
            if (existing == null)
            {
                await db.UserGridColumnSettings.AddAsync(setting, cancellationToken).ConfigureAwait(false);
            }
            else
            {
                // The key fields stay unchanged, and only the three layout values are copied.
                existing.IsVisible = setting.IsVisible;
                existing.DisplayIndex = setting.DisplayIndex;
                existing.Width = setting.Width;
            }

            await db.SaveChangesAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Speichert mehrere Einstellungen in einem Rutsch, insbesondere wenn alle Grids aktualisiert werden
        /// </summary>
        /// <param name="settings"></param>
        public async Task SaveManyAsync(IEnumerable<UserGridColumnSettings> settings, CancellationToken cancellationToken = default)
        {
            // An empty batch returns before any context is opened. Count() enumerates the
            // sequence, which is enumerated again below.
            if (settings.Count() == 0) return;

            await using TordeBexContext db = CreateContext();
            // Wir machen das in einem einzigen Transaction-Block, wichtig ist dabei, dass keine doppelten Einträge entstehen
            // Einmal laden und alle benötigten Einstellungen laden
            UserGridColumnSettings firstSetting = settings.First();
            // Existing rows are loaded using only the first setting's user, view and grid, so
            // every item in the batch is expected to belong to that grid. Items from another grid
            // would be matched against these rows by column key alone.
            var lstDbSettings = await db.UserGridColumnSettings
     .Where(x => x.UserName == firstSetting.UserName && x.ViewName == firstSetting.ViewName && x.GridName == firstSetting.GridName)
     .ToListAsync(cancellationToken).ConfigureAwait(false);
            // ToDictionary throws if the database already holds two rows with the same ColumnKey
            // for this grid.
            var existingLookup = lstDbSettings.ToDictionary(x => x.ColumnKey);

            foreach (var newSetting in settings)
            {
                // For example, with stored columns A and C and a batch of A and B, A is updated, B
                // is added and C is left as it is.
                if (existingLookup.TryGetValue(newSetting.ColumnKey, out var existing))
                {
                    existing.IsVisible = newSetting.IsVisible;
                    existing.DisplayIndex = newSetting.DisplayIndex;
                    existing.Width = newSetting.Width;
                }
                else
                {
                    // Added items are not put into the lookup, so two new items with the same
                    // ColumnKey in one batch are both added.
                    await db.UserGridColumnSettings.AddAsync(newSetting, cancellationToken).ConfigureAwait(false);
                }
            }

            // All updates and inserts are committed in a single SaveChanges call.
            await db.SaveChangesAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Lädt alle Einstellungen für einen Benutzer & ein View
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="viewName"></param>
        /// <returns></returns>
        public async Task<List<UserGridColumnSettings>> LoadAsync(string userName, string viewName, string gridName, CancellationToken cancellationToken = default)
        {
            await using TordeBexContext db = CreateContext();

            // AsNoTracking returns detached objects, so edits to them persist only when they are
            // passed back to a save method. The list is empty when the grid has no stored
            // settings.
            return await db.UserGridColumnSettings
           .AsNoTracking()
           .Where(x => x.UserName == userName && x.ViewName == viewName && x.GridName == gridName)
           .OrderBy(x => x.DisplayIndex)
           .ToListAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
