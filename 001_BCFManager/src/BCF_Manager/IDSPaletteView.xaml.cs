/*
 * Shows IDS specifications as generated HTML in a hosted WPF web browser, and filters and
 * highlights them by rewriting two style elements inside the loaded page. The constructor picks a
 * text map, either localized or built-in English, and passes it to the HTML generator and the
 * palette model. View-model property changes are routed by OnViewModelPropertyChanged to
 * navigation, reloading of specification sets, filtering or selection highlighting. Filtering asks
 * the controller's query system which specifications fail a shared IDSQueryParameter and hides
 * their CSS classes. Main-dialog connect, disconnect and synchronize events reach the controller
 * between Loaded and Unloaded, and each newly loaded page gets the styles reapplied and a click
 * hook.
 */
using BcfManagerResources;
using PRIVIVEX;
using PRIVIVEX.Constants;
using PRIVIVEX.Controllers.Mapping;
using MSHTML;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Localization = PRIVIVEX.Localization;

namespace BCF_Manager
{
    public partial class IDSPaletteView : UserControl
    {
        /// <summary>
        /// Configures the hosted browser: no context menu, script errors suppressed, DPI-aware
        /// flags; built once in the constructor and only kept as a reference afterwards.
        /// </summary>
        private readonly WPFWebBrowserHostUIHandler _webBrowserUIHandler;
        /// <summary>
        /// Palette model built from the chosen text map; the controller, view model and query
        /// system all read from this one instance.
        /// </summary>
        private readonly IDSPaletteModel            _paletteModel;
        /// <summary>
        /// DataContext of the control; its PropertyChanged events drive almost every refresh in
        /// OnViewModelPropertyChanged.
        /// </summary>
        private readonly IDSPaletteViewModel        _viewModel;
        private readonly IDSPaletteController       _controller;
        /// <summary>
        /// Produces the HTML and the CSS class names and element ids; style rules written into the
        /// page must use its names to match the generated markup.
        /// </summary>
        private readonly IDSToHTMLGenerator         _htmlGenerator;
        /// <summary>
        /// One query object reused for every filter pass; OnFilterByParameterChanged overwrites
        /// only the parts named by its flags, so the other part keeps its previous value.
        /// </summary>
        private readonly IDSQueryParameter          _filterParameter;

        /// <summary>
        /// Two-letter language codes compared against Globals.sLanguage; any other language gets
        /// the built-in English text map.
        /// </summary>
        private readonly string[]                       _supportedPaletteLanguages = { "en", "de", "es", "fr", "nl", "pt" };
        /// <summary>
        /// Documents that already carry the click handler, so a repeated load-completed event for
        /// the same document does not attach it twice.
        /// </summary>
        private readonly IList<HTMLDocument>            _onClickDocuments          = new List<HTMLDocument>();
        /// <summary>
        /// While true, IDSBrowser_OnLoadCompleted returns at once and neither restyles nor hooks
        /// the page.
        /// </summary>
        private          bool                           _IDSBrowser_OnLoadCompleted_Suspended;

        /// <summary>
        /// Percentage zoom before display scaling; SetZoom changes it, and ApplyZoomLevel reads the
        /// scaled value.
        /// </summary>
        private int _zoomBase = 100;
        /// <summary>
        /// Scales the base by the icon resize factor and truncates, e.g. 125 at scale 1.25 gives
        /// 156.25, sent as 156.
        /// </summary>
        private int ZoomLevel => (int)(_zoomBase * IconHelper.GetResizeScale());

        internal IDSPaletteViewModel ViewModel => _viewModel;
        /// <summary>
        /// Declared for subscribers outside this class; nothing shown here raises it.
        /// </summary>
        public event EventHandler OnDisconnected;

