/*
 * Manages the manufacturing steps of a product and imports them from a DFM archive. LoadList loads
 * the steps and the head image, gives each step the steps from itself onward, and sorts them by
 * SortKey. An import asks for a .dfmx file, extracts it to a temporary folder and reads the
 * analyses from its XML. The user then picks one in winDFMImport, and the product's steps are
 * replaced with those built from that analysis. ApplyValuesCommand copies part costs, tooling
 * investment, weight and CO2 from the lowest-SortKey step into the product after the user
 * confirms. Editing depends on the edit state and on the IdeaandProductManagement license module.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using TalriVel.DAL;
using TalriVel.Models;
using QualeMex.Shared;
using Microsoft.Win32;
using System.Linq;

using TalriVel;
using TordeBexLocal;
using TorvoVex.Controller;
using TorvoVex;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Xml;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace QualeMex.ViewModel
{
    public class vmProductManu : ViewModelBase<ProductManu, Product>
    {
        private ProductManuController _cntrProductManu;

        public Product Product
        {
            get
            {
                return SelectedParent;
            }
        }

        /// <summary>
        /// True only in edit mode with the IdeaandProductManagement module licensed;
        /// OnEditStateChanged raises its change when IsEditMode changes.
        /// </summary>
        public bool CanEditProduct
        {
            get
            {
                return (EditState.IsEditMode && UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.IdeaandProductManagement));
            }
        }

        /// <summary>
        /// Read-only when the edit state says so or when the module is not licensed, so without a
        /// license the product stays read-only even in edit mode.
        /// </summary>
        public bool IsProductReadOnly
        {
            get
            {
                return (EditState.IsReadOnly || !UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.IdeaandProductManagement));
            }
        }

        public ICommand ImportCommand { get; }

        public ICommand ApplyValuesCommand { get; }

        public ICommand OpenDFMFileCommand { get; }

        public vmProductManu() : base(new TordeBexContext())
        {
        }

        public vmProductManu(TordeBexContext db, EditState editState) : base(db, editState)
        {
            _cntrProductManu = new ProductManuController(db);
            // Steps are added in the grid's new row and deleted with DeleteCommand.
            CanAddRows = CanDeleteRows = true;

            // The command parameter is the owning window, which ExecuteImport keeps as owner for
            // the import dialog.
            ImportCommand = new RelayCommand<Window>
            (
                owner =>
                {
                    TryExecute(() =>
                    {
                        ExecuteImport(owner);
                    });
                },
                _ => CanExecuteImport()
            );

            ApplyValuesCommand = new RelayCommand<ProductManu>
            (
                _ =>
                {
                    TryExecute(() =>
                    {
                        ApplyValues();
                    });
                },
                _ => CanApplyValues()
            );

            // Has no can-execute predicate; OpenDFMFile itself does nothing when no DFM file path
            // is stored.
            OpenDFMFileCommand = new RelayCommand<ProductManu>
            (
                _ =>
                {
                    TryExecute(() =>
                    {
                        OpenDFMFile();
                    });
                }
            );
        }

        protected override void LoadList()
        {
            // Queries the steps ordered by SortKey when the collection is not loaded; the returned
            // list is not kept, and the steps are read from Product.ProductManu below.
            if (!_db.Entry(Product).Collection(p => p.ProductManu).IsLoaded)
            {
                _db.Entry(Product).Collection(p => p.ProductManu).Query().OrderBy(m => m.SortKey).ToList();
            }

            if (!_db.Entry(Product).Reference(p => p.DFMHeadImage).IsLoaded)
            {
                _db.Entry(Product).Reference(p => p.DFMHeadImage).Load();
            }

            int iCount = 0;
            // Each step receives itself and every step after it in the collection's current order.
            // Example: steps s0, s1, s2 give s0 [s0, s1, s2], s1 [s1, s2] and s2 [s2].
            foreach (ProductManu manu in Product.ProductManu)
            {
                manu.BuildSubItems(new ObservableCollection<ProductManu>(Product.ProductManu.Skip(iCount)));
                iCount++;
            }
            ItemList = Product.ProductManu;

            SortList("SortKey", ListSortDirection.Ascending);

            OnPropertyChanged("Product");
        }

        protected override void ItemAdded()
        {
            SelectedItem.Product = Product;
            // The new step goes after the largest existing key. Example: keys 1, 2 and 5 give 6.
            SelectedItem.SortKey = ItemList.Select(p => p.SortKey).Max() + 1;
            _cntrProductManu.Add(SelectedItem);
        }

        protected override void DeleteItems(List<ProductManu> selectedItems)
        {
            // Deletes through the controller first, then removes the steps from ItemList so the
            // grid drops them.
            _cntrProductManu.Delete(selectedItems);

            foreach (ProductManu m in selectedItems)
            {
                ItemList.Remove(m);
            }
        }

        protected override void RowDoubleClick()
        {
        }

        protected override void SaveChanges()
        {
        }

        private void OpenDFMFile()
        {
            if (!string.IsNullOrEmpty(SelectedParent.DFMFile))
            {
                // Hands the stored file path to explorer.exe.
                Process.Start("explorer.exe", SelectedParent.DFMFile);
            }
        }

        private bool CanExecuteImport()
        {
            return (EditState.IsEditMode && Product != null);
        }

        private void ExecuteImport(object param)
        {
            if (!(param is Window))
            {
                return;
            }
            // Kept for ReadDFMXMLFile, which uses it as owner of winDFMImport.
            myOwner = param as Window;

            // An empty list imports right away; existing steps need a Yes to the re-import query,
            // because a completed import deletes them.
            if (ItemList.Count() == 0)
            {
                SelectDFMFile();
            }
            else
            {
                MessageBoxResult result = CommonMsg.ReImportDFMQuery();
                if (result == MessageBoxResult.Yes)
                {
                    SelectDFMFile();
                }
            }
        }

        private bool CanApplyValues()
        {
            return (EditState.IsEditMode && ItemList.Count > 0);
        }

        private void ApplyValues()
        {
            // The step with the lowest SortKey supplies the values; the dialog shows each one next
            // to the product's current value, with the float values cast to decimal.
            ProductManu firstStep = ItemList.OrderBy(p => p.SortKey).FirstOrDefault();

            if (firstStep != null)
            {
                if (CommonMsg.ApplyDFMValues(
                    Texts.LBL_PARTCOSTS,
                    firstStep.PartCosts,
                    Product.PartCosts,
                    Texts.LBL_TOOLINVESTCOSTS,
                    firstStep.ToolingInvestment,
                    Product.ToolInvestCosts,
                    Texts.LBL_WEIGHTPART,
                    (decimal) firstStep.WeightPerPart,
                    (decimal) Product.WeightPart,
                    Texts.LBL_ITEMCO2,
                    (decimal) firstStep.CO2Item,
                    (decimal) Product.CO2Item,
                    Product.Project.ProjectWeightUnit) == MessageBoxResult.Yes)
                {
                    // On Yes all four values are copied together and EstimationLevel is set to 2.
                    Product.PartCosts = firstStep.PartCosts;
                    Product.ToolInvestCosts = firstStep.ToolingInvestment;
                    Product.WeightPart = firstStep.WeightPerPart;
                    Product.CO2Item = firstStep.CO2Item;
                    Product.EstimationLevel = 2;
                    OnPropertyChanged("Product");
                }
            }
        }

        protected override void OnEditStateChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnEditStateChanged(sender, e);

            // Forwards edit-state changes to the license-aware properties that depend on them, so
            // their bindings refresh.
            if (e.PropertyName == nameof(EditState.IsEditMode))
            {
                OnPropertyChanged(nameof(CanEditProduct));
            }
            if (e.PropertyName == nameof(EditState.IsReadOnly))
            {
                OnPropertyChanged(nameof(IsProductReadOnly));
            }
        }

        private void SelectDFMFile()
        {
            // ShowDialog returns a nullable bool; a canceled dialog gives false and nothing is
            // imported.
            OpenFileDialog fileDialog = Common.SelectFile("DFM file|*.dfmx|All files (*.*)|*.*");

            if ((bool)fileDialog.ShowDialog())
            {
                DirectoryInfo tempFolder = new DirectoryInfo(Path.GetTempPath());
                // A GUID-named subfolder keeps each import's extracted files apart in the temp
                // path.
                DirectoryInfo myTempFolder = tempFolder.CreateSubdirectory(Guid.NewGuid().ToString());
                try
                {
                    ZipFile.ExtractToDirectory(fileDialog.FileName, myTempFolder.FullName);
                    // Only the top level of the extracted folder is searched, and the first XML
                    // file found is used.
                    FileInfo xmlFileInfo = myTempFolder.GetFiles("*.xml").FirstOrDefault();
                    if (xmlFileInfo != null)
                    {
                        ReadDFMXMLFile(xmlFileInfo.FullName);
                        // DFMFile is stored whatever ReadDFMXMLFile returns, including when no
                        // analysis was picked.
                        Product.DFMFile = fileDialog.FileName;
                        OnPropertyChanged("Product");
                    } else
                    {
                        CommonMsg.FileNotFound();
                    }
                    // The extracted folder is removed right after reading; on any exception it is
                    // registered with AddFolder2Delete instead and the exception is rethrown.
                    myTempFolder.Delete(true);
                }
                catch (Exception)
                {
                    Common.AddFolder2Delete(myTempFolder.FullName);
                    throw;
                }
            }
        }

        private bool ReadDFMXMLFile(string stFileName)
        {
            string lifeUnits = string.Empty;
            string costUnit = string.Empty;
            string weightUnit = string.Empty;

            XmlDocument myXml = new XmlDocument();
            myXml.Load(stFileName);

            // The root must be DfmFile, and each Analysis child becomes a DFMAnalysis for the
            // selection window. AnalysisName is read directly and must exist, while the other
            // fields fall back to empty text.
            XmlNode dfmFile = myXml.SelectSingleNode("DfmFile");

            ObservableCollection<DFMAnalysis> analyseList = new ObservableCollection<DFMAnalysis>();

            foreach (XmlNode xmlAnalysis in dfmFile.SelectNodes("Analysis"))
            {
                DFMAnalysis item = new DFMAnalysis
                {
                    xmlAnalysis = xmlAnalysis //needed for next step
                };
                item.Name = xmlAnalysis.SelectSingleNode("AnalysisName").InnerText;
                item.PartName = XMLController.GetNodeTextOrDefault(xmlAnalysis, "PartName", "");
                item.PartNumber = XMLController.GetNodeTextOrDefault(xmlAnalysis, "PartNumber", "");
                item.LifeVolume = XMLController.GetNodeTextOrDefault(xmlAnalysis, "LifeVolume", "");
                analyseList.Add(item);
            }

            //Select DFM table
            winDFMImport win = new winDFMImport(_db, analyseList)
            {
                Owner = myOwner
            };
            // Modal; a null SelectedItem after closing means nothing was picked, and the method
            // returns false without changing the product.
            win.ShowDialog();

            if (win.SelectedItem != null)
            {
                if (Product.ProductManu.Count() != 0) //Remove old values
                {
                    // The product's previous steps are deleted before the new ones are built.
                    _cntrProductManu.Delete(Product.ProductManu);
                }

                // Get Project Units
                XmlNode unitNode = dfmFile.SelectSingleNode("DefaultOptions");

                costUnit = XMLController.GetNodeTextOrDefault(unitNode, "CostUnit", "");
                lifeUnits = XMLController.GetNodeTextOrDefault(unitNode, "Units", "");

                // Units maps Metric to kg and English to lbs; any other value leaves the weight
                // unit empty for the conversion below.
                if (lifeUnits == "Metric")
                {
                    weightUnit = "kg";
                }
                else if (lifeUnits == "English")
                {
                    weightUnit = "lbs";
                }

                // Currency
                Currency newCurrency = new CurrencyController(_db).Find(costUnit);
                // An unknown or different currency only shows a message; the import goes on with
                // the DFM values.
                if (newCurrency == null)
                {
                    CommonMsg.ImportDFMACurrencyDifferent(Product.Project.ProjectCurrency, costUnit);
                }
                else if (newCurrency.ID != Product.Project.ProjectCurrency)
                {
                    CommonMsg.ImportDFMACurrencyDifferent(Product.Project.ProjectCurrency, newCurrency.ID);
                }

                XmlNode analysis = win.SelectedItem.xmlAnalysis;

                // Project Volume
                int dfmLifeVolume = Convert.ToInt32(XMLController.GetNodeTextOrDefault(analysis, "LifeVolume", "0"));
                // A missing LifeVolume is read as 0 and compared with the project's life-cycle
                // quantity; a difference only shows a message.
                if (Product.Project.LifeCycleManuQuant != dfmLifeVolume)
                {
                    CommonMsg.ImportDFMALifeVolumeDifferent(Product.Project.LifeCycleManuQuant, dfmLifeVolume);
                }

                // DFM name in product
                Product.DFMAnalysis = win.SelectedItem.Name;

                Common.CursorWait();

                //Import
                XmlNode topLevelEntry = analysis.SelectSingleNode("TopLevelEntry");
                XmlNode processData = analysis.SelectSingleNode("ProcessData");
                // BatchSize is parsed with the current culture and PartWeight with the invariant
                // culture. The weight is then converted from the DFM unit to the project's weight
                // unit before the steps are built from TopLevelEntry.
                int iBatchSize = int.Parse(XMLController.GetNodeTextOrDefault(processData, "BatchSize", "0"));
                float fWeight = float.Parse(XMLController.GetNodeTextOrDefault(processData, "PartWeight", "0"), CultureInfo.InvariantCulture);
                fWeight = (float)WeightConverter.Dynamic(fWeight, weightUnit, Product.Project.ProjectWeightUnit);
                // The new steps are appended to ItemList in the order the controller returns them.
                ItemList.AddRange(_cntrProductManu.AddProductManu(topLevelEntry, 0, dfmLifeVolume, fWeight, weightUnit, iBatchSize, Product, null));

                #region Picture
                string pictureFile = XMLController.GetNodeTextOrDefault(topLevelEntry.SelectSingleNode("Picture"), "FileName", "");

                // Cleared first, so a re-import without a picture drops the previous image.
                Product.DFMHeadImage = null;
                if (!String.IsNullOrEmpty(pictureFile))
                {
                    string pictureFolder = Path.GetDirectoryName(stFileName);
                    pictureFile = pictureFolder + "\\" + pictureFile;
                    // The picture name comes from the XML and is joined to the extraction folder.
                    // It is read only if the resolved path stays inside that folder, so a name
                    // such as ..\x.png is skipped.
                    if (IsInsideFolder(pictureFolder, pictureFile))
                    {
                        Product.DFMHeadImage = Common.GetBinaryData(_db, Common.ReadFile(new FileStream(pictureFile, FileMode.Open, FileAccess.Read)));
                    }
                }
                #endregion

                // Reloading rebuilds each step's sub-items and the SortKey order for the imported
                // steps.
                LoadList();

                Common.CursorDefault();
                #region Show success
                CommonMsg.ImportFinished();
                #endregion

                return true;
            }
            return false;
        }

        private static bool IsInsideFolder(string folder, string filePath)
        {
            // Both paths are made absolute and the base gets a trailing separator, so C:\tmp\a
            // does not match a file under C:\tmp\ab; the prefix test ignores case.
            string baseFolder = Path.GetFullPath(folder);
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFolder += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The remaining overrides do nothing in this view model.
        /// </summary>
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
    }
}
