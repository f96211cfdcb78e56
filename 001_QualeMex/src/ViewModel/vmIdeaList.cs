/*
 * Lists the ideas linked to the selected product. Setting SelectedParent triggers LoadList, which
 * fetches the linked ideas through the product controller, stores them on the product, wraps them
 * in a new observable list and sorts the view by SortKey. A double-click raises IdeaActivated with
 * the current selection. The other hooks are empty.
 */
using TalriVel.Models;
using TorvoVex.Controller;
using QualeMex.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TalriVel.DAL;

namespace QualeMex.ViewModel
{
    public class vmIdeaList : ViewModelBase<Idea, Product>
    {
        private ProductController _cntrProduct;
        public Product Product => SelectedParent;

        public event EventHandler<Idea> IdeaActivated;

        public vmIdeaList() : base(new TalriVel.DAL.TordeBexContext())
        { }

        public vmIdeaList(TordeBexContext db, EditState editState) : base(db, editState)
        {
            _cntrProduct = new ProductController(db);
        }

        protected override void LoadList()
        {
            // Product is SelectedParent, which the base class passes to LoadList only when it is
            // non-null.
            Product.LinkedIdeas = _cntrProduct.GetLinkedIdeas(Product.ID);
            // The new collection goes through the ItemList setter, so loaded ideas raise no Add
            // events and the selection is not changed.
            ItemList = new ObservableCollection<Idea>(Product.LinkedIdeas);
            SortList();
        }

        protected override void RowDoubleClick()
        {
            // Passes null if no row is selected.
            IdeaActivated?.Invoke(this, SelectedItem);
        }

        protected override void SaveChanges()
        {

        }

        protected override void OK()
        {

        }

        protected override void Cancel()
        {

        }

        protected override void WindowClosing()
        {

        }

        protected override void SwitchEditMode(ref bool bCancel)
        {

        }

        protected override void ItemAdded()
        {

        }

        protected override void DeleteItems(List<Idea> selectedItems)
        {

        }

    }
}
