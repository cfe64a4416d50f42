/*
 * Shows the components of one BCF viewpoint in a modal dialog. A DataTable holds the rows, and a
 * DataGridView in virtual mode draws them by asking for each cell through CellValueNeeded.
 * ShowForm stores the viewpoint and creates the table columns. For orthographic or perspective
 * viewpoints it fills the rows and builds a summary label. If App_Interface reports a loaded list,
 * it then looks up each component's IFC type and element id. After that lookup, selecting grid
 * rows sends their GUIDs to App_Interface.SelectComponents. Clicking a column header replaces the
 * table with a sorted copy.
 */
using PRIVIVEX;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using BcfManagerResources;
namespace BCF_Manager
{
    /// <summary>
    /// Every method works on the dataTable and vpT fields, so each call of ShowForm needs a fresh
    /// instance of this dialog.
    /// </summary>
    class DlgIFCinfo : Form
    {
        #region Public Methods

        // Set language text to components
        public void TranslateCaptions()
        {
            // Captions come from Localization by key, so this call in the constructor overwrites
            // the designer's default texts.
            this.Text = "JaltaTra BCF Manager - " + Localization.GetText(Globals.GUI_VIEWPOINT_INFO);
            btnOk.Text = Localization.GetText(Globals.GUI_CLOSE);
            ifcGUID.HeaderText = Localization.GetText(Globals.GUI_COLUMN_IFC_GUID);
            ifcVisible.HeaderText = Localization.GetText(Globals.GUI_COLUMN_VISIBLE);
            ifcSelected.HeaderText = Localization.GetText(Globals.GUI_COLUMN_SELECTED);
            ifcColored.HeaderText = Localization.GetText(Globals.GUI_COLUMN_COLOR);
            ifcCategory.HeaderText = Localization.GetText(Globals.GUI_COLUMN_IFC_TYPE);
            btnCheckPresence.Text = Localization.GetText(Globals.GUI_CHECK_COMPONENTS);
            lblCopyIfcGuid.Text = Localization.GetText(Globals.GUI_LBL_IFC_GUID_COPY);
            lblCopyRevitId.Text = Localization.GetText(Globals.GUI_LBL_REVIT_ID_COPY);
        }

        #endregion Public Methods

        #region Private Fields

        /// <summary>
        /// Viewpoint set by ShowForm; LoadComponentList iterates its components, so it must be set
        /// before that call.
        /// </summary>
        private BC_ViewPoint vpT;

        /// <summary>
        /// Holds the current sort direction between header clicks; its default value is Ascending.
        /// </summary>
        private ListSortDirection direction;

        private DataGridViewColumn newColumn;
        private DataGridViewColumn oldColumn;

        /// <summary>
        /// var to remember last clicked column
        /// </summary>
        private DataGridViewColumn previousSortedColumn;

        /// <summary>
        /// Backing store for the virtual grid; SortDatatable replaces this reference with a sorted
        /// copy, so no other code should keep its own reference to the table.
        /// </summary>
        private DataTable dataTable = new DataTable();
        /// <summary>
        /// Only appended to, never reset, so LoadComponentList is expected to run once per
        /// instance.
        /// </summary>
        private string componentInfoString = "";

        /// <summary>
        /// Becomes true on the first GetElementInfo run; until then SelectionChanged does nothing,
        /// because the GUID-to-element lookup has not been done.
        /// </summary>
        private bool checkComponentsClicked = false;

        #endregion Private Fields

        #region Constructors