        public IDSPaletteView()
        {
            // Any failure during setup is swallowed, so the readonly fields after the failing step
            // stay null; later handlers such as OnSelectionChanged check for that.
            try
            {
                InitializeComponent();

                // Supported language: every template comes from Localization; otherwise the fixed
                // English map is used.
                var localizations = _supportedPaletteLanguages.Contains(Globals.sLanguage)
                                        ? InitializeLocalization()
                                        : InitializeDefaultLocalization();

                _webBrowserUIHandler = new WPFWebBrowserHostUIHandler(IDSBrowser)
                {
                    IsWebBrowserContextMenuEnabled = false,
                    ScriptErrorsSuppressed         = true,
                    Flags                          = HostUIFlags.DPI_AWARE,
                };

                JaltaTraLogo.Source = BcfManagerResources.Resources.JaltaTra_logo.ToImageSource();
                JaltaTraLogo.ToolTip = VersionGlobals.sDisplayCopyRight;
                SearchByModelSelection.ToolTip = Localization.GetText(Globals.GUI_TLTP_IDS_FILTER_BY_ELEMENT_SELECTION);

                // The generator, model, controller and view model share the same text map, and the
                // view model wraps the model, so this order of construction must hold.
                _htmlGenerator        = new IDSToHTMLGenerator(localizations);
                IDSSpecificatinSetSelectLabel.Text = Localization.GetText(Globals.GUI_LBL_IDS_PALETTE_SPECIFICATIONSET_SELECT);
                _paletteModel         = new IDSPaletteModel(localizations);
                _controller           = new IDSPaletteController(_paletteModel, Localization.GetText(Globals.GUI_IDS_PALETTE_DISCONNECTED));
                _viewModel            = new IDSPaletteViewModel(_paletteModel);
                _filterParameter      = new IDSQueryParameter();

                // The PropertyChanged hook is attached last, after DataContext is set, so no
                // handler runs against a half-built object graph.
                DataContext = _viewModel;
                _viewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
            catch (Exception)
            {
                // Eat exception here, we don't want to break whole GUI if the IDS browser fails for some reason
            }

            // Subscribed outside the try so model selection tracking is registered even when setup
            // failed; OnSelectionChanged returns early if the view model is missing.
            ApplicationCommand.SelectionChanged += OnSelectionChanged;
        }

        /// <summary>
        /// Built-in English templates keyed like the localized map; {VALUE} and {OPERATOR} stay as
        /// placeholders in the text for whatever receives the map. One entry, the required
        /// predefined type, is still read from Localization here.
        /// </summary>
        private LocalizationMap InitializeDefaultLocalization()
        {
            return new LocalizationMap
            {
                { Globals.TEMPLATE_IDS_LABEL_DESCRIPTION, "Description" },
                { Globals.TEMPLATE_IDS_LABEL_APPLICABILITY, "Applicability" },
                { Globals.TEMPLATE_IDS_LABEL_REQUIREMENTS, "Requirements" },

                { Globals.TEMPLATE_IDS_APPLICABILITY_ALL_ELEMENTS, "All elements" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_ENTITY, "of entity {VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_ENTITY_PREDEFINED_TYPE, "of predefined type {VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_OPERATOR, "and" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_ATTRIBUTE, "with the attribute {VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_ATTRIBUTE_VALUE, "having value {VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_ATTRIBUTE_OPERATOR_VALUE, "having value {OPERATOR}{VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PROPERTY_SET, "of property set {VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PROPERTY, "with a property {VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PROPERTY_VALUE, "with value {VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PROPERTY_OPERATOR_VALUE, "with value {OPERATOR}{VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_CLASSIFICATION, "of classification" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_CLASSIFICATION_SYSTEM, "from system {VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_CLASSIFICATION_VALUE, "of classification {VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_CLASSIFICATION_OPERATOR_VALUE, "of classification {OPERATOR}{VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_MATERIAL, "of material {VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_MATERIAL_OPERATOR_VALUE, "of material {OPERATOR}{VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PARTOF_AGGREGATES, "part of {VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PARTOF_GROUP, "assigned to the group {VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PARTOF_SPATIAL, "contained in {VALUE}" },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PARTOF_NESTS, "nested in {VALUE}" },

                { Globals.TEMPLATE_IDS_REQUIREMENTS_OPERATOR, "and" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_START, "must have" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_ENTITY, "an entity {VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_ENTITY_PREDEFINED_TYPE, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_ENTITY_PREDEFINED_TYPE) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_ATTRIBUTE, "an attribute {VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_ATTRIBUTE_VALUE, "having value {VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_ATTRIBUTE_OPERATOR_VALUE, "having value {OPERATOR}{VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PROPERTY, "with a property {VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PROPERTY_SET, "a property set {VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PROPERTY_VALUE, "with value {VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PROPERTY_OPERATOR_VALUE, "with value {OPERATOR}{VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_CLASSIFICATION_SYSTEM, "from system {VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_CLASSIFICATION_VALUE, "a classification {VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_CLASSIFICATION_OPERATOR_VALUE, "a classification {OPERATOR}{VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_CLASSIFICATION, "a classification" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_MATERIAL, "a material {VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_MATERIAL_OPERATOR_VALUE, "a material {OPERATOR}{VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PARTOF_AGGREGATES, "part of {VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PARTOF_GROUP, "assigned to the group {VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PARTOF_SPATIAL, "contained in {VALUE}" },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PARTOF_NESTS, "nested in {VALUE}" },

                { Globals.TEMPLATE_IDS_OPERATOR_IS, "is" },
                { Globals.TEMPLATE_IDS_OPERATOR_IS_DEFINED, "is defined" },
                { Globals.TEMPLATE_IDS_OPERATOR_ONE_OF, "one of" },

                { Globals.TEMPLATE_IDS_UNSUPPORTED_FACET, "This specification contains an unsupported facet." },
            };
        }

        /// <summary>
        /// Same keys as the default map, each value looked up through Localization.GetText with the
        /// key itself, so both maps expose an identical key set.
        /// </summary>
        private LocalizationMap InitializeLocalization()
        {
            return new LocalizationMap
            {
                { Globals.TEMPLATE_IDS_LABEL_DESCRIPTION, Localization.GetText(Globals.TEMPLATE_IDS_LABEL_DESCRIPTION) },
                { Globals.TEMPLATE_IDS_LABEL_APPLICABILITY, Localization.GetText(Globals.TEMPLATE_IDS_LABEL_APPLICABILITY) },
                { Globals.TEMPLATE_IDS_LABEL_REQUIREMENTS, Localization.GetText(Globals.TEMPLATE_IDS_LABEL_REQUIREMENTS) },

                { Globals.TEMPLATE_IDS_APPLICABILITY_ALL_ELEMENTS, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_ALL_ELEMENTS) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_ENTITY, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_ENTITY) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_ENTITY_PREDEFINED_TYPE, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_ENTITY_PREDEFINED_TYPE) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_OPERATOR, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_OPERATOR) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_ATTRIBUTE, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_ATTRIBUTE) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_ATTRIBUTE_VALUE, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_ATTRIBUTE_VALUE) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_ATTRIBUTE_OPERATOR_VALUE, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_ATTRIBUTE_OPERATOR_VALUE) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PROPERTY_SET, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_PROPERTY_SET) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PROPERTY, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_PROPERTY) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PROPERTY_VALUE, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_PROPERTY_VALUE) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PROPERTY_OPERATOR_VALUE, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_PROPERTY_OPERATOR_VALUE) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_CLASSIFICATION, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_CLASSIFICATION) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_CLASSIFICATION_SYSTEM, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_CLASSIFICATION_SYSTEM) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_CLASSIFICATION_VALUE, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_CLASSIFICATION_VALUE) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_CLASSIFICATION_OPERATOR_VALUE, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_CLASSIFICATION_OPERATOR_VALUE) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_MATERIAL, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_MATERIAL) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_MATERIAL_OPERATOR_VALUE, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_MATERIAL_OPERATOR_VALUE) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PARTOF_AGGREGATES, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_PARTOF_AGGREGATES) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PARTOF_GROUP, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_PARTOF_GROUP) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PARTOF_SPATIAL, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_PARTOF_SPATIAL) },
                { Globals.TEMPLATE_IDS_APPLICABILITY_PARTOF_NESTS, Localization.GetText(Globals.TEMPLATE_IDS_APPLICABILITY_PARTOF_NESTS) },

                { Globals.TEMPLATE_IDS_REQUIREMENTS_OPERATOR, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_OPERATOR) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_START, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_START) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_ENTITY, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_ENTITY) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_ENTITY_PREDEFINED_TYPE, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_ENTITY_PREDEFINED_TYPE) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_ATTRIBUTE, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_ATTRIBUTE) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_ATTRIBUTE_VALUE, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_ATTRIBUTE_VALUE) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_ATTRIBUTE_OPERATOR_VALUE, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_ATTRIBUTE_OPERATOR_VALUE) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PROPERTY, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_PROPERTY) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PROPERTY_SET, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_PROPERTY_SET) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PROPERTY_VALUE, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_PROPERTY_VALUE) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PROPERTY_OPERATOR_VALUE, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_PROPERTY_OPERATOR_VALUE) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_CLASSIFICATION_SYSTEM, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_CLASSIFICATION_SYSTEM) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_CLASSIFICATION_VALUE, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_CLASSIFICATION_VALUE) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_CLASSIFICATION_OPERATOR_VALUE, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_CLASSIFICATION_OPERATOR_VALUE) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_CLASSIFICATION, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_CLASSIFICATION) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_MATERIAL, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_MATERIAL) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_MATERIAL_OPERATOR_VALUE, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_MATERIAL_OPERATOR_VALUE) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PARTOF_AGGREGATES, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_PARTOF_AGGREGATES) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PARTOF_GROUP, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_PARTOF_GROUP) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PARTOF_SPATIAL, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_PARTOF_SPATIAL) },
                { Globals.TEMPLATE_IDS_REQUIREMENTS_PARTOF_NESTS, Localization.GetText(Globals.TEMPLATE_IDS_REQUIREMENTS_PARTOF_NESTS) },

                { Globals.TEMPLATE_IDS_OPERATOR_IS, Localization.GetText(Globals.TEMPLATE_IDS_OPERATOR_IS) },
                { Globals.TEMPLATE_IDS_OPERATOR_IS_DEFINED, Localization.GetText(Globals.TEMPLATE_IDS_OPERATOR_IS_DEFINED) },
                { Globals.TEMPLATE_IDS_OPERATOR_ONE_OF, Localization.GetText(Globals.TEMPLATE_IDS_OPERATOR_ONE_OF) },

                { Globals.TEMPLATE_IDS_UNSUPPORTED_FACET, Localization.GetText(Globals.TEMPLATE_IDS_UNSUPPORTED_FACET) },
            };
        }

        /// <summary>
        /// Runs on every model selection change and updates whether a selection exists and whether
        /// the selection-search toggle may be used.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_viewModel == null)
            {
                return;
            }

            // A filter taken from an earlier selection no longer fits the new one, so its IFC
            // class list is emptied.
            if (_viewModel.IsFilteredByModelSelection)
            {
                _viewModel.FilterByIFCClasses = Array.Empty<string>();
            }

            _viewModel.HasSelectionInModel = e.GetSelectedElements().Count > 0;
            // The toggle needs both a non-empty selection and a live connection; the IsConnected
            // branch of OnViewModelPropertyChanged recomputes the same expression from the other
            // side.
            _viewModel.ModelSearchToggleEnabled = _viewModel.HasSelectionInModel && _viewModel.IsConnected;
        }

        /// <summary>
        /// Null until the browser has loaded a document; the two style getters below guard with ?.
        /// and then return null as well.
        /// </summary>
        private MSHTML.HTMLDocument IDSDocument => (MSHTML.HTMLDocument)IDSBrowser.Document;
        /// <summary>
        /// Style element whose text holds the display:none rules written by
        /// OnFilterByParameterChanged.
        /// </summary>
        private IHTMLElement        FilterIDSStyle    => IDSDocument?.getElementById(_htmlGenerator.GetFilterStylesId());
        /// <summary>
        /// Style element whose text holds the highlight rules for the selected specification.
        /// </summary>
        private IHTMLElement        SelectionIDSStyle => IDSDocument?.getElementById(_htmlGenerator.GetSelectionStylesId());

        /// <summary>
        /// Only stores the base value; the browser zoom changes when ApplyZoomLevel is next called.
        /// </summary>
        public void SetZoom(int zoom)
        {
            _zoomBase = zoom;
        }

        /// <summary>
        /// Writes highlight CSS for the selected specification's class into the selection style
        /// element and scrolls that element into view; with no selection it clears the rules. Any
        /// exception, e.g. from a page not yet loaded, is ignored.
        /// </summary>
        private void UpdateModelSpecificationSelection()
        {
            try
            {
                var selectedIndex = _viewModel.SelectedIDSModelIndex;
                if (selectedIndex != null)
                {
                    var cssClassName = _htmlGenerator.GetClassNameFor(selectedIndex);
                    var selectionBG = _htmlGenerator.GetSelectionBgColor();
                    var selectionText = _htmlGenerator.GetSelectionTextColor();

                    var selectionApplicability = _htmlGenerator.GetSelectionApplicabilityColor();
                    var selectionRequirement = _htmlGenerator.GetSelectionRequirementColor();
                    var applicabilityClass = _htmlGenerator.GetApplicabilityClassName();
                    var requirementClass = _htmlGenerator.GetRequirementClassName();

                    // Three rules: background and text colour on the selected class, and separate
                    // colours for its direct applicability and requirement children; braces are
                    // doubled to emit literal CSS braces.
                    var css = $".{cssClassName} {{ " +
                              $"    background-color: {selectionBG};" +
                              $"    color: {selectionText};" +
                              $"}} " +
                              $".{cssClassName} > .{applicabilityClass} {{ " +
                              $"    color: {selectionApplicability};" +
                              $"}} " +
                              $".{cssClassName} > .{requirementClass} {{ " +
                              $"    color: {selectionRequirement};" +
                              $"}} ";

                    // Without the style element, i.e. before the generated page has loaded,
                    // nothing is written; IDSBrowser_OnLoadCompleted calls this method again once
                    // the page exists.
                    if (SelectionIDSStyle != null)
                    {
                        SelectionIDSStyle.innerText = css;
                        // The generated markup uses the index's string form as the element id, the
                        // same value GetClassNameFor turns into a class.
                        var element = IDSDocument?.getElementById(selectedIndex.ToString());
                        element.scrollIntoView(Type.Missing);
                    }
                }
                else if (SelectionIDSStyle != null)
                {
                    SelectionIDSStyle.innerText = string.Empty;
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// A set id of -1 is mapped to set 0, e.g. (-1, 4) selects IDSModelIndex(0, 4); assigning
        /// the view model property triggers the highlight through OnViewModelPropertyChanged.
        /// </summary>
        public void SelectModelSpecification(int specificationSetId, int specificationId)
        {
            int spSetId = specificationSetId == -1 ? 0 : specificationSetId;
            _viewModel.SelectedIDSModelIndex = new IDSModelIndex(spSetId, specificationId);
        }

        public void OnProjectConnected(object sender, EventArgs e)
        {
            _controller.ConnectedToProject(true);
        }

        public void OnProjectDisconnected(object sender, EventArgs e)
        {
            _controller.ConnectedToProject(false);
        }

        public void OnProjectSynchronized(object sender, EventArgs e)
        {
            _controller.Synchronize();
        }

        /// <summary>
        /// Subscribes to the main dialog events paired with the unsubscribes in
        /// IDSPaletteView_OnUnloaded, so repeated load/unload cycles do not stack handlers.
        /// </summary>
        private void IDSPalette_OnLoaded(object sender, RoutedEventArgs e)
        {
            DlgMain.Instance.Connected    += OnProjectConnected;
            DlgMain.Instance.Disconnected += OnProjectDisconnected;
            DlgMain.Instance.Synchronized += OnProjectSynchronized;

            // Starts with the grey selection-search icon; the ModelSearchToggleEnabled branch
            // swaps it once the toggle state changes.
            _viewModel.ModelSelectionImageSource = BcfManagerResources.Resources.IDS_ModelSelection_Button_Gray_20.ToImageSource();

            // Brings the controller in line with the current online state, since connect events
            // may have fired before this view existed.
            _controller.ConnectedToProject(Globals.mDataModel.IsOnlineMode());
            UpdateModelSpecificationSelection();

            OnFilterByParameterChanged();
        }

        private void IDSPaletteView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            DlgMain.Instance.Connected    -= OnProjectConnected;
            DlgMain.Instance.Disconnected -= OnProjectDisconnected;
            DlgMain.Instance.Synchronized -= OnProjectSynchronized;
        }

        /// <summary>
        /// Central dispatcher: each view-model property maps to the page or filter refresh it
        /// requires.
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IDSPaletteViewModel.GeneratedHTML):
                    // A browser without a window handle cannot navigate yet, so the HTML change is
                    // dropped here.
                    if (IDSBrowser.Handle == IntPtr.Zero)
                    {
                        return;
                    }

                    // Empty HTML keeps the current page; the filter is still recomputed below.
                    if (_viewModel.GeneratedHTML != string.Empty)
                    {
                        // Navigation completes asynchronously; IDSBrowser_OnLoadCompleted
                        // reapplies filter and selection styles to the new page.
                        IDSBrowser.NavigateToString(_viewModel.GeneratedHTML);
                    }
                    
                    OnFilterByParameterChanged();

                    break;

                case nameof(IDSPaletteViewModel.IsConnected):
                    _viewModel.CloudIconSource = _viewModel.IsConnected ? BcfManagerResources.Resources.Icon_CloudOnline_24.ToImageSource() : BcfManagerResources.Resources.Icon_CloudOffline_24.ToImageSource();
                    _viewModel.IsSearchByTextEnabled = _viewModel.IsConnected;
                    _viewModel.ModelSearchToggleEnabled = _viewModel.IsConnected && _viewModel.HasSelectionInModel;

                    // A connection change reloads the specification sets, which in turn sets
                    // SelectedIDSSpecificationSetId and reaches the branch below.
                    LoadIDSSpecificationSets();
                    OnFilterByParameterChanged();

                    break;

                // A new set invalidates both filters, so the search box, the text and IFC class
                // filters and the model-selection flag are all reset before refiltering.
                case nameof(IDSPaletteViewModel.SelectedIDSSpecificationSetId):
                    _controller.IDSSpecificationSetSelected();

                    SearchText.Text = string.Empty;
                    _viewModel.FilterBySearchText    = string.Empty;
                    _viewModel.FilterByIFCClasses    = Array.Empty<string>();
                    _viewModel.IsFilteredByModelSelection = false;

                    OnFilterByParameterChanged();

                    break;

                case nameof(IDSPaletteViewModel.FilterByIFCClasses):
                case nameof(IDSPaletteViewModel.FilterBySearchText):
                    // Only the changed filter part is copied into _filterParameter; the other part
                    // keeps the value from the previous pass.
                    var isFilterByIFCClasses  = e.PropertyName == nameof(IDSPaletteViewModel.FilterByIFCClasses);
                    var isFilterBySearchText  = e.PropertyName == nameof(IDSPaletteViewModel.FilterBySearchText);
                    OnFilterByParameterChanged(isFilterByIFCClasses, isFilterBySearchText);
                    break;

                case nameof(IDSPaletteViewModel.SelectedIDSModelIndex):
                    UpdateModelSpecificationSelection();
                    break;

                case nameof(IDSPaletteViewModel.ModelSearchToggleEnabled):
                    // Picks the coloured or grey button image to match the toggle state.
                    _viewModel.ModelSelectionImageSource = _viewModel.ModelSearchToggleEnabled
                                                               ? BcfManagerResources.Resources.IDS_ModelSelection_Button_20.ToImageSource()
                                                               : BcfManagerResources.Resources.IDS_ModelSelection_Button_Gray_20.ToImageSource();
                    break;
            }
        }

        private void JaltaTraLogo_OnClick(object sender, RoutedEventArgs e)
        {
            // Records the click, then opens the configured address through the shell; a failure to
            // start it goes to Globals.HandleException.
            SharedAnalytics.TrackEvent("Miscellaneous", "JaltaTra logo");
            var uri = Globals.TEXT_URL_JALTATRA_COM;

            try
            {
                Process.Start(new ProcessStartInfo(uri) { UseShellExecute = true });
            }
            catch (Exception exception)
            {
                Globals.HandleException(exception);
            }
        }

        /// <summary>
        /// Walks up from the clicked element through its parents until one has an id or BODY is
        /// reached, and returns true in every case.
        /// </summary>
        private bool OnClickHTMLDocumentEventHandler(IHTMLEventObj e)
        {
            var nextElement = e.srcElement;
            var elementId = nextElement.id;

            while (nextElement != null && elementId == null)
            {
                if (nextElement.tagName.ToUpperInvariant() == "BODY")
                {
                    break;
                }

                nextElement = nextElement.parentElement;
                elementId = nextElement?.id;
            }

            return true;
        }

        /// <summary>
        /// A new page is loaded: unless suspended, the filter and selection styles go into it, and
        /// its clicks reach OnClickHTMLDocumentEventHandler, hooked once per document.
        /// </summary>
        private void IDSBrowser_OnLoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            if (_IDSBrowser_OnLoadCompleted_Suspended)
            {
                return;
            }

            OnFilterByParameterChanged();
            UpdateModelSpecificationSelection();

            // Documents are compared against the hooked list, so a page reloaded into the same
            // document object gets no second click handler.
            var document = IDSDocument;
            if (document != null && !_onClickDocuments.Contains(document))
            {
                ((HTMLDocumentEvents2_Event)document).onclick += OnClickHTMLDocumentEventHandler;
                _onClickDocuments.Add(document);
            }
        }

        /// <summary>
        /// Reads the browser's private _axIWebBrowser2 field by reflection and calls ExecWB on it
        /// dynamically with the scaled ZoomLevel as both input and by-ref output.
        /// </summary>
        public void ApplyZoomLevel()
        {
            var axIwebBrowser2 = IDSBrowser.GetType()
                                           .GetField("_axIWebBrowser2", BindingFlags.NonPublic | BindingFlags.Instance)
                                           .GetValue(IDSBrowser);

            if (axIwebBrowser2 != null)
            {
                int zoomLevel = ZoomLevel;
                dynamic dy__axIWebBrowser2 = axIwebBrowser2;
                dy__axIWebBrowser2.ExecWB(63, 2, zoomLevel, ref zoomLevel);
            }
        }

        /// <summary>
        /// Raises the element-selection filter request only when none is pending, so repeated
        /// clicks do not queue it twice.
        /// </summary>
        private void SearchByModelSelection_OnClick(object sender, RoutedEventArgs e)
        {
            if (!App_Interface.FilterByElementSelectionEvent.IsPending)
            {
                App_Interface.FilterByElementSelectionEvent?.Raise();
            }
        }

        /// <summary>
        /// Fills the view model with every set the palette model reports, then selects the first
        /// set's id, or leaves -1 when there are none.
        /// </summary>
        public void LoadIDSSpecificationSets()
        {
            // Resetting to -1 first makes the final assignment a change from -1 even when the
            // first set was already selected, so its branch in OnViewModelPropertyChanged runs
            // again.
            _viewModel.SelectedIDSSpecificationSetId = -1;

            var specificationSets = new List<IDSSpecificationSet>();
            for (uint i = 0; i < _paletteModel.GetSpecificationSetCount(); i++)
            {
                var specificationSet = new IDSSpecificationSet();
                // The model fills the supplied instance, so a fresh object is created for each
                // index.
                _paletteModel.GetSpecificationSetAt(i, specificationSet);
                specificationSets.Add(specificationSet);
            }

            long selectedIdSpecificationSetId = -1;
            if (specificationSets.Count > 0)
            {
                selectedIdSpecificationSetId = specificationSets.First().Id;
            }

            _viewModel.IDSSpecificationSets = specificationSets;
            _viewModel.SelectedIDSSpecificationSetId  = selectedIdSpecificationSetId;
        }

        /// <summary>
        /// Recomputes which specifications to hide and the result text; both flags default to true,
        /// so plain calls refresh both the IFC class and the text part of the query.
        /// </summary>
        private void OnFilterByParameterChanged(bool isFilterByIFCClasses = true, bool isFilterBySearchText = true)
        {
            // Offline, only the info text is cleared; the filter style element keeps whatever
            // rules it already has.
            if (!_viewModel.IsConnected)
            {
                _viewModel.FilterResultInfoText = string.Empty;
                return;
            }

            var filterResultInfoText = string.Empty;

            try
            {
                // The query works on the combo box position, not on SelectedIDSSpecificationSetId.
                _filterParameter.SetIdx = (uint)IDSSpecificatinSetSelect.SelectedIndex;

                if (isFilterByIFCClasses)
                {
                    _filterParameter.IfcClassNames.Clear();
                    // Duplicate class names are dropped; an empty list clears the model-selection
                    // flag.
                    foreach (var cn in _viewModel.FilterByIFCClasses.Distinct())
                    {
                        _filterParameter.IfcClassNames.Add(cn);
                    }

                    _viewModel.IsFilteredByModelSelection = _filterParameter.IfcClassNames.Count > 0;
                }

                if (isFilterBySearchText)
                {
                    _filterParameter.SearchText = _viewModel.FilterBySearchText;
                }

                var templateLabel = Localization.GetText(Globals.GUI_LBL_IDS_TEXT_IS_UNFILTERED);
                var querySystem  = _controller.GetQuerySystem();
                var specificationCount  = querySystem.GetSpecificationCountOf(_paletteModel, _filterParameter.SetIdx);
                var filterMatchesCount = specificationCount;
                // With no filter active, all hide rules are removed and the count stays at the
                // full total.
                if (_filterParameter.IsEmpty())
                {
                    FilterIDSStyle.innerText = string.Empty;
                }
                else
                {
                    // NotMatches returns the specifications that fail the query; each gets a
                    // display:none rule for its class, one rule per line.
                    var matchedSpecificationsIndices = querySystem.NotMatches(_paletteModel, _filterParameter);
                    var classNames = matchedSpecificationsIndices.Select(mi => _htmlGenerator.GetClassNameFor(mi))
                                                                 .Select(cn => "." + cn + " { display: none; }");

                    FilterIDSStyle.innerText = string.Join("\r\n", classNames);
                    
                    // Shown count is total minus hidden, e.g. 10 specifications with 3 hidden
                    // gives 7.
                    filterMatchesCount = specificationCount - (uint)matchedSpecificationsIndices.Count;

                    var hasIfcClassFilter = _filterParameter.IfcClassNames.Count > 0;
                    var hasTextFilter     = !string.IsNullOrEmpty(_filterParameter.SearchText);

                    // The label and analytics events depend on which filter parts are set; with
                    // only an IFC class filter the generic filtered label is used.
                    if (hasIfcClassFilter && hasTextFilter)
                    {
                        templateLabel = Localization.GetText(Globals.GUI_LBL_IDS_TEXT_IS_FILTERED_BY_TEXT_AND_CLASS);
                        SharedAnalytics.TrackEvent("IDS", "PaletteFilteredModelSelection");
                        SharedAnalytics.TrackEvent("IDS", "PaletteFilteredTextSearch");
                    }
                    else if (hasTextFilter)
                    {
                        templateLabel = Localization.GetText(Globals.GUI_LBL_IDS_TEXT_IS_FILTERED_BY_TEXT);
                        SharedAnalytics.TrackEvent("IDS", "PaletteFilteredTextSearch");
                    }
                    else
                    {
                        templateLabel = Localization.GetText(Globals.GUI_LBL_IDS_TEXT_IS_FILTERED);
                        SharedAnalytics.TrackEvent("IDS", "PaletteFilteredModelSelection");
                    }
                }

                // The label template receives the shown count as argument 0 and the total as
                // argument 1, e.g. 7 and 10.
                filterResultInfoText = string.Format(templateLabel, filterMatchesCount, specificationCount);
            }
            catch (Exception)
            {
                // ignored
            }

            _viewModel.FilterResultInfoText = filterResultInfoText;
        }

        /// <summary>
        /// Typing does not filter; only Enter commits the trimmed box text to the view model, which
        /// triggers the text branch of OnViewModelPropertyChanged.
        /// </summary>
        private void SearchText_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                _viewModel.FilterBySearchText = SearchText.Text.Trim();
            }
        }
    }
}
