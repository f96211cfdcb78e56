/*
 * Dialog that shows changed and deleted history records in two grids. The grid columns are built
 * by reflection from the ModelHistory runtime type. The constructor creates the view model and
 * handles its RequestClose event by setting DialogResult and closing. Columns come from the first
 * item of the history list, or from the deleted list when there is no history. Both grids are
 * filled from one property scan. Identity and deletion fields go only to the deleted grid, and
 * LockClientDependent appears in neither.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Reflection;
using System.Collections.ObjectModel;
using TalriVel.DAL;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections;
using QualeMex.ViewModel;
using System.Xml.Serialization;
using TalriVel.Models;
using BinaryData = TalriVel.Models.BinaryData;

namespace QualeMex
{
    /// <summary>
    /// Interaction logic for winShowHistory.xaml
    /// </summary>
    public partial class winShowHistory : Window
    {
        private readonly vmShowHistory<ModelHistory> _viewModel;

        public winShowHistory(TordeBexContext db, ObservableCollection<ModelHistory> lstHist, ObservableCollection<ModelHistory> lstDeleted)
        {
            InitializeComponent();

            _viewModel = new vmShowHistory<ModelHistory>(db, lstHist, lstDeleted);
            _viewModel.RequestClose += RequestClose;
            DataContext = _viewModel;

            // A non-empty list is needed only to sample one item's type; if both lists are empty,
            // both grids end up with no columns.
            if(lstHist == null || lstHist.Count == 0)
            {
                GenerateColumns(lstDeleted);
            }
            else
            {
                GenerateColumns(lstHist);
            }
        }

        private void RequestClose(object? sender, bool? e)
        {
            // Setting DialogResult requires the window to have been opened with ShowDialog. A null
            // result leaves DialogResult null.
            DialogResult = e;
            Close();
        }

        private void GenerateColumns(ObservableCollection<ModelHistory> items)
        {
            dgChanged.Columns.Clear();
            dgDeleted.Columns.Clear();

            if (items == null || items.Count == 0)
                return;

            // Uses the first item's runtime type, so properties of a derived type are included;
            // the other items are bound by the same property names.
            var firstItem = items[0];

            foreach (var prop in firstItem.GetType().GetProperties())
            {
                // Skips unmapped properties.
                if (prop.IsDefined(typeof(NotMappedAttribute)))
                    continue;
                // Skips XmlIgnore properties, except DeleteDate and DeleteUser.
                if (prop.IsDefined(typeof(XmlIgnoreAttribute)) && prop.Name != "DeleteDate" && prop.Name != "DeleteUser")
                    continue;
                // Skips binary payloads.
                if (prop.PropertyType == typeof(BinaryData) || prop.PropertyType == typeof(byte[]))
                    continue;
                // Skips collections; string is exempted because it is also IEnumerable.
                if(typeof(IEnumerable).IsAssignableFrom(prop.PropertyType) && prop.PropertyType != typeof(string))
                    continue;
                // Skips database-computed properties.
                if (prop.GetCustomAttribute<DatabaseGeneratedAttribute>()?.DatabaseGeneratedOption
                    == DatabaseGeneratedOption.Computed)
                    continue;
                // ID, DeleteDate, DeleteUser and OriginalID appear only in the deleted grid;
                // LockClientDependent is left out of both.
                if (prop.Name == "ID" || 
                    prop.Name == "DeleteDate" || 
                    prop.Name == "DeleteUser" || 
                    prop.Name == "OriginalID" || 
                    prop.Name == "LockClientDependent")
                {
                    if(prop.Name != "LockClientDependent")
                    {
                        dgDeleted.Columns.Add(new DataGridTextColumn
                        {
                            Header = prop.Name,
                            Binding = new Binding(prop.Name)
                        });
                    }
                    continue;
                }

                // Every remaining property gets a text column in both grids, in reflection order,
                // bound by property name.
                dgChanged.Columns.Add(new DataGridTextColumn
                {
                    Header = prop.Name,
                    Binding = new Binding(prop.Name)
                });

                if (prop.Name != "LockClientDependent")
                {
                    dgDeleted.Columns.Add(new DataGridTextColumn
                    {
                        Header = prop.Name,
                        Binding = new Binding(prop.Name)
                    });
                }
            }
        }
    }
}