        public DlgIFCinfo()
        {
            InitializeComponent();
            // Scales the designer pixel sizes, e.g. s = 1.5 turns a row height of 18 into 27 and a
            // header height of 34 into 51.
            float s = IconHelper.GetResizeScale();
            dgvIFC.RowTemplate.Height = (int)(dgvIFC.RowTemplate.Height * s);
            dgvIFC.ColumnHeadersHeight = (int)(dgvIFC.ColumnHeadersHeight * s);
            foreach (DataGridViewColumn c in dgvIFC.Columns)
            {
                c.Width = (int)(c.Width * s);
            }
            TranslateCaptions();
            // In virtual mode the grid keeps no cell values, so dgvIFC_CellValueNeeded must supply
            // every value from dataTable by row index.
            dgvIFC.VirtualMode = true;
            dgvIFC.CellValueNeeded += new DataGridViewCellValueEventHandler(dgvIFC_CellValueNeeded);

            // The default direction is Ascending, so the first click on the GUID header toggles to
            // descending and is treated as a second click.
            previousSortedColumn = dgvIFC.Columns[0];   // default GUID is sorted at re-open

            // GetElementInfo still runs from ShowForm when App_Interface reports a loaded list,
            // even with this button hidden.
            btnCheckPresence.Visible = false;   // _v 7 changed: not checking from external file anymore

            //2024-12-24: find more than 1 selected element
            dgvIFC.MultiSelect = true;
        }

        #endregion Constructors

        #region Public Methods

        // Shows the dialog
        public void ShowForm(ref BC_ViewPoint vp)
        {
            // The ref parameter is only read; the dialog keeps this reference to work on.
            vpT = vp;
            // Runs before the null check so that CellValueNeeded and GetElementInfo always find
            // the named columns, even when no viewpoint is given.
            SetupIssuelist();
            if (vp != null)
            {
                uint Type = vpT.GetProjectionType();
                string projectionType = vpT.GetProject().GetProjectionTypeLabelByIndex(Type);
                string lablecamerainfo = "";
                switch (vpT.GetProjectionType())
                {
                    // Only camera viewpoints (1 or 2) fill the grid; for a drawing (3) or any
                    // other value the table stays empty.
                    case 1: // orthographic
                    case 2: // perspective
                        LoadComponentList();
                        lablecamerainfo = ((vpT.GetProjectionType() == 1 ? Localization.GetText(Globals.TEXT_VIEWPOINT_INFO_ORTHO_CAM) : Localization.GetText(Globals.TEXT_VIEWPOINT_INFO_PERSP_CAM)) + ": " + componentInfoString);
                        break;

                    case 3: // drawing
                        lablecamerainfo = Localization.GetText(Globals.TEXT_VIEWPOINT_INFO_2D, vpT.GetDrawingViewportClient(), vpT.GetDrawingViewportViewName());
                        break;

                    default:
                        lablecamerainfo = Localization.GetText(Globals.TEXT_VIEWPOINT_INFO_NO_CAMERA);
                        break;
                }

                lblInfo1.Text = lablecamerainfo;
                // disable the button to check if we don't have a model
                if (!App_Interface.hasModel || dgvIFC.Rows.Count == 0)
                {
                    // Rows.Count reflects the RowCount set at the end of LoadComponentList, so a
                    // viewpoint with no components leaves the button disabled.
                    btnCheckPresence.Enabled = false;
                }
            }
            else
            {
                btnCheckPresence.Enabled = false;
                lblInfo1.Text = Localization.GetText(Globals.TEXT_VIEWPOINT_INFO_NO_VIEWPOINT);
            }

            if (App_Interface.IsListLoaded())
            {
                GetElementInfo();
            }
            // Modal; this call returns only when the dialog is closed, e.g. by btnOk, whose
            // DialogResult is Cancel.
            this.ShowDialog();
        }

        #endregion Public Methods

        #region Private Methods

        // Setup the columns for the listbox
        private void SetupIssuelist()
        {
            // These names must match the grid column Names, because dgvIFC_CellValueNeeded reads
            // row[column name]. The "color" column has no grid column and only sets each row's
            // text color.
            dataTable.Columns.Add(new DataColumn("ifcGUID", typeof(string)));
            dataTable.Columns.Add(new DataColumn("RevitId", typeof(string)));
            dataTable.Columns.Add(new DataColumn("ifcVisible", typeof(string)));
            dataTable.Columns.Add(new DataColumn("ifcSelected", typeof(string)));
            dataTable.Columns.Add(new DataColumn("ifcColored", typeof(string)));
            dataTable.Columns.Add(new DataColumn("ifcCategory", typeof(string)));
            dataTable.Columns.Add(new DataColumn("color", typeof(Color)));
        }

