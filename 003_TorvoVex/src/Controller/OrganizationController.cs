/*
 * Loads the client's organization hierarchy and flattens it into a depth-first list. GetRootList
 * picks the top-level organizations and fills their subtrees with LoadTree, which loads each
 * node's Image and child collection recursively. GetHierList then walks that tree, adding each
 * node before its children and skipping nodes with DeleteDate or OriginalID set, together with
 * everything beneath them.
 */
using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoVex.Controller
{
    public class OrganizationController : HistoryController<Organization>
    {
        public OrganizationController( TordeBexContext db) : base( db) {}

        /// <summary>
        /// return root organizations
        /// </summary>
        /// <returns></returns>
        public List<Organization> GetRootList()
        {
            // Roots are organizations with no parent, of the current client, with no DeleteDate
            // and no OriginalID.
            IQueryable<Organization> org = _db.Organization.Where( o => o.ParentOrg == null).Where( o => o.Client == UserToken.Client).Where( o=>o.DeleteDate == null).Where( o => o.OriginalID == null);
            return LoadTree( org.OrderBy( o => o.Description).ToList(), false);
        }

        /// <summary>
        /// load an organization tree
        /// </summary>
        /// <param name="lstOrga"></param>
        /// <param name="bLoadImage"></param>
        /// <returns></returns>
        public List<Organization> LoadTree( List<Organization> lstOrga, bool bLoadImage = false)
        {
            foreach( Organization o in lstOrga)
            {
				// The Image reference is loaded for every node.
				_db.Entry( o).Reference( o => o.Image).Load();

                // Children are loaded only when none are in memory yet, and then the subtree is
                // filled recursively.
                if( o.Organizations.Count() == 0)
                    _db.Entry( o).Collection( o => o.Organizations).Load();
                LoadTree( o.Organizations, false);
            }
            // Only this level comes back ordered by Description; the sorted list returned by the
            // recursive call is not kept, so child collections stay in load order.
            return lstOrga.OrderBy( o => o.Description).ToList();
        }

        /// <summary>
        /// get all organizations and sub-organizations, ordered in line beginning by root nodes
        /// </summary>
        /// <returns></returns>
        public List<Organization> GetHierList()
        {
            List<Organization> lstOrg = new List<Organization>();

			foreach( Organization o in LoadTree( GetRootList(), false))
            {
                lstOrg.Add( o);
                AddSubOrg2List( o, lstOrg);
            }

            return lstOrg;
        }
        
        private void AddSubOrg2List( Organization org, List<Organization> lstOrg)
        {            
            // Example: root A with children B (DeleteDate set) and C, where C has child D, yields
            // A, C, D; B and anything under it are left out.
            foreach( Organization o in org.Organizations)
            {
				if( o.DeleteDate == null)
                {
					if( o.OriginalID == null)
                    {
                        lstOrg.Add( o);
                        AddSubOrg2List( o, lstOrg);
                    }
                }
            }                
        }
    }
}
