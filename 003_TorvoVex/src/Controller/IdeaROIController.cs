/*
 * Synchronises the stored ROI rows of one idea with an incoming list on a fresh context: rows with
 * unknown IDs are added, known rows flagged dirty take the incoming values, stored rows missing
 * from the list are removed, and a single SaveChangesAsync call writes it all.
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
    public class IdeaROIController : BaseController<IdeaROI>
    {
        public async Task SaveAsync(List<IdeaROI> items, CancellationToken cancellationToken = default)
        {
            // Null or empty input returns before any context is created, so nothing is deleted.
            if (items == null || items.Count == 0)
            {
                return;
            }
            
            await using var db = CreateContext();
            // Only the first item's IdeaID decides which stored rows are loaded and can be
            // deleted.
            var ideaID = items.Select(x => x.IdeaID).FirstOrDefault();

            var existing = await db.IdeaROI
                .Where(x => x.IdeaID == ideaID)
                .ToListAsync(cancellationToken).ConfigureAwait(false);

            foreach (var item in items)
            {
                cancellationToken.ThrowIfCancellationRequested();

                var existingItem = existing.FirstOrDefault(x => x.ID == item.ID);
                // New rows are inserted whatever their IsDirty value; stored rows change only when
                // IsDirty is true, so null or false leaves them as loaded.
                if (existingItem == null)
                {
                    // Insert new record
                    await db.IdeaROI.AddAsync(item, cancellationToken).ConfigureAwait(false);
                }
                else
                {
                    if (item.IsDirty == true)
                    {
                        // Update existing record
                        // Using SetValues ensures we update only changed columns
                        db.Entry(existingItem).CurrentValues.SetValues(item);
                    }
                }
            }

            // Delete removed items
            var incomingIDs = items.Select(x => x.ID).ToHashSet();
            // Example: stored IDs {A, B, C} and incoming {A, C, D} lead to D being added and B
            // deleted.
            var toDelete = existing.Where(x => !incomingIDs.Contains(x.ID)).ToList();

            if (toDelete.Count > 0)
            {
                db.IdeaROI.RemoveRange(toDelete);
            }

            // Save all changes in one atomic transaction
            await db.SaveChangesAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