        //event handler for selectionchanged, to select/highlight corresponding Revit element
        private void dgvIFC_SelectionChanged(object sender, EventArgs e)
        {
            if (checkComponentsClicked)
            {
                // The guard matters because ClearSelection in GetElementInfo and DlgIFCinfo_Shown
                // also raises this event, with zero selected rows.
                if (dgvIFC.Rows.Count > 0 && dgvIFC.SelectedRows.Count > 0)
                {
                    // The text boxes show only the first selected row, while every selected row's
                    // GUID goes to SelectComponents.
                    String currGUID = dgvIFC.SelectedRows[0].Cells["ifcGUID"].Value.ToString();
                    txtIFCguid.Text = currGUID;
                    txtRevitId.Text = dgvIFC.SelectedRows[0].Cells["RevitId"].Value.ToString();
                    List<string> selectedUIDs = new List<String>();
                    foreach (DataGridViewRow o in dgvIFC.SelectedRows)
                    {
                        selectedUIDs.Add(o.Cells["ifcGUID"].Value.ToString());
                    }
                    App_Interface.SelectComponents(selectedUIDs);
                }
            }
        }

        // Loads the list of all components in the viewpoint
        private void LoadComponentList()
        {
            uint visibleComponents = 0;
            uint selectedComponents = 0;
            uint coloredComponents = 0;
            uint numberOfComponents = vpT.GetNumberOfComponentsInSource();
            // Always true, so every component gets a row.
            bool fillTable = true;
            dgvIFC.Visible = fillTable;
            lblCopyIfcGuid.Visible = fillTable;
            txtIFCguid.Visible = fillTable;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Clears the rows but keeps the columns that SetupIssuelist created.
                dataTable.Rows.Clear();

                try
                {
                    if (numberOfComponents > 0)
                    {
                        string vis = "✔";

                        // The do-while reads a component before testing, which is why it only runs
                        // when the count is above zero.
                        vpT.MoveComponentIteratorToFirst();
                        BC_Component curComp = vpT.GetComponent();
                        do
                        {
                            if (fillTable)
                            {
                                //add an entry to the table to fill the grid
                                DataRow row = dataTable.NewRow();
                                row["ifcGUID"] = curComp.GetIfcGlobalId();
                                row["ifcVisible"] = curComp.IsVisible() ? vis : "";
                                row["ifcSelected"] = curComp.IsSelected() ? vis : "";
                                row["ifcColored"] = string.IsNullOrEmpty(curComp.GetColor()) ? "" : vis;
                                // Shows a placeholder until GetElementInfo puts the real IFC type
                                // here.
                                row["ifcCategory"] = Localization.GetText(Globals.TEXT_NOT_CHECKED);
                                row["color"] = Color.Black;
                                dataTable.Rows.Add(row);
                            }
                            if (curComp.IsVisible())
                            {
                                visibleComponents++;
                            }
                            if (curComp.IsSelected())
                            {
                                selectedComponents++;
                            }
                            if (!string.IsNullOrEmpty(curComp.GetColor()))
                            {
                                coloredComponents++;
                            }
                        } while (vpT.MoveComponentIteratorToNext());
                    }
                }
                catch (Exception ee)
                {
                    // An exception during iteration stops the loop, but the rows added so far stay
                    // and are still counted below.
                    Globals.HandleException(ee);
                }
            }
            catch (Exception e)
            {
                Globals.HandleException(e);
            }
            // Set after filling so that the grid asks for exactly one row per table row.
            dgvIFC.RowCount = dataTable.Rows.Count;

