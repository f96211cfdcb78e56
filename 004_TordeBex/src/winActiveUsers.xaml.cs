/*
 * Shows the logins that the journal controller reports as active. The constructor opens a database
 * context from the user token's connection string and builds the controller on it. It then loads
 * the list once into LoginJournal, whose change notification lets bindings pick it up; nothing
 * here reloads it later. F1 and Ctrl+P are bound to the manual and to grid printing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using TalriVel.DAL;
using TorvoVex;
using TorvoVex.Controller;
using TalriVel.Models;


namespace TordeBex
{
    public partial class winActiveUsers : Window, INotifyPropertyChanged
    {
        #region DataBase

        private TordeBexContext _db;

        #endregion DataBase


        #region DataSource

        private LoginJournalController _ctrlLogin;

        private List<LoginJournal> _loginJournal;
        public List<LoginJournal> LoginJournal
        {
            get { return _loginJournal; }
            set
            {
                // This compares references, so assigning the same list instance again raises no
                // notification, even if its contents changed.
                if (_loginJournal != value)
                {
                    _loginJournal = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion DataSource


        public winActiveUsers()
        {
            this.InitializeComponent();

            #region database

            _db = new TalriVel.DAL.TordeBexContext(UserToken.ConnectionString);
            _ctrlLogin = new LoginJournalController(_db);

            #endregion database


            // The list is assigned through the property rather than the field, so PropertyChanged
            // fires after InitializeComponent has set up the bindings.
            LoginJournal = _ctrlLogin.GetActive();


            #region Shortcuts

            // F1 reuses the manual button's handler, so the shortcut and the button behave the
            // same.
            base.CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
            base.CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));

            #endregion Shortcuts
        }


        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler? PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged


        #region Buttons

        private void cmdClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                base.Close();
            }
            catch (Exception ex)
            {
                // Errors raised while closing are shown through the window's dispatcher rather
                // than propagated.
                Common.ShowException(ex, base.Dispatcher, true, true);
            }
        }

        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.ShowManual(this.ToString());
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, base.Dispatcher, true, true);
            }
        }

        #endregion Buttons
    }
}
