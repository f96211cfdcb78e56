/*
 * Stores and loads per-user grid column layouts, matched by user, view, grid and column key.
 * SaveManyAsync upserts a batch: it loads the stored columns for the first setting's user, view
 * and grid, updates visibility, position and width where column keys match, and adds the rest.
 * Stored columns absent from the batch stay in place. LoadAsync returns one grid's columns
 * untracked, ordered by DisplayIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    public class UserGridColumnSettingsController : BaseController<UserGridColumnSettings>
    {
        public async Task SaveManyAsync(IEnumerable<UserGridColumnSettings> settings, CancellationToken cancellationToken = default)
        {
            if (settings.Count() == 0)
            {
                return;
            }
            
            // The scope comes from the first setting only, so settings naming another user, view
            // or grid are still compared against this grid's columns.
            var setting = settings.First();
            await using var db = CreateContext();
            
            var existing = await db.UserGridColumnSettings
                .Where(x => 
                    x.UserName == setting.UserName &&
                    x.ViewName == setting.ViewName &&
                    x.GridName == setting.GridName
                )
                .ToListAsync(cancellationToken).ConfigureAwait(false);

            // ToDictionary throws if two stored rows share a ColumnKey.
            var existingLookup = existing.ToDictionary(x => x.ColumnKey);

            foreach (var incoming in settings)
            {
                // Example: stored keys {Name, Date} and incoming {Date, Size} lead to Date being
                // updated, Size inserted and Name left as it was.
                if (existingLookup.TryGetValue(incoming.ColumnKey, out var actual))
                {
                    // Update existing entity
                    actual.IsVisible = incoming.IsVisible;
                    actual.DisplayIndex = incoming.DisplayIndex;
                    actual.Width = incoming.Width;
                }
                else
                {
                    // Insert new record
                    await db.UserGridColumnSettings.AddAsync(incoming, cancellationToken).ConfigureAwait(false);
                }
            }

            // All updates and inserts are written by this single SaveChangesAsync call.
            await db.SaveChangesAsync(cancellationToken).ConfigureAwait(false);
        }

        public async Task<List<UserGridColumnSettings>> LoadAsync(string userName, string viewName, string gridName, CancellationToken cancellationToken = default)
        {
            await using var db = CreateContext();
            // The returned rows are not tracked and the context is disposed on return, so edits to
            // them persist only when they are passed back through SaveManyAsync.
            var result = await db.UserGridColumnSettings
                .AsNoTracking()
                .Where(x => 
                    x.UserName == userName &&
                    x.ViewName == viewName &&
                    x.GridName == gridName
                )
                .OrderBy(x => x.DisplayIndex)
                .ToListAsync(cancellationToken).ConfigureAwait(false);

            return result;
        }
    }
}