            uint numComp = vpT.GetNumberOfComponentsInSource();
            componentInfoString += numComp.ToString() + " ";
            // Picks the singular or plural word. For example, 12 components with 10 visible, 2
            // selected, none colored, 1 clipping plane and 0 lines gives "12 components, 10
            // visible, 2 selected, 0 colored, 1 clipping plane, 0 lines" in the current language.
            if (numComp == 1)
            {
                componentInfoString += Localization.GetText(Globals.TEXT_COMPONENT_LC_S);
            }
            else
            {
                componentInfoString += Localization.GetText(Globals.TEXT_COMPONENT_LC_P);
            }
            componentInfoString += ", " + visibleComponents.ToString() + " " + Localization.GetText(Globals.TEXT_VISIBLE_LC) + ", " +
                                   selectedComponents.ToString() + " " + Localization.GetText(Globals.TEXT_SELECTED_LC) + ", " +
                                   coloredComponents.ToString() + " " + Localization.GetText(Globals.TEXT_COLORED_LC) + ", " +
                                   vpT.GetNumberOfClippingPlanes().ToString() + " ";
            if (vpT.GetNumberOfClippingPlanes() == 1)
            {
                componentInfoString += Localization.GetText(Globals.TEXT_CLIPPING_PLANE_LC_S);
            }
            else
            {
                componentInfoString += Localization.GetText(Globals.TEXT_CLIPPING_PLANE_LC_P);
            }
            componentInfoString += ", " + vpT.GetNumberOfLines().ToString() + " ";
            if (vpT.GetNumberOfLines() == 1)
            {
                componentInfoString += Localization.GetText(Globals.TEXT_LINE_LC_S);
            }
            else
            {
                componentInfoString += Localization.GetText(Globals.TEXT_LINE_LC_P);
            }
            Cursor.Current = Cursors.Default;
        }

        // button press that calls GetElementInfo to check info of components in the grid
        private void btnCheckPresence_Click(object sender, EventArgs e)
        {
            GetElementInfo();
        }

        // this function actually checks presence and find out the dataRow info
        private void GetElementInfo()
        {
            Cursor.Current = Cursors.WaitCursor;
            foreach (DataRow row in dataTable.Rows)
            {
                // An empty or null type means App_Interface did not find the GUID; that row shows
                // the not-found text in red.
                string componentIfcType = App_Interface.GetComponentIfcType(row["ifcGUID"].ToString());
                Color componentColor = Color.Black;
                // check if we have a result. TextComponentNotFound with red color IF NOT
                if (string.IsNullOrEmpty(componentIfcType))
                {
                    componentIfcType = Localization.GetText(Globals.TEXT_COMPONENT_NOT_FOUND);
                    componentColor = Color.Red;
                }
                row["ifcCategory"] = componentIfcType;
                row["color"] = componentColor;
                // now full IFC item Id
                String componentRevitId = App_Interface.GetIfcElementId(row["ifcGUID"].ToString());
                row["RevitId"] = componentRevitId;
            }
            // The values live only in dataTable, so the grid must be invalidated to ask for cells
            // again and repaint the new text and colors.
            dgvIFC.Invalidate();
            dgvIFC.ClearSelection();
            Cursor.Current = Cursors.Default;
            // The flag makes sure the handler is added only on the first run; repeated runs just
            // refresh the rows.
            if (checkComponentsClicked == false)
            {
                checkComponentsClicked = true;
                dgvIFC.SelectionChanged += new System.EventHandler(dgvIFC_SelectionChanged);
            }
        }

