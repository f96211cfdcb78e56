/*
 * Lists industry solutions loaded through a controller that shares this window's database context,
 * and writes the ones flagged for export into one encrypted XML file. Double-clicking a row opens
 * an editor dialog; if the dialog returns true, that entity is reloaded from the shared context
 * and the grid is redrawn. Ctrl+P prints the grid and F1 opens the manual. Each handler passes
 * exceptions to a common display routine.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using TorvoVex.ModelController;
using QualeMex;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TordeBex
{
    public partial class winIndustrySolutionExport : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The controller and the reload after editing both use this context, so they act on the
        /// same tracked entities.
        /// </summary>
        private TordeBexContext _db;
        private IndustrySolutionController _ctrlIndustrySolution;

        private List<IndustrySolution> _industrySolutions = new();
        /// <summary>
        /// Raises PropertyChanged only when a different list instance is assigned; edits to items
        /// inside the same list raise nothing.
        /// </summary>
        public List<IndustrySolution> IndustrySolutions
        {
            get
            {
                return _industrySolutions;
            }
            set
            {
                if (_industrySolutions != value)
                {
                    _industrySolutions = value;
                    OnPropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public winIndustrySolutionExport()
        {
            InitializeComponent();

            _db = new TordeBexContext(UserToken.ConnectionString);

            _ctrlIndustrySolution = new IndustrySolutionController(_db);

            IndustrySolutions = _ctrlIndustrySolution.GetList();

            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
        }

        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.ShowManual(ToString()!);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void dgIndustrySolution_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (dgIndustrySolution.SelectedItem != null)
                {
                    Common.CursorWait();
                    var iSolution = (IndustrySolution)dgIndustrySolution.SelectedItem;
                    winIndustrySolution wSolution = new()
                    {
                        Owner = this,
                        IndustrySolution = iSolution,
                    };
                    wSolution.WindowState = UserToken.Settings.Fullscreen_IndustrySolution ? WindowState.Maximized : WindowState.Normal;
                    // The cursor is restored before ShowDialog, which blocks until the editor
                    // closes.
                    Common.CursorDefault();
                    if (wSolution.ShowDialog().GetValueOrDefault())
                    {
                        // Reload rereads the row into the same object. Because the list instance
                        // is unchanged, no change notification fires, so Items.Refresh is needed
                        // to redraw the grid.
                        _db.Entry(iSolution).Reload();
                        dgIndustrySolution.Items.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog dlg = Common.SaveFile("Lansavex encrypted file (*.lansavex)|*.lansavex", 1, "");
                if (dlg.ShowDialog().Value == true)
                {
                    XMLController ctrlXML = new();
                    // Iterates the grid's items and handles only those with Export set. If none
                    // are flagged, the loop appends nothing, but SaveEncryptedXML still runs.
                    foreach (IndustrySolution iSolution in dgIndustrySolution.Items)
                    {
                        if (iSolution.Export)
                        {
                            // References are loaded before DetachAndAnonymize, and the fragment is
                            // built last, so it reflects both steps.
                            _ctrlIndustrySolution.LoadAllReferences(iSolution, false);
                            _ctrlIndustrySolution.DetachAndAnonymize(iSolution);
                            ctrlXML.AppendDocElementChild(ctrlXML.CreateDocFragment(iSolution));
                        }
                    }
                    // Encryption and writing happen once, after the loop. An exception thrown
                    // mid-loop jumps to the catch, so no file is written.
                    _ctrlIndustrySolution.SaveEncryptedXML(ctrlXML.XDoc.OuterXml, "ENCRYPTION_KEY_PLACEHOLDER", dlg.FileName);
                    CommonMsg.ExportFinished();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
    }
}
