/*
 * Loads a project's product tree for the current client.
 */
using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoVex.Controller
{
    public class ProductController : HistoryController<Product>
    {
        public ProductController( TordeBexContext db) : base( db) { }

        public List<Product> GetRootList( Project project)
        {
            // Roots must belong to the client and project, have no parent, and have no DeleteDate
            // or OriginalID; Include brings their direct children in the same query.
            IQueryable<Product> lst = _db.Product.Include( p => p.Products).Where( p => p.Client == UserToken.Client).Where( p => p.Project == project).Where( p => p.ParentID == null).Where( p => p.DeleteDate == null).Where( p => p.OriginalID == null);
            return LoadTree( (lst.ToList()));
        }

        public List<Product> LoadTree( List<Product> lstProducts)
        {
            foreach( Product p in lstProducts)
            {
                // Children are loaded only when none are in memory; each subtree is then walked
                // over a copy of the child list, with no filter on deleted children.
                if( p.Products.Count() == 0)
                    _db.Entry( p).Collection( p => p.Products).Load();
                LoadTree( p.Products.ToList());
            }

            return lstProducts;
        }
    }
}
