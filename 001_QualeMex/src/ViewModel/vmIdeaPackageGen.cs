/*
 * Builds an idea package from a project's ideas: the ideas are ranked by AdjustedResult under a
 * chosen risk mode and time period, and the first NumberOfIdeas distinct ones are saved as one
 * package. The constructor takes a prefiltered list. When that list is empty, LoadList fetches the
 * project's ideas with their risk, status, item and package links. Every filter property setter
 * reruns LoadList, so the ranking in ItemList follows each change in the dialog.
 * GeneratePackagesCommand then walks ItemList in that order, saves the package and closes the
 * dialog, leaving the result in CreatedPackage.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex.Controller;
using TorvoVex;
using TordeBexLocal;
using QualeMex.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows;

namespace QualeMex.ViewModel
{
    public class vmIdeaPackageGen : ViewModelBase<Idea, Project>
    {
        private IdeaController _cntrIdea;
        private IdeaPackageController _cntrPackage;
        /// <summary>
        /// Assigned only after the save in OnGeneratePackage, just before the dialog closes, so a
        /// caller reads it once the dialog has returned.
        /// </summary>
        public IdeaPackage CreatedPackage;
        /// <summary>
        /// Ideas the package is drawn from: given by the constructor, or filled by LoadList from
        /// the project when null or empty, and then reused by every later reload.
        /// </summary>
        private List<Idea> _IdeaListAll;

        public Project Project
        {
            get
            {
                return SelectedParent;
            }
        }

        public ICommand GeneratePackagesCommand { get; }

        public List<string> CalcLogics { get; set; } = new List<string>();

        private string _calcLogic;
        /// <summary>
        /// Must equal one of the labels in CalcLogics; LoadList compares it by string and treats
        /// any other value, including null, as no uncertainty.
        /// </summary>
        public string CalcLogic
        {
            get
            {
                return _calcLogic;
            }
            set
            {
                _calcLogic = value;
                OnPropertyChanged("CalcLogic");
                LoadList();
            }
        }

        private bool _packagedIdeas = false;
        /// <summary>
        /// When false, ideas already linked to any package are left out of ItemList.
        /// </summary>
        public bool PackagedIdeas
        {
            get
            {
                return _packagedIdeas;
            }
            set
            {
                _packagedIdeas = value;
                OnPropertyChanged("PackagedIdeas");
                LoadList();
            }
        }

        private bool _timeAmort = true;
        /// <summary>
        /// Picks the time period for every listed idea: true gives Amortization, false gives
        /// Lifecycle.
        /// </summary>
        public bool TimeAmort
        {
            get
            {
                return _timeAmort;
            }
            set
            {
                _timeAmort = value;
                OnPropertyChanged("TimeAmort");
                LoadList();
            }
        }

        private bool _timeLifeCycle = false;
        /// <summary>
        /// LoadList decides the period from TimeAmort alone; this setter only raises its change and
        /// reloads.
        /// </summary>
        public bool TimeLifeCycle
        {
            get
            {
                return _timeLifeCycle;
            }
            set
            {
                _timeLifeCycle = value;
                OnPropertyChanged("TimeLifeCycle");
                LoadList();
            }
        }

        private string _packageName = Texts.LBL_NEW_PACKAGE;
        public string PackageName
        {
            get
            {
                return _packageName;
            }
            set
            {
                _packageName = value;
                OnPropertyChanged("PackageName");
            }
        }

        /// <summary>
        /// Upper bound on distinct idea numbers put into a package; zero or less yields a package
        /// with no ideas.
        /// </summary>
        private int _numberOfIdeas = 10;
        public int NumberOfIdeas
        {
            get
            {
                return _numberOfIdeas;
            }
            set
            {
                _numberOfIdeas = value;
                OnPropertyChanged("NumberOfIdeas");
            }
        }

        /// <summary>
        /// Builds only the base with a fresh context; the controllers, the idea list and
        /// GeneratePackagesCommand stay unassigned and CalcLogics stays empty.
        /// </summary>
        public vmIdeaPackageGen() : base(new TordeBexContext())
        {
        }

        public vmIdeaPackageGen(TordeBexContext db, Project project, List<Idea> filteredIdeas) : base(db)
        {
            // These are assigned first because the CalcLogic assignment below runs LoadList, which
            // may use _cntrIdea and Project.
            _cntrIdea = new IdeaController(db);
            _cntrPackage = new IdeaPackageController(db);
            _IdeaListAll = filteredIdeas;
            SelectedParent = project;

            CalcLogics.Add(Texts.LBL_NOUNCERTAINTY);
            CalcLogics.Add(Texts.LBL_CONSERVATIVE);
            CalcLogics.Add(Texts.LBL_PESSIMISTIC);

            // Setting the property rather than the field performs the initial load, with the
            // no-uncertainty label selected.
            CalcLogic = CalcLogics[0];

            GeneratePackagesCommand = new RelayCommand<IdeaPackage>(_ => 
            {
                TryExecute(() => {
                    OnGeneratePackage();
                });
            }, _ => CanGeneratePackage());
        }

        protected override void LoadList()
        {
            List<Idea> ideaList = new List<Idea>();
            // Refetches only when no ideas are held, so a project without ideas is queried again
            // on each reload.
            if (_IdeaListAll == null || _IdeaListAll.Count == 0)
            {
                _IdeaListAll = _cntrIdea.GetByProject(Project.ID, UserToken.UserName, false);
                // Each reference and collection is loaded explicitly unless already loaded. The
                // four risk references are loaded before SetForeground is called, and
                // IdeaPackageIdea must be present for the PackagedIdeas filter below.
                foreach (Idea i in _IdeaListAll)
                {
                    // Load Risk
                    if (!_db.Entry(i).Reference(p => p.RiskTime).IsLoaded)
                    {
                        _db.Entry(i).Reference(p => p.RiskTime).Load();
                    }
                    if (!_db.Entry(i).Reference(p => p.RiskFunction).IsLoaded)
                    {
                        _db.Entry(i).Reference(p => p.RiskFunction).Load();
                    }
                    if (!_db.Entry(i).Reference(p => p.RiskCost).IsLoaded)
                    {
                        _db.Entry(i).Reference(p => p.RiskCost).Load();
                    }
                    if (!_db.Entry(i).Reference(p => p.RiskWeight).IsLoaded)
                    {
                        _db.Entry(i).Reference(p => p.RiskWeight).Load();
                    }
                    IdeaRiskController.SetForeground(i);
                    if (!_db.Entry(i).Reference(p => p.Status).IsLoaded)
                    {
                        _db.Entry(i).Reference(p => p.Status).Load();
                    }
                    if (!_db.Entry(i).Collection(p => p.IdeaItemsPre).IsLoaded)
                    {
                        _db.Entry(i).Collection(p => p.IdeaItemsPre).Load();
                    }
                    if (!_db.Entry(i).Collection(p => p.IdeaItemsPost).IsLoaded)
                    {
                        _db.Entry(i).Collection(p => p.IdeaItemsPost).Load();
                    }
                    if (!_db.Entry(i).Collection(p => p.IdeaRestrictions).IsLoaded)
                    {
                        _db.Entry(i).Collection(p => p.IdeaRestrictions).Load();
                    }
                    if (!_db.Entry(i).Collection(p => p.IdeaSeconds).IsLoaded)
                    {
                        _db.Entry(i).Collection(p => p.IdeaSeconds).Load();
                    }
                    if (!_db.Entry(i).Collection(p => p.IdeaPackageIdea).IsLoaded)
                    {
                        _db.Entry(i).Collection(p => p.IdeaPackageIdea).Load();
                    }

                }
            }

            if (PackagedIdeas)
            {
                ideaList = _IdeaListAll;
            } else
            {
                ideaList = _IdeaListAll.Where(i => i.IdeaPackageIdea.Count == 0).ToList();
            }

            // Risk mode and time period are written onto each idea before the sort, so
            // AdjustedResult is read with the current settings. Example: the pessimistic label
            // with TimeAmort false gives every idea Pessimistic and Lifecycle.
            foreach (Idea idea in ideaList)
            {
                if (CalcLogic == Texts.LBL_CONSERVATIVE)
                {
                    idea.CurrentRiskMode = Idea.RiskMode.Conservative;
                }
                else if (CalcLogic == Texts.LBL_PESSIMISTIC)
                {
                    idea.CurrentRiskMode = Idea.RiskMode.Pessimistic;
                }
                else
                {
                    idea.CurrentRiskMode = Idea.RiskMode.NoUncertainties;
                }

                if (TimeAmort)
                {
                    idea.CurrentTimePeriod = Idea.TimePeriod.Amortization;
                }
                else
                {
                    idea.CurrentTimePeriod = Idea.TimePeriod.Lifecycle;
                }
            }
            // Ascending order puts the lowest AdjustedResult first, and OnGeneratePackage takes
            // ideas from the front.
            ItemList = new ObservableCollection<Idea>(ideaList.OrderBy(i => i.AdjustedResult).ToList());
        }

        private bool CanGeneratePackage()
        {
            // Checks the full list, not the filtered ItemList, so with PackagedIdeas off and every
            // idea already packaged the command stays enabled and saves a package with no entries.
            return _IdeaListAll.Count() > 0;
        }

        private void OnGeneratePackage()
        {
            int iCount = 0;
            HashSet<string> ideaNumbers = new HashSet<string>();
            IdeaPackage package = new IdeaPackage
            {
                Name = PackageName,
                ProjectID = Project.ID
            };
            // The package is added before its links are built; all changes are written by the
            // single SaveChanges below.
            _cntrPackage.Add(package);

            foreach (Idea idea in ItemList)
            {
                // Stops once NumberOfIdeas distinct numbers are taken. Example: NumberOfIdeas 3
                // and numbers A, B, A, C, D in ItemList give A, B and C; the second A is skipped
                // without counting.
                if (iCount >= NumberOfIdeas)
                {
                    break;
                }
                if (!ideaNumbers.Contains(idea.Number))
                {
                    package.IdeaPackageIdea.Add(new IdeaPackageIdea
                    {
                        IdeaPackageID = package.ID,
                        IdeaID = idea.ID
                    });
                    ideaNumbers.Add(idea.Number);
                    iCount++;
                }
            }
            _db.SaveChanges();
            CreatedPackage = package;
            CloseDialog(true);
        }

        /// <summary>
        /// The remaining overrides are empty: this dialog has no editing, saving or row actions of
        /// its own.
        /// </summary>
        protected override void SaveChanges()
        {
        }

        protected override void RowDoubleClick()
        {
        }

        protected override void OK()
        {
        }

        protected override void Cancel()
        {
        }

        protected override void DeleteItems(List<Idea> selectedItems)
        {
        }

        protected override void ItemAdded()
        {
        }

        protected override void SwitchEditMode(ref bool bCancel)
        {
        }

        protected override void WindowClosing()
        {
        }
    }
}
