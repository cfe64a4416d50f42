/*
 * View model behind the WPF IDS specifications palette. Generated HTML, connection state and the
 * selected specification set id pass straight through to the IDSPaletteModel given to the
 * constructor, and raise no change notification here. The remaining properties live in local
 * fields and call ViewModelBase's OnPropertyChanged. Most setters notify only on a real change,
 * which keeps two-way bindings from looping. SelectedIDSModelIndex, both image sources and
 * IsFilteredByModelSelection notify on every set.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data;
using System.Security.Principal;         //get client login
using System.Collections;
using System.Windows.Forms;              // for Timer

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.ApplicationServices;

using Application = Autodesk.Revit.ApplicationServices.Application;         // For those methods using .NET Filter abstract class, there are two definitions with the same name Application.
using View = Autodesk.Revit.DB.View;
using System.Windows.Controls.Primitives;
#endregion

namespace BCF_Manager
{
    internal class IDSPaletteViewModel : ViewModelBase
    {
        private readonly IDSPaletteModel _model;
        private System.Windows.Media.ImageSource _cloudImageSource;
        private System.Windows.Media.ImageSource _modelSelectionImageSource;
        private bool _isModelSelectionButtonEnabled = false;
        private IDSModelIndex _selectedIDSModelIndex = null;
        private IEnumerable<string> _filterByIFCClasses = Array.Empty<string>();
        private bool _isSearchTextEnabled = false;
        private string _filterBySearchText = null;
        private string _filterResultInfoText = null;
        private IReadOnlyList<IDSSpecificationSet> _IDSSpecificationSets;
        private bool _modelSearchToggleEnabled = false;
        private bool _isFilteredByModelSelection = false;

        /// <summary>
        /// The same model goes to the base class and is kept here for the pass-through properties.
        /// </summary>
        public IDSPaletteViewModel(IDSPaletteModel model) : base(model)
        {
            _model = model;
        }

        /// <summary>
        /// Both accessors forward to the model, and no PropertyChanged is raised here.
        /// </summary>
        public string GeneratedHTML
        {
            set { _model.SetGeneratedHTML(value); }
            get { return _model.GeneratedHTML(); }
        }

        /// <summary>
        /// Evaluated on each read; this class raises no change notification for it.
        /// </summary>
        public bool IsConnected => _model.IsConnected();

        public IDSModelIndex SelectedIDSModelIndex
        {
            set
            {
                _selectedIDSModelIndex = value;
                OnPropertyChanged(nameof(SelectedIDSModelIndex));
            }
            get => _selectedIDSModelIndex;
        }

        public System.Windows.Media.ImageSource CloudIconSource
        {
            get => _cloudImageSource;
            set { _cloudImageSource = value; OnPropertyChanged("CloudIconSource"); }
        }
        public System.Windows.Media.ImageSource ModelSelectionImageSource
        {
            get => _modelSelectionImageSource;
            set { _modelSelectionImageSource = value; OnPropertyChanged("ModelSelectionImageSource"); }
        }

        /// <summary>
        /// Constant Visible, so elements bound to it always stay shown.
        /// </summary>
        public Visibility IsHostedByRevit => Visibility.Visible;

        public IReadOnlyList<IDSSpecificationSet> IDSSpecificationSets
        {
            get => _IDSSpecificationSets;
            set
            {
                // Compares references, so a new list with the same items still notifies, while
                // setting the same instance again does not.
                if (_IDSSpecificationSets == value)
                    return;
                _IDSSpecificationSets = value;
                OnPropertyChanged("IDSSpecificationSets");
            }
        }
        /// <summary>
        /// Forwards to the model without raising a change notification.
        /// </summary>
        public long SelectedIDSSpecificationSetId
        {
            set => _model.SetSelectedIDSSpecificationSetId(value);
            get => _model.SelectedIDSSpecificationSetId();
        }
        public bool ModelSearchToggleEnabled
        {
            get => _modelSearchToggleEnabled;
            set
            {
                if (_modelSearchToggleEnabled != value)
                {
                    _modelSearchToggleEnabled = value;
                    OnPropertyChanged(nameof(ModelSearchToggleEnabled));
                }
            }
        }
        public bool HasSelectionInModel
        {
            get => _isModelSelectionButtonEnabled;
            set { if (_isModelSelectionButtonEnabled != value) { _isModelSelectionButtonEnabled = value; OnPropertyChanged(nameof(HasSelectionInModel)); } }
        }

        public bool IsSearchByTextEnabled
        {
            get => _isSearchTextEnabled;
            set { if (_isSearchTextEnabled != value) { _isSearchTextEnabled = value; OnPropertyChanged(nameof(IsSearchByTextEnabled)); } }
        }

        public bool IsFilteredByModelSelection
        { 
            get => _isFilteredByModelSelection; 
            set { _isFilteredByModelSelection = value; OnPropertyChanged(nameof(IsFilteredByModelSelection)); }
        }

        public IEnumerable<string> FilterByIFCClasses
        {
            set
            {
                // Null is stored as an empty array, so the getter never returns null.
                IEnumerable<string> cleanValue = value ?? Array.Empty<string>();
                // Sorted copies are compared, so order is ignored: {IfcWall, IfcDoor} after
                // {IfcDoor, IfcWall} raises nothing. Duplicates still count, so {IfcWall, IfcWall}
                // differs from {IfcWall}.
                if (!_filterByIFCClasses.OrderBy(c => c).SequenceEqual(cleanValue.OrderBy(c => c)))
                {
                    _filterByIFCClasses = cleanValue;
                    OnPropertyChanged(nameof(FilterByIFCClasses));
                }
            }
            get => _filterByIFCClasses;
        }
        public string FilterBySearchText
        {
            set { if (_filterBySearchText != value) { _filterBySearchText = value; OnPropertyChanged(nameof(FilterBySearchText)); } }
            // A null field reads as empty, yet setting null after "" still notifies, because the
            // setter compares raw field values.
            get => _filterBySearchText ?? string.Empty;
        }
        public string FilterResultInfoText
        {
            set { if (_filterResultInfoText != value) { _filterResultInfoText = value; OnPropertyChanged(nameof(FilterResultInfoText)); } }
            // Same null-to-empty reading and raw-value comparison as FilterBySearchText.
            get => _filterResultInfoText ?? string.Empty;
        }
    }
}