        private void dgvIFC_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit = dgvIFC.HitTest(e.X, e.Y);
            // A RowIndex of -1 means a header hit. A ColumnIndex of 0 or more leaves out the
            // top-left corner cell, so only column header clicks sort.
            if (hit.RowIndex == -1 && hit.ColumnIndex >= 0 && hit.ColumnIndex < dgvIFC.ColumnCount)
            {
                //Virtual DataGrid can't sort the bound datatable data
                //BUT it will let you do your own sort of the bound data table
                this.Cursor = Cursors.WaitCursor;
                SortDatatable(dgvIFC, ref dataTable, hit.ColumnIndex, ref direction, ref newColumn, ref oldColumn, ref previousSortedColumn);
                this.Cursor = Cursors.Default;
            }
        }

        private void dgvIFC_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Skips requests for rows past the end of the table, for example while RowCount and
            // the table briefly differ in size.
            if (e.RowIndex > dataTable.Rows.Count - 1)
                return;
            DataRow row = dataTable.Rows[e.RowIndex];
            var colName = dgvIFC.Columns[e.ColumnIndex].Name;
            e.Value = row[colName];
            // The row's text color follows the "color" column: black by default, red for
            // components not found.
            dgvIFC.Rows[e.RowIndex].DefaultCellStyle.ForeColor = (Color)row["color"];
        }

        private void dgvIFC_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Reports formatting or value errors through the program's common exception handler
            // instead of the grid's default error dialog.
            Globals.HandleException(e.Exception);
        }

        public static void SortDatatable(
            DataGridView dgv,
            ref DataTable dataTable,
            int iColumnIndex,
            ref ListSortDirection direction,
            ref DataGridViewColumn newColumn,
            ref DataGridViewColumn oldColumn,
            ref DataGridViewColumn previousSortedColumn)
        {
            // The new direction depends on the last sorted column: the same column while ascending
            // becomes descending, and any other click becomes ascending. For example, clicking
            // Type twice gives "ifcCategory asc", then "ifcCategory desc".
            newColumn = dgv.Columns[iColumnIndex];
            oldColumn = previousSortedColumn;

            if (oldColumn != null)
            {
                if (oldColumn == newColumn && direction == ListSortDirection.Ascending)
                {    // toggle sort direction
                    direction = ListSortDirection.Descending;
                }
                else
                {
                    direction = ListSortDirection.Ascending; // sort asc for new column
                    oldColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
                }
            }
            else
            {
                direction = ListSortDirection.Ascending;
            }
            previousSortedColumn = newColumn;

            string direc = (direction == ListSortDirection.Ascending ? " asc" : " desc");
            // Selection is cleared because the row indices will point at different records once
            // the sorted table replaces the old one.
            dgv.ClearSelection();

            DataView dv = dataTable.DefaultView;
            // All table columns are strings, so the sort is by text: a RevitId of "10" sorts
            // before "9".
            dv.Sort = newColumn.Name.ToString() + direc;
            // ToTable copies the rows in view order into a new table; because the ref parameter is
            // reassigned, the caller's field now holds the sorted copy that CellValueNeeded
            // indexes.
            dataTable = dv.ToTable();

            dgv.Invalidate();
        }

        private void DlgIFCinfo_Shown(object sender, EventArgs e)
        {
            // Clears the selection and current cell so that no row starts out highlighted and no
            // first row is sent to SelectComponents.
            dgvIFC.ClearSelection();
            dgvIFC.CurrentCell = null;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Frees the designer container's components, then lets the Form base release its own
            // resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Private Methods

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.btnCheckPresence = new System.Windows.Forms.Button();
            this.lblCopyIfcGuid = new System.Windows.Forms.Label();
            this.txtIFCguid = new System.Windows.Forms.TextBox();
            this.dgvIFC = new System.Windows.Forms.DataGridView();
            this.ifcGUID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.revitId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ifcVisible = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ifcSelected = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ifcColored = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ifcCategory = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txtRevitId = new System.Windows.Forms.TextBox();
            this.lblCopyRevitId = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblCam = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvIFC)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInfo1
            // 
            this.lblInfo1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblInfo1, 2);
            this.lblInfo1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInfo1.Location = new System.Drawing.Point(6, 6);
            this.lblInfo1.Margin = new System.Windows.Forms.Padding(3);
            this.lblInfo1.MaximumSize = new System.Drawing.Size(750, 0);
            this.lblInfo1.Name = "lblInfo1";
            this.lblInfo1.Size = new System.Drawing.Size(750, 25);
            this.lblInfo1.TabIndex = 0;
            this.lblInfo1.Text = "info1";
            // 
            // btnCheckPresence
            // 
            this.btnCheckPresence.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCheckPresence.Location = new System.Drawing.Point(6, 690);
            this.btnCheckPresence.Name = "btnCheckPresence";
            this.btnCheckPresence.Size = new System.Drawing.Size(291, 33);
            this.btnCheckPresence.TabIndex = 5;
            this.btnCheckPresence.Text = "Check components";
            this.btnCheckPresence.UseVisualStyleBackColor = true;
            this.btnCheckPresence.Click += new System.EventHandler(this.btnCheckPresence_Click);
            // 
            // lblCopyIfcGuid
            // 
            this.lblCopyIfcGuid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCopyIfcGuid.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblCopyIfcGuid.Location = new System.Drawing.Point(6, 583);
            this.lblCopyIfcGuid.Name = "lblCopyIfcGuid";
            this.lblCopyIfcGuid.Size = new System.Drawing.Size(508, 52);
            this.lblCopyIfcGuid.TabIndex = 3;
            this.lblCopyIfcGuid.Text = "IFC GUID (to copy)";
            this.lblCopyIfcGuid.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtIFCguid
            // 
            this.txtIFCguid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtIFCguid.Location = new System.Drawing.Point(520, 593);
            this.txtIFCguid.Name = "txtIFCguid";
            this.txtIFCguid.ReadOnly = true;
            this.txtIFCguid.Size = new System.Drawing.Size(338, 31);
            this.txtIFCguid.TabIndex = 4;
            // 
            // dgvIFC
            // 
            this.dgvIFC.AllowUserToAddRows = false;
            this.dgvIFC.AllowUserToDeleteRows = false;
            this.dgvIFC.AllowUserToResizeRows = false;
            this.dgvIFC.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvIFC.CausesValidation = false;
            this.dgvIFC.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvIFC.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dgvIFC.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvIFC.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvIFC.ColumnHeadersHeight = 34;
            this.dgvIFC.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvIFC.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ifcGUID,
            this.revitId,
            this.ifcVisible,
            this.ifcSelected,
            this.ifcColored,
            this.ifcCategory});
            this.tableLayoutPanel1.SetColumnSpan(this.dgvIFC, 2);
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvIFC.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvIFC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvIFC.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgvIFC.Location = new System.Drawing.Point(6, 62);
            this.dgvIFC.MultiSelect = false;
            this.dgvIFC.Name = "dgvIFC";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvIFC.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvIFC.RowHeadersVisible = false;
            this.dgvIFC.RowHeadersWidth = 62;
            this.dgvIFC.RowTemplate.Height = 18;
            this.dgvIFC.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvIFC.ShowCellErrors = false;
            this.dgvIFC.ShowRowErrors = false;
            this.dgvIFC.Size = new System.Drawing.Size(852, 518);
            this.dgvIFC.TabIndex = 1;
            this.dgvIFC.SelectionChanged += new System.EventHandler(this.dgvIFC_SelectionChanged);
            this.dgvIFC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgvIFC_MouseDown);
            // 
            // ifcGUID
            // 
            dataGridViewCellStyle4.Format = "N0";
            dataGridViewCellStyle4.NullValue = null;
            this.ifcGUID.DefaultCellStyle = dataGridViewCellStyle4;
            this.ifcGUID.FillWeight = 35.90664F;
            this.ifcGUID.HeaderText = "IFC GUID";
            this.ifcGUID.MinimumWidth = 8;
            this.ifcGUID.Name = "ifcGUID";
            this.ifcGUID.ReadOnly = true;
            this.ifcGUID.Width = 146;
            // 
            // revitId
            // 
            this.revitId.HeaderText = "RevitId";
            this.revitId.MinimumWidth = 8;
            this.revitId.Name = "revitId";
            this.revitId.Width = 50;
            // 
            // ifcVisible
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.NullValue = null;
            this.ifcVisible.DefaultCellStyle = dataGridViewCellStyle5;
            this.ifcVisible.FillWeight = 143.7071F;
            this.ifcVisible.HeaderText = "Visible";
            this.ifcVisible.MinimumWidth = 8;
            this.ifcVisible.Name = "ifcVisible";
            this.ifcVisible.ReadOnly = true;
            this.ifcVisible.Width = 55;
            // 
            // ifcSelected
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ifcSelected.DefaultCellStyle = dataGridViewCellStyle6;
            this.ifcSelected.FillWeight = 242.6295F;
            this.ifcSelected.HeaderText = "Selected";
            this.ifcSelected.MinimumWidth = 8;
            this.ifcSelected.Name = "ifcSelected";
            this.ifcSelected.ReadOnly = true;
            this.ifcSelected.Width = 55;
            // 
            // ifcColored
            // 
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ifcColored.DefaultCellStyle = dataGridViewCellStyle7;
            this.ifcColored.HeaderText = "Color";
            this.ifcColored.MinimumWidth = 8;
            this.ifcColored.Name = "ifcColored";
            this.ifcColored.ReadOnly = true;
            this.ifcColored.Width = 55;
            // 
            // ifcCategory
            // 
            this.ifcCategory.HeaderText = "Type";
            this.ifcCategory.MinimumWidth = 8;
            this.ifcCategory.Name = "ifcCategory";
            this.ifcCategory.ReadOnly = true;
            this.ifcCategory.Width = 162;
            // 
            // txtRevitId
            // 
            this.txtRevitId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRevitId.Location = new System.Drawing.Point(520, 645);
            this.txtRevitId.Name = "txtRevitId";
            this.txtRevitId.ReadOnly = true;
            this.txtRevitId.Size = new System.Drawing.Size(338, 31);
            this.txtRevitId.TabIndex = 8;
            // 
            // lblCopyRevitId
            // 
            this.lblCopyRevitId.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCopyRevitId.Location = new System.Drawing.Point(6, 635);
            this.lblCopyRevitId.Name = "lblCopyRevitId";
            this.lblCopyRevitId.Size = new System.Drawing.Size(508, 52);
            this.lblCopyRevitId.TabIndex = 7;
            this.lblCopyRevitId.Text = "Revit ID (to copy)";
            this.lblCopyRevitId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.Controls.Add(this.lblInfo1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnCheckPresence, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.txtRevitId, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnOk, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.txtIFCguid, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblCopyRevitId, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.dgvIFC, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblCam, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblCopyIfcGuid, 0, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(3);
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(864, 729);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOk.Location = new System.Drawing.Point(756, 690);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(102, 33);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "&Close";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // lblCam
            // 
            this.lblCam.AutoSize = true;
            this.lblCam.Location = new System.Drawing.Point(6, 34);
            this.lblCam.Name = "lblCam";
            this.lblCam.Size = new System.Drawing.Size(153, 25);
            this.lblCam.TabIndex = 9;
            this.lblCam.Text = "Debug Cam Info: ";
            this.lblCam.Visible = false;
            // 
            // DlgIFCinfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(864, 729);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = BcfManagerResources.Resources.Icon;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(871, 330);
            this.Name = "DlgIFCinfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Viewpoint info";
            this.Shown += new System.EventHandler(this.DlgIFCinfo_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dgvIFC)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Designer component container that Dispose releases; null here because no such components
        /// are created.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Receives the localized summary built by ShowForm, wrapped at a width of 750 by its
        /// MaximumSize.
        /// </summary>
        private System.Windows.Forms.Label lblInfo1;
        private System.Windows.Forms.Button btnCheckPresence;
        private System.Windows.Forms.Label lblCopyIfcGuid;
        private System.Windows.Forms.TextBox txtIFCguid;
        /// <summary>
        /// The designer sets MultiSelect to false, but the constructor turns it on afterwards so
        /// several rows can be selected.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvIFC;
        private System.Windows.Forms.DataGridViewTextBoxColumn ifcGUID;
        /// <summary>
        /// The grid column is named "revitId" while the table column is "RevitId"; CellValueNeeded
        /// relies on DataTable column lookup by name, which ignores case when there is no exact
        /// match.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn revitId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ifcVisible;
        private System.Windows.Forms.DataGridViewTextBoxColumn ifcSelected;
        private System.Windows.Forms.DataGridViewTextBoxColumn ifcColored;
        private System.Windows.Forms.DataGridViewTextBoxColumn ifcCategory;
        private System.Windows.Forms.TextBox txtRevitId;
        private System.Windows.Forms.Label lblCopyRevitId;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnOk;
        /// <summary>
        /// Hidden by the designer and never written by the code here.
        /// </summary>
        private System.Windows.Forms.Label lblCam;

        #endregion Windows Form Designer generated code
    }
}
