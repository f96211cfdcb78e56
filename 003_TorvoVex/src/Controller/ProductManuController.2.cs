/*
 * Lists one product's ProductManu rows ordered by SortKey, wrapped in a new ObservableCollection
 * on each call.
 */
using TalriVel.DAL;
using System.Collections.ObjectModel;
using System.Linq;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    public class ProductManuController : HistoryController<ProductManu>
    {
        public ProductManuController(TordeBexContext db) : base(db)
        {
        }

        public ObservableCollection<ProductManu> GetList(Product p)
        {
            return new ObservableCollection<ProductManu>(GetList(m => m.Product == p)
                .OrderBy(a => a.SortKey));
        }
    }
}
