using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using Dbasic.DesignControls;
using Dbasic.Other;

namespace Dbasic
{
    public partial class frmDesign : System.Windows.Forms.Form, IDesignControl
    {
        /// <summary>
        /// Bit values, so that a horizontal edge can be ORed with a vertical one. Move alone means
        /// a drag. A press near the bottom-middle edge gives Move|Down = 17, which mMouseMove
        /// treats as a height resize, because its drag branch tests for exactly Move.
        /// </summary>
        public enum MouseMode
        {
            Move = 1,
            Left = 2,
            Right = 4,
            Up = 8,
            Down = 16
        }

        /// <summary>
        /// Static, so toggling the SIP line carries over to every design window opened later.
        /// OnPaint draws it 80 pixels above the bottom of the screen area.
        /// </summary>
        private static bool blnSipLine = true;

        //**************************************************************************
        //Variable Declarations
        //**************************************************************************
        private static string[] events = new string[] { 
            "Close", "KeyPress (specialKey)",
            "MouseDown (x,y)", "MouseMove (x,y)", "MouseUp (x,y)", "Show" };

        /// <summary>
        /// Static and shared by all design windows. Every snap subtracts value % gridSize, so a
        /// value of 1 turns snapping off. mnuSnapToGrid switches between 1 and oldGridSize.
        /// </summary>
        public static int gridSize = 5; //snap to 5 pixels by default in design view.
        /// <summary>
        /// Snapshot of one control's edges relative to the rubber-band start point, made by
        /// BuildCorners and tested on each mouse move. x1 and x2 are the left and right edges minus
        /// the press X, and y1 and y2 are the top and bottom edges minus the press Y.
        /// </summary>
        public class ControlPosition
        {
            public Control Control;
            public int x1, x2, y1, y2; //the X,Y offsets from 2 corners:(0,0) and (width,height)
            public bool inside; //will be true when the control is in the bounding rectangle while the mouse is down.
            public ControlPosition(Control control, int x1, int x2, int y1, int y2)
            {
                this.Control = control;
                this.x1 = x1;
                this.x2 = x2;
                this.y1 = y1;
                this.y2 = y2;
            }
        }
        /// <summary>
        /// Remembers the chosen grid size while snapping is off, so that re-enabling it restores
        /// the value. SharedNew copies it into gridSize, so each new window starts snapped.
        /// </summary>
        private static int oldGridSize = 5;

        //************ Private variables ************************
        private MenuItem mnuEvents;
        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private MenuItem mnuDeleteControl;
        private MenuItem mnuDeleteForm;
        private MenuItem mnuDuplicate;
        private Button btnNext;
        private System.Windows.Forms.MenuItem mnuSnapToGrid;
        public System.Windows.Forms.TextBox txtFontColor;
        private MainMenu mainMenu1;
        private MenuItem menuItem1;
        public MenuItem menuItem2;
        private MenuItem mnuButton;
        private MenuItem mnuTextBox;
        private Label label1;
        public System.Windows.Forms.TextBox txtName;
        public System.Windows.Forms.TextBox txtFontSize;
        private Label label6;
        public System.Windows.Forms.TextBox txtColor;
        private Button btnOK;
        public System.Windows.Forms.TextBox txtData;
        public System.Windows.Forms.Label lblData;
        public System.Windows.Forms.CheckBox chkChecked;
        public System.Windows.Forms.TextBox txtImage;
        public System.Windows.Forms.CheckBox chkEnable;
        public System.Windows.Forms.CheckBox chkVisible;
        public System.Windows.Forms.TextBox txtText;
        private MenuItem mnuCombo;
        private MenuItem mnuPanel;
        private MenuItem mnuChangeParent;
        private MenuItem mnuRadioBtn;
        private MenuItem mnuCheckBox;
        public System.Windows.Forms.Label lblText;
        private MenuItem mnuImage;
        private MenuItem mnuLabel;
        private System.Windows.Forms.MenuItem mnuTimer;
        private ColorDialog colorDialog1;
        private Button btnColor;
        private Button btnFontColor;
        private MenuItem mnuHelp;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem mnuMenu;
        private MenuItem mnuBringToFront;
        private MenuItem menuItem4;
        private MenuItem mnuSendToBack;
        private ContextMenu contextMenu1;
        private MenuItem menuItem5;
        private MenuItem menuItem6;
        private MenuItem menuItem7;
        private MenuItem menuItem8;
        private MenuItem menuItem9;
        private MenuItem menuItem10;
        private MenuItem mnuOpenDialog;
        private MenuItem mnuSaveDialog;
        private MenuItem mnuListBox;
        private MenuItem mnuDateTime;
        public System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtHeight;
        private System.Windows.Forms.TextBox txtWidth;
        private System.Windows.Forms.TextBox txtLeft;
        private System.Windows.Forms.TextBox txtTop;
        private MenuItem mnuNumUpDown;
        private Panel panel1;
        private MenuItem mnuGridSize;
        private MenuItem menuItem11;
        private MenuItem mnuSipLine;
        public System.Windows.Forms.Button btnImage;
        public System.Windows.Forms.Label lblImage;
        private OpenFileDialog openImageFile;
        private MenuItem mnuImageList;
        private MenuItem mnuArrayList;
        private MenuItem mnuImageButton;
        public System.Windows.Forms.Label label4;
        public System.Windows.Forms.ComboBox cmbImageMode;
        private MenuItem mnuTable;
        private MenuItem mnuScreenSize;
        private MenuItem menuItem12;
        private MenuItem mnuMoveForm;
        private Panel pnlProperties;

        private string nameVal;
        /// <summary>
        /// Main window. Its textBox1 holds the program code that Event_Click appends to and
        /// ChangeName rewrites.
        /// </summary>
        private Form1 form1;
        /// <summary>
        /// The control whose values the properties panel shows. It is null only between a delete or
        /// the end of a multi-selection and the next assignment, and mnuProperties_Click must not
        /// run while it is null.
        /// </summary>
        private IDesignControl activeControl;
        /// <summary>
        /// Empty for a form that has never been saved, which makes Save and DeleteForm skip
        /// removing an old block from the page text.
        /// </summary>
        private string oldName;//used when the form name has changed.

        private bool enabledVal;
        private bool visibleVal;
        private Font fontVal;
        /// <summary>
        /// Outline colour of the screen area in OnPaint. It is set through PenColor: red while the
        /// form is active, black otherwise.
        /// </summary>
        private Pen pen;

        /// <summary>
        /// Holds the control's bounds from before the current move step, so the area it left can be
        /// repainted.
        /// </summary>
        private Rectangle mouseMoveRect; //used for invalidating speeding up moves
        public Bitmap bgdImage;
        public bool picMode = false; //if true, use image for background.
        /// <summary>
        /// Image file name only, without a folder. LoadPicture combines it with CRunner.b4pDir, and
        /// ToString writes it quoted into the addform line.
        /// </summary>
        private string picFile;

        /// <summary>
        /// The whole source image is drawn into destRect, which spans the screen area, so the
        /// picture is stretched to the screen size.
        /// </summary>
        private Rectangle srcRect;
        private Rectangle destRect;

        /// <summary>
        /// Every design control on this form, with this form at index 0 (SharedNew adds it first).
        /// Each control is inserted right after its parent, so Save writes parents before their
        /// children and BuildDesigner can rebuild them in that order.
        /// </summary>
        public ArrayList alControls;
        /// <summary>
        /// The addmenuitem lines of this form, starting with "\r\n". Save strips those two
        /// characters and writes the lines after the controls.
        /// </summary>
        public string menuText;
        /// <summary>
        /// Set by any edit. frmDesign_Closing asks whether to keep changes only when this is true.
        /// Delete Form and Move Form clear it so that closing skips the question.
        /// </summary>
        public bool saveChanges = false;
        private SolidBrush redBrush = new SolidBrush(Color.Red);
        /// <summary>
        /// Set by Change Parent. The next ActiveControl assignment, a click on the new parent,
        /// reparents it (or the whole selection) and clears it.
        /// </summary>
        private IDesignControl movingControl;
        /// <summary>
        /// The code page whose designer text this window reads and writes. Moving the form replaces
        /// it.
        /// </summary>
        private CCodePage page;
        /// <summary>
        /// Lower-cased identifiers taken from the other forms' designer text. Only the keys matter,
        /// and NextAvailableName refuses any of them.
        /// </summary>
        public Hashtable htNames = new Hashtable();
        /// <summary>
        /// Matches identifier-like words (a letter, then letters, digits or underscores).
        /// FindAllNames uses it to collect names already in use.
        /// </summary>
        private Regex regexNames = new Regex("\\b[a-zA-Z][a-zA-Z_0-9]*", RegexOptions.Compiled);
        /// <summary>
        /// Filled by BuildCorners on a press over the empty form and cleared on release. It lets
        /// each mouse move test every control against the band without recomputing positions.
        /// </summary>
        private ArrayList alControlsCorners = new ArrayList();

        //multiselect
        private bool blnMouseDown;
        /// <summary>
        /// Rubber-band start point, in form coordinates. rX1 and rY1 follow the pointer, and rWidth
        /// and rHeight are the signed distance between them. The mouse-up handler resets them to
        /// zero.
        /// </summary>
        public int rX0, rY0;
        public int rWidth, rHeight;
        public int rX1, rY1;
        /// <summary>
        /// Controls in the current group selection. With two or more, drags move the whole group
        /// and the panel edits every member.
        /// </summary>
        private ArrayList alSelectedControls = new ArrayList();
        /// <summary>
        /// True while Ctrl is held. Set in MyKeyDown, and cleared by any key release in
        /// frmDesign_KeyUp.
        /// </summary>
        private bool blnCtrlDown;
        /// <summary>
        /// Backing field of MultiSelect. btnCancel writes it directly to force the setter to run
        /// again.
        /// </summary>
        private bool blnMultiSelect;

        /// <summary>
        /// Builds the design window: a Controls menu with one item per control type, an Events menu
        /// that LoadEvents fills per control, a Tools menu whose Move Form To submenu SharedNew
        /// fills, and a context menu that reuses the same handlers. The minimum and maximum sizes
        /// are equal, so the window cannot be resized by hand; SetScreenSize unlocks and relocks
        /// them. KeyPreview lets the form see key presses first, which is how blnCtrlDown tracks
        /// Ctrl.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuArrayList = new System.Windows.Forms.MenuItem();
            this.mnuButton = new System.Windows.Forms.MenuItem();
            this.mnuDateTime = new System.Windows.Forms.MenuItem();
            this.mnuCheckBox = new System.Windows.Forms.MenuItem();
            this.mnuCombo = new System.Windows.Forms.MenuItem();
            this.mnuImage = new System.Windows.Forms.MenuItem();
            this.mnuImageButton = new System.Windows.Forms.MenuItem();
            this.mnuImageList = new System.Windows.Forms.MenuItem();
            this.mnuLabel = new System.Windows.Forms.MenuItem();
            this.mnuListBox = new System.Windows.Forms.MenuItem();
            this.mnuNumUpDown = new System.Windows.Forms.MenuItem();
            this.mnuOpenDialog = new System.Windows.Forms.MenuItem();
            this.mnuPanel = new System.Windows.Forms.MenuItem();
            this.mnuRadioBtn = new System.Windows.Forms.MenuItem();
            this.mnuSaveDialog = new System.Windows.Forms.MenuItem();
            this.mnuTable = new System.Windows.Forms.MenuItem();
            this.mnuTextBox = new System.Windows.Forms.MenuItem();
            this.mnuTimer = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.mnuMenu = new System.Windows.Forms.MenuItem();
            this.mnuEvents = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuDuplicate = new System.Windows.Forms.MenuItem();
            this.mnuChangeParent = new System.Windows.Forms.MenuItem();
            this.mnuDeleteControl = new System.Windows.Forms.MenuItem();
            this.mnuSnapToGrid = new System.Windows.Forms.MenuItem();
            this.mnuGridSize = new System.Windows.Forms.MenuItem();
            this.mnuScreenSize = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.mnuDeleteForm = new System.Windows.Forms.MenuItem();
            this.mnuMoveForm = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.mnuBringToFront = new System.Windows.Forms.MenuItem();
            this.mnuSendToBack = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.mnuSipLine = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.pnlProperties = new System.Windows.Forms.Panel();
            this.cmbImageMode = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnImage = new System.Windows.Forms.Button();
            this.btnFontColor = new System.Windows.Forms.Button();
            this.btnColor = new System.Windows.Forms.Button();
            this.txtData = new System.Windows.Forms.TextBox();
            this.lblData = new System.Windows.Forms.Label();
            this.chkChecked = new System.Windows.Forms.CheckBox();
            this.txtImage = new System.Windows.Forms.TextBox();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.lblText = new System.Windows.Forms.Label();
            this.btnNext = new System.Windows.Forms.Button();
            this.txtFontColor = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtColor = new System.Windows.Forms.TextBox();
            this.txtFontSize = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtText = new System.Windows.Forms.TextBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtLeft = new System.Windows.Forms.TextBox();
            this.txtTop = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.txtWidth = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lblImage = new System.Windows.Forms.Label();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.openImageFile = new System.Windows.Forms.OpenFileDialog();
            this.pnlProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
															   this.menuItem2,
															   this.mnuEvents,
															   this.menuItem1,
															   this.mnuHelp});
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 0;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																	   this.mnuArrayList,
																	   this.mnuButton,
																	   this.mnuDateTime,
																	   this.mnuCheckBox,
																	   this.mnuCombo,
																	   this.mnuImage,
																	   this.mnuImageButton,
																	   this.mnuImageList,
																	   this.mnuLabel,
																	   this.mnuListBox,
																	   this.mnuNumUpDown,
																	   this.mnuOpenDialog,
																	   this.mnuPanel,
																	   this.mnuRadioBtn,
																	   this.mnuSaveDialog,
																	   this.mnuTable,
																	   this.mnuTextBox,
																	   this.mnuTimer,
																	   this.menuItem3,
																	   this.mnuMenu});
            this.menuItem2.Text = "Controls";
            // 
            // mnuArrayList
            // 
            this.mnuArrayList.Index = 0;
            this.mnuArrayList.Text = "ArrayList";
            this.mnuArrayList.Click += new System.EventHandler(this.mnuArrayList_Click);
            // 
            // mnuButton
            // 
            this.mnuButton.Index = 1;
            this.mnuButton.Text = "Button";
            this.mnuButton.Click += new System.EventHandler(this.mnuButton_Click);
            // 
            // mnuDateTime
            // 
            this.mnuDateTime.Index = 2;
            this.mnuDateTime.Text = "Calendar";
            this.mnuDateTime.Click += new System.EventHandler(this.mnuDateTime_Click);
            // 
            // mnuCheckBox
            // 
            this.mnuCheckBox.Index = 3;
            this.mnuCheckBox.Text = "CheckBox";
            this.mnuCheckBox.Click += new System.EventHandler(this.mnuCheckBox_Click);
            // 
            // mnuCombo
            // 
            this.mnuCombo.Index = 4;
            this.mnuCombo.Text = "ComboBox";
            this.mnuCombo.Click += new System.EventHandler(this.mnuCombo_Click);
            // 
            // mnuImage
            // 
            this.mnuImage.Index = 5;
            this.mnuImage.Text = "Image";
            this.mnuImage.Click += new System.EventHandler(this.mnuImage_Click);
            // 
            // mnuImageButton
            // 
            this.mnuImageButton.Index = 6;
            this.mnuImageButton.Text = "ImageButton";
            this.mnuImageButton.Click += new System.EventHandler(this.mnuImageButton_Click);
            // 
            // mnuImageList
            // 
            this.mnuImageList.Index = 7;
            this.mnuImageList.Text = "ImageList";
            this.mnuImageList.Click += new System.EventHandler(this.mnuImageList_Click);
            // 
            // mnuLabel
            // 
            this.mnuLabel.Index = 8;
            this.mnuLabel.Text = "Label";
            this.mnuLabel.Click += new System.EventHandler(this.mnuLabel_Click);
            // 
            // mnuListBox
            // 
            this.mnuListBox.Index = 9;
            this.mnuListBox.Text = "ListBox";
            this.mnuListBox.Click += new System.EventHandler(this.mnuListBox_Click);
            // 
            // mnuNumUpDown
            // 
            this.mnuNumUpDown.Index = 10;
            this.mnuNumUpDown.Text = "NumUpDown";
            this.mnuNumUpDown.Click += new System.EventHandler(this.mnuNumUpDown_Click);
            // 
            // mnuOpenDialog
            // 
            this.mnuOpenDialog.Index = 11;
            this.mnuOpenDialog.Text = "OpenDialog";
            this.mnuOpenDialog.Click += new System.EventHandler(this.mnuOpenDialog_Click);
            // 
            // mnuPanel
            // 
            this.mnuPanel.Index = 12;
            this.mnuPanel.Text = "Panel";
            this.mnuPanel.Click += new System.EventHandler(this.mnuPanel_Click);
            // 
            // mnuRadioBtn
            // 
            this.mnuRadioBtn.Index = 13;
            this.mnuRadioBtn.Text = "RadioBtn";
            this.mnuRadioBtn.Click += new System.EventHandler(this.mnuRadioBtn_Click);
            // 
            // mnuSaveDialog
            // 
            this.mnuSaveDialog.Index = 14;
            this.mnuSaveDialog.Text = "SaveDialog";
            this.mnuSaveDialog.Click += new System.EventHandler(this.mnuSaveDialog_Click);
            // 
            // mnuTable
            // 
            this.mnuTable.Index = 15;
            this.mnuTable.Text = "Table";
            this.mnuTable.Click += new System.EventHandler(this.mnuTable_Click);
            // 
            // mnuTextBox
            // 
            this.mnuTextBox.Index = 16;
            this.mnuTextBox.Text = "TextBox";
            this.mnuTextBox.Click += new System.EventHandler(this.mnuTextBox_Click);
            // 
            // mnuTimer
            // 
            this.mnuTimer.Index = 17;
            this.mnuTimer.Text = "Timer";
            this.mnuTimer.Click += new System.EventHandler(this.mnuTimer_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 18;
            this.menuItem3.Text = "-";
            // 
            // mnuMenu
            // 
            this.mnuMenu.Index = 19;
            this.mnuMenu.Text = "Menu Editor";
            this.mnuMenu.Click += new System.EventHandler(this.mnuMenu_Click);
            // 
            // mnuEvents
            // 
            this.mnuEvents.Index = 1;
            this.mnuEvents.Text = "Events";
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 2;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																	   this.mnuDuplicate,
																	   this.mnuChangeParent,
																	   this.mnuDeleteControl,
																	   this.mnuSnapToGrid,
																	   this.mnuGridSize,
																	   this.mnuScreenSize,
																	   this.menuItem12,
																	   this.mnuDeleteForm,
																	   this.mnuMoveForm,
																	   this.menuItem4,
																	   this.mnuBringToFront,
																	   this.mnuSendToBack,
																	   this.menuItem11,
																	   this.mnuSipLine});
            this.menuItem1.Text = "Tools";
            // 
            // mnuDuplicate
            // 
            this.mnuDuplicate.Index = 0;
            this.mnuDuplicate.Text = "Duplicate Control";
            this.mnuDuplicate.Click += new System.EventHandler(this.mnuDuplicate_Click);
            // 
            // mnuChangeParent
            // 
            this.mnuChangeParent.Index = 1;
            this.mnuChangeParent.Text = "Change Parent";
            this.mnuChangeParent.Click += new System.EventHandler(this.mnuChangeParent_Click);
            // 
            // mnuDeleteControl
            // 
            this.mnuDeleteControl.Index = 2;
            this.mnuDeleteControl.Text = "Delete Control";
            this.mnuDeleteControl.Click += new System.EventHandler(this.mnuDeleteControl_Click);
            // 
            // mnuSnapToGrid
            // 
            this.mnuSnapToGrid.Checked = true;
            this.mnuSnapToGrid.Index = 3;
            this.mnuSnapToGrid.Text = "Snap To Grid";
            this.mnuSnapToGrid.Click += new System.EventHandler(this.mnuSnapToGrid_Click);
            // 
            // mnuGridSize
            // 
            this.mnuGridSize.Index = 4;
            this.mnuGridSize.Text = "Grid Size";
            this.mnuGridSize.Click += new System.EventHandler(this.mnuGridSize_Click);
            // 
            // mnuScreenSize
            // 
            this.mnuScreenSize.Index = 5;
            this.mnuScreenSize.Text = "Screen Size";
            this.mnuScreenSize.Click += new System.EventHandler(this.mnuScreenSize_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.Index = 6;
            this.menuItem12.Text = "-";
            // 
            // mnuDeleteForm
            // 
            this.mnuDeleteForm.Index = 7;
            this.mnuDeleteForm.Text = "Delete Form";
            this.mnuDeleteForm.Click += new System.EventHandler(this.mnuDeleteForm_Click);
            // 
            // mnuMoveForm
            // 
            this.mnuMoveForm.Index = 8;
            this.mnuMoveForm.Text = "Move Form To:";
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 9;
            this.menuItem4.Text = "-";
            // 
            // mnuBringToFront
            // 
            this.mnuBringToFront.Index = 10;
            this.mnuBringToFront.Text = "Bring To Front";
            this.mnuBringToFront.Click += new System.EventHandler(this.mnuBringToFront_Click);
            // 
            // mnuSendToBack
            // 
            this.mnuSendToBack.Index = 11;
            this.mnuSendToBack.Text = "Send To Back";
            this.mnuSendToBack.Click += new System.EventHandler(this.mnuSendToBack_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Index = 12;
            this.menuItem11.Text = "-";
            // 
            // mnuSipLine
            // 
            this.mnuSipLine.Index = 13;
            this.mnuSipLine.Text = "SIP Line";
            this.mnuSipLine.Click += new System.EventHandler(this.mnuSipLine_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.Index = 3;
            this.mnuHelp.Text = "Help";
            this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
            // 
            // pnlProperties
            // 
            this.pnlProperties.AutoScroll = true;
            this.pnlProperties.BackColor = System.Drawing.Color.White;
            this.pnlProperties.Controls.Add(this.cmbImageMode);
            this.pnlProperties.Controls.Add(this.label4);
            this.pnlProperties.Controls.Add(this.btnImage);
            this.pnlProperties.Controls.Add(this.btnFontColor);
            this.pnlProperties.Controls.Add(this.btnColor);
            this.pnlProperties.Controls.Add(this.txtData);
            this.pnlProperties.Controls.Add(this.lblData);
            this.pnlProperties.Controls.Add(this.chkChecked);
            this.pnlProperties.Controls.Add(this.txtImage);
            this.pnlProperties.Controls.Add(this.chkEnable);
            this.pnlProperties.Controls.Add(this.chkVisible);
            this.pnlProperties.Controls.Add(this.lblText);
            this.pnlProperties.Controls.Add(this.btnNext);
            this.pnlProperties.Controls.Add(this.txtFontColor);
            this.pnlProperties.Controls.Add(this.btnCancel);
            this.pnlProperties.Controls.Add(this.btnOK);
            this.pnlProperties.Controls.Add(this.txtColor);
            this.pnlProperties.Controls.Add(this.txtFontSize);
            this.pnlProperties.Controls.Add(this.label6);
            this.pnlProperties.Controls.Add(this.txtText);
            this.pnlProperties.Controls.Add(this.txtName);
            this.pnlProperties.Controls.Add(this.label1);
            this.pnlProperties.Controls.Add(this.label2);
            this.pnlProperties.Controls.Add(this.txtLeft);
            this.pnlProperties.Controls.Add(this.txtTop);
            this.pnlProperties.Controls.Add(this.label3);
            this.pnlProperties.Controls.Add(this.label5);
            this.pnlProperties.Controls.Add(this.txtHeight);
            this.pnlProperties.Controls.Add(this.txtWidth);
            this.pnlProperties.Controls.Add(this.label7);
            this.pnlProperties.Controls.Add(this.lblImage);
            this.pnlProperties.Location = new System.Drawing.Point(240, 0);
            this.pnlProperties.Name = "pnlProperties";
            this.pnlProperties.Size = new System.Drawing.Size(248, 470);
            this.pnlProperties.TabIndex = 0;
            // 
            // cmbImageMode
            // 
            this.cmbImageMode.Enabled = false;
            this.cmbImageMode.Items.AddRange(new object[] {
															  "cCenterImage",
															  "cNormalImage",
															  "cStretchImage"});
            this.cmbImageMode.Location = new System.Drawing.Point(80, 316);
            this.cmbImageMode.Name = "cmbImageMode";
            this.cmbImageMode.Size = new System.Drawing.Size(136, 23);
            this.cmbImageMode.TabIndex = 41;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 320);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 19);
            this.label4.TabIndex = 40;
            this.label4.Text = "Image Mode:";
            // 
            // btnImage
            // 
            this.btnImage.BackColor = System.Drawing.SystemColors.Control;
            this.btnImage.Location = new System.Drawing.Point(4, 288);
            this.btnImage.Name = "btnImage";
            this.btnImage.Size = new System.Drawing.Size(64, 23);
            this.btnImage.TabIndex = 38;
            this.btnImage.Text = "Image";
            this.btnImage.Click += new System.EventHandler(this.btnImage_Click);
            // 
            // btnFontColor
            // 
            this.btnFontColor.BackColor = System.Drawing.SystemColors.Control;
            this.btnFontColor.Location = new System.Drawing.Point(8, 88);
            this.btnFontColor.Name = "btnFontColor";
            this.btnFontColor.Size = new System.Drawing.Size(72, 24);
            this.btnFontColor.TabIndex = 29;
            this.btnFontColor.TabStop = false;
            this.btnFontColor.Text = "Font Color";
            this.btnFontColor.Click += new System.EventHandler(this.btnFontColor_Click);
            // 
            // btnColor
            // 
            this.btnColor.BackColor = System.Drawing.SystemColors.Control;
            this.btnColor.Location = new System.Drawing.Point(8, 112);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new System.Drawing.Size(72, 24);
            this.btnColor.TabIndex = 28;
            this.btnColor.TabStop = false;
            this.btnColor.Text = "Color";
            this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // txtData
            // 
            this.txtData.AcceptsReturn = true;
            this.txtData.Enabled = false;
            this.txtData.Location = new System.Drawing.Point(80, 344);
            this.txtData.Multiline = true;
            this.txtData.Name = "txtData";
            this.txtData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtData.Size = new System.Drawing.Size(136, 100);
            this.txtData.TabIndex = 7;
            this.txtData.Text = "";
            // 
            // lblData
            // 
            this.lblData.Location = new System.Drawing.Point(4, 344);
            this.lblData.Name = "lblData";
            this.lblData.Size = new System.Drawing.Size(72, 48);
            this.lblData.TabIndex = 26;
            this.lblData.Text = "Data:";
            // 
            // chkChecked
            // 
            this.chkChecked.Enabled = false;
            this.chkChecked.Location = new System.Drawing.Point(16, 264);
            this.chkChecked.Name = "chkChecked";
            this.chkChecked.TabIndex = 25;
            this.chkChecked.TabStop = false;
            this.chkChecked.Text = "Checked";
            // 
            // txtImage
            // 
            this.txtImage.Enabled = false;
            this.txtImage.Location = new System.Drawing.Point(80, 288);
            this.txtImage.Name = "txtImage";
            this.txtImage.Size = new System.Drawing.Size(136, 21);
            this.txtImage.TabIndex = 6;
            this.txtImage.Text = "";
            this.txtImage.EnabledChanged += new System.EventHandler(this.txtImage_EnabledChanged);
            // 
            // chkEnable
            // 
            this.chkEnable.Checked = true;
            this.chkEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnable.Location = new System.Drawing.Point(96, 240);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(72, 24);
            this.chkEnable.TabIndex = 22;
            this.chkEnable.TabStop = false;
            this.chkEnable.Text = "Enabled";
            // 
            // chkVisible
            // 
            this.chkVisible.Checked = true;
            this.chkVisible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVisible.Location = new System.Drawing.Point(16, 240);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.Size = new System.Drawing.Size(64, 24);
            this.chkVisible.TabIndex = 21;
            this.chkVisible.TabStop = false;
            this.chkVisible.Text = "Visible";
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(8, 40);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(80, 19);
            this.lblText.TabIndex = 19;
            this.lblText.Text = "Text:";
            // 
            // btnNext
            // 
            this.btnNext.BackColor = System.Drawing.SystemColors.Control;
            this.btnNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnNext.ForeColor = System.Drawing.Color.Black;
            this.btnNext.Location = new System.Drawing.Point(176, 112);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(48, 40);
            this.btnNext.TabIndex = 10;
            this.btnNext.Text = "Next";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // txtFontColor
            // 
            this.txtFontColor.Location = new System.Drawing.Point(88, 88);
            this.txtFontColor.Name = "txtFontColor";
            this.txtFontColor.Size = new System.Drawing.Size(80, 21);
            this.txtFontColor.TabIndex = 4;
            this.txtFontColor.Text = "";
            this.txtFontColor.EnabledChanged += new System.EventHandler(this.txtFontColor_EnabledChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.Location = new System.Drawing.Point(176, 64);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(48, 40);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnOK.ForeColor = System.Drawing.Color.Black;
            this.btnOK.Location = new System.Drawing.Point(176, 16);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(48, 40);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtColor
            // 
            this.txtColor.Location = new System.Drawing.Point(88, 112);
            this.txtColor.Name = "txtColor";
            this.txtColor.Size = new System.Drawing.Size(80, 21);
            this.txtColor.TabIndex = 5;
            this.txtColor.Text = "";
            this.txtColor.EnabledChanged += new System.EventHandler(this.txtColor_EnabledChanged);
            // 
            // txtFontSize
            // 
            this.txtFontSize.Location = new System.Drawing.Point(88, 64);
            this.txtFontSize.Name = "txtFontSize";
            this.txtFontSize.Size = new System.Drawing.Size(80, 21);
            this.txtFontSize.TabIndex = 3;
            this.txtFontSize.Text = "";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 64);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(64, 19);
            this.label6.TabIndex = 10;
            this.label6.Text = "FontSize:";
            // 
            // txtText
            // 
            this.txtText.Location = new System.Drawing.Point(88, 40);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(80, 21);
            this.txtText.TabIndex = 2;
            this.txtText.Text = "";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(88, 16);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(80, 21);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 160);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 19);
            this.label2.TabIndex = 33;
            this.label2.Text = "Left:";
            // 
            // txtLeft
            // 
            this.txtLeft.Location = new System.Drawing.Point(88, 160);
            this.txtLeft.Name = "txtLeft";
            this.txtLeft.Size = new System.Drawing.Size(80, 21);
            this.txtLeft.TabIndex = 32;
            this.txtLeft.Text = "";
            // 
            // txtTop
            // 
            this.txtTop.Location = new System.Drawing.Point(88, 136);
            this.txtTop.Name = "txtTop";
            this.txtTop.Size = new System.Drawing.Size(80, 21);
            this.txtTop.TabIndex = 31;
            this.txtTop.Text = "";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 136);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 19);
            this.label3.TabIndex = 30;
            this.label3.Text = "Top:";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 208);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 19);
            this.label5.TabIndex = 37;
            this.label5.Text = "Height:";
            // 
            // txtHeight
            // 
            this.txtHeight.Location = new System.Drawing.Point(88, 208);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(80, 21);
            this.txtHeight.TabIndex = 36;
            this.txtHeight.Text = "";
            // 
            // txtWidth
            // 
            this.txtWidth.Location = new System.Drawing.Point(88, 184);
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Size = new System.Drawing.Size(80, 21);
            this.txtWidth.TabIndex = 35;
            this.txtWidth.Text = "";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(16, 184);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(41, 19);
            this.label7.TabIndex = 34;
            this.label7.Text = "Width:";
            // 
            // lblImage
            // 
            this.lblImage.Location = new System.Drawing.Point(8, 288);
            this.lblImage.Name = "lblImage";
            this.lblImage.Size = new System.Drawing.Size(64, 23);
            this.lblImage.TabIndex = 39;
            this.lblImage.Text = "Maximum:";
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																		 this.menuItem5,
																		 this.menuItem10,
																		 this.menuItem8,
																		 this.menuItem9,
																		 this.menuItem6,
																		 this.menuItem7});
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 0;
            this.menuItem5.Text = "Duplicate Control";
            this.menuItem5.Click += new System.EventHandler(this.mnuDuplicate_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.Index = 1;
            this.menuItem10.Text = "Change Parent";
            this.menuItem10.Click += new System.EventHandler(this.mnuChangeParent_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 2;
            this.menuItem8.Text = "Delete Control";
            this.menuItem8.Click += new System.EventHandler(this.mnuDeleteControl_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 3;
            this.menuItem9.Text = "-";
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 4;
            this.menuItem6.Text = "Send To Back";
            this.menuItem6.Click += new System.EventHandler(this.mnuSendToBack_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 5;
            this.menuItem7.Text = "Bring To Front";
            this.menuItem7.Click += new System.EventHandler(this.mnuBringToFront_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Location = new System.Drawing.Point(0, 264);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(488, 232);
            this.panel1.TabIndex = 1;
            // 
            // openImageFile
            // 
            this.openImageFile.Filter = "Image files|*.jpg;*.BMP;*. GIF;*. JPEG;*. PNG;*.TIFF";
            // 
            // frmDesign
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScale = false;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.ClientSize = new System.Drawing.Size(488, 476);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.pnlProperties,
																		  this.panel1});
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.KeyPreview = true;
            this.MaximumSize = new System.Drawing.Size(496, 510);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(496, 510);
            this.Name = "frmDesign";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmDesign";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmDesign_MouseDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDesign_Closing);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frmDesign_MouseUp);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmDesign_KeyUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmDesign_MouseMove);
            this.pnlProperties.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_Click(object sender, System.EventArgs e)
        {
            // Menu items are created by LoadEvents from the active control's event list.
            MenuItem mnu = (MenuItem)sender;
            if (mnu.Text == "None")
                return;
            // Takes the event word before any parameter list. For example, "MouseDown (x,y)" gives
            // "MouseDown", so a control named Button1 yields the sub name Button1_MouseDown.
            int pos = mnu.Text.IndexOf(" ");
            if (pos == -1)
                pos = mnu.Text.Length;
            string subName = activeControl.name + "_" + mnu.Text.Substring(0, pos);

            // A new sub is written only when none of that name exists. Its header uses the full
            // item text, so the parameters come along, as in "Sub Button1_MouseDown (x,y)".
            if (!form1.SubExist(subName))
            {
                string text = "\n\nSub " + activeControl.name + "_" + mnu.Text + "\n\nEnd Sub";
                form1.textBox1.Document.AppendText(text);
            }
            // Closing the designer fires frmDesign_Closing, so pending changes still get the
            // keep-changes question.
            Close();
        }

        /// <summary>
        /// Pre-sets the dialog with the current back colour, writes the choice as "R,G,B", and then
        /// runs the normal apply-and-reload path, so the colour reaches the control through
        /// SaveProperties like a typed value. Any exception is swallowed.
        /// </summary>
        private void btnColor_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The picker does nothing while the colour box is disabled for the current
                // selection.
                if (!txtColor.Enabled)
                    return;
                this.colorDialog1.Color = this.activeControl.BackColor;
                if (colorDialog1.ShowDialog() != DialogResult.Cancel)
                {
                    // For example, pure orange is written as "255,165,0", the same form
                    // mnuProperties_Click shows and CRunner.getColorFromString reads back.
                    this.txtColor.Text = colorDialog1.Color.R.ToString(CRunner.cul) + "," + colorDialog1.Color.G.ToString(CRunner.cul) + "," + colorDialog1.Color.B.ToString(CRunner.cul);
                    this.SaveProperties(true);
                    this.mnuProperties_Click();
                }
            }
            catch { }
        }

        /// <summary>
        /// Same flow as btnColor_Click, for the fore (font) colour.
        /// </summary>
        private void btnFontColor_Click(object sender, System.EventArgs e)
        {
            try
            {
				if (!this.txtFontColor.Enabled)
					return;
                this.colorDialog1.Color = this.activeControl.ForeColor;
                if (colorDialog1.ShowDialog() != DialogResult.Cancel)
                {
                    this.txtFontColor.Text = colorDialog1.Color.R.ToString(CRunner.cul) + "," + colorDialog1.Color.G.ToString(CRunner.cul) + "," + colorDialog1.Color.B.ToString(CRunner.cul);
                    this.SaveProperties(true);
                    this.mnuProperties_Click();
                }
            }
            catch { }
        }

        /// <summary>
        /// Opens an existing form. The order matters: name must be set before SharedNew, because
        /// SharedNew's ActiveControl = this already fills the panel from it, and alControls must
        /// already hold this form before LoadForm adds the parsed controls. The last call refreshes
        /// the panel with the caption and colour that LoadForm loaded.
        /// </summary>
        public frmDesign(Form1 form1, string formName, CCodePage page)
        {
            this.page = page;
            alControls = new ArrayList();
            menuText = "";
            pen = new Pen(Color.Black);
            name = formName;
            oldName = formName;
            SharedNew(form1);
            LoadForm(formName);
            mnuProperties_Click();
        }

        /// <summary>
        /// A new form: not saved yet (oldName is empty), named after the page's other names.
        /// </summary>
        public frmDesign(Form1 form1, CCodePage page)
        {
            // Here picFile starts empty, whereas the other constructor gets it from the addform
            // line.
            this.page = page;
            alControls = new ArrayList();
            menuText = "";
            pen = new Pen(Color.Black);
            picFile = "";
            oldName = "";
            SharedNew(form1);
            // The whole page text is scanned, since no block of this form exists yet. With Form1
            // and Form2 on the page, the new form gets Form3.
            FindAllNames(page.pageDesignText);
            name = NextAvailableName("Form");
            Text = name;
            mnuProperties_Click();
        }

        /// <summary>
        /// Setup common to both constructors. It must run before any parsing, because it builds the
        /// controls and puts this form at index 0 of alControls.
        /// </summary>
        private void SharedNew(Form1 form1)
        {
            this.InitializeComponent();
            CRunner.currentModule = "";
            this.htNames.Clear();
            // Sizes the window from the shared screen dimensions before any control is placed.
            SetScreenSize();

            this.font = this.Font;
            this.form1 = form1;
            alControls.Add(this);
            // This goes through the IDesignControl ActiveControl declared below, not the Form
            // property. With no previous control, it loads this form's events and fills the panel.
            this.ActiveControl = this;
            panel1.Top = CRunner.screenY + 1;

            // Each window starts with the last chosen grid size and snapping on, even if snapping
            // was turned off in an earlier window; the Snap To Grid check mark starts set from
            // InitializeComponent.
            gridSize = oldGridSize;
            mnuSipLine.Checked = blnSipLine;

            mnuMoveForm.MenuItems.Clear();
            // Lists every other code page as a move target. With a single page, the submenu is
            // disabled.
            CCodePage p;
            foreach (DictionaryEntry de in form1.htCodePages)
            {
                p = (CCodePage)de.Value;
                if (p != page)
                    mnuMoveForm.MenuItems.Add(new MenuItem(p.name, new EventHandler(mnuMoveFormToAnotherModule_Click)));
            }
            if (mnuMoveForm.MenuItems.Count == 0)
                mnuMoveForm.Enabled = false;
            else
                mnuMoveForm.Enabled = true;
        }

        private void FindAllNames(string s)
        {
            // For example, the text "addbutton(Button1," adds the keys "addbutton" and "button1".
            // Duplicates just overwrite the same key.
            foreach (Match m in regexNames.Matches(s))
                htNames[m.Value.ToLower(CRunner.cul)] = null;
        }

        /// <summary>
        /// Turns a block of designer lines into controls. Each "\nadd&lt;type&gt;(" is found, the
        /// type word is looked up in a table, and the argument text up to ")@" goes to that type's
        /// FromString. Lines whose type is not in the table, such as addmenuitem, are skipped.
        /// </summary>
        public void BuildDesigner(string s)
        {
            // The table is built once and kept in a static field of CBuildDesigner, so later
            // windows reuse it.
            if (CBuildDesigner.htConType == null)
            {
                Hashtable ht = new Hashtable(38, 0.5f);
                ht.Add("form", 0);
                ht.Add("panel", 1);
                ht.Add("button", 2);
                ht.Add("textbox", 3);
                ht.Add("combo", 4);
                ht.Add("listbox", 5);
                ht.Add("radiobtn", 6);
                ht.Add("checkbox", 7);
                ht.Add("image", 8);
                ht.Add("label", 9);
                ht.Add("timer", 10);
                ht.Add("opendialog", 11);
                ht.Add("savedialog", 12);
                ht.Add("datetime", 13);
                ht.Add("num", 14);
                ht.Add("imagelist", 15);
                ht.Add("arraylist", 16);
                ht.Add("imagebutton", 17);
                ht.Add("table", 18);
                CBuildDesigner.htConType = ht;
            }
            // Starting at -12 makes the first search begin at offset 0. Each later search begins
            // 12 characters past the previous match.
            int pos = -12, posParenthesis;
            string type;
            object conType;
            while ((pos = s.IndexOf("\nadd", pos + 12)) != -1)
            {
                posParenthesis = s.IndexOf("(", pos + 1);
                // The type is the text between "\nadd" (four characters) and the first "(". For
                // example, "\naddbutton(" gives "button".
                type = s.Substring(pos + 4, posParenthesis - pos - 4);
                posParenthesis = s.IndexOf(")@", pos + 12);

                conType = CBuildDesigner.htConType[type];
                if (conType == null)
                    continue;
                // Each case skips "\nadd", the type and "(" to reach the arguments, so the offset
                // is 5 plus the type length. For example, "button" has 6 letters, giving pos + 11,
                // and "num" gives pos + 8. A type added to the table needs its own case with the
                // matching offset.
                switch ((int)conType)
                {
                    case 0: this.FromString(s.Substring(pos + 9, posParenthesis - pos - 9)); break;
                    case 1: CDesignPanel.FromString(this, s.Substring(pos + 10, posParenthesis - pos - 10)); break;
                    case 2: CDesignButton.FromString(this, s.Substring(pos + 11, posParenthesis - pos - 11)); break;
                    case 3: CDesignTextBox.FromString(this, s.Substring(pos + 12, posParenthesis - pos - 12)); break;
                    case 4: CDesignCombo.FromString(this, s.Substring(pos + 10, posParenthesis - pos - 10)); break;
                    case 5: CDesignListBox.FromString(this, s.Substring(pos + 12, posParenthesis - pos - 12)); break;
                    case 6: CDesignRadio.FromString(this, s.Substring(pos + 13, posParenthesis - pos - 13)); break;
                    case 7: CDesignCheckBox.FromString(this, s.Substring(pos + 13, posParenthesis - pos - 13)); break;
                    case 8: CDesignImage.FromString(this, s.Substring(pos + 10, posParenthesis - pos - 10)); break;
                    case 9: CDesignLabel.FromString(this, s.Substring(pos + 10, posParenthesis - pos - 10)); break;
                    case 10: CDesignTimer.FromString(this, s.Substring(pos + 10, posParenthesis - pos - 10)); break;
                    case 11: CDesignOpenDialog.FromString(this, s.Substring(pos + 15, posParenthesis - pos - 15)); break;
                    case 12: CDesignSaveDialog.FromString(this, s.Substring(pos + 15, posParenthesis - pos - 15)); break;
                    case 13: CDesignDateTime.FromString(this, s.Substring(pos + 13, posParenthesis - pos - 13)); break;
                    case 14: CDesignNumUpDown.FromString(this, s.Substring(pos + 8, posParenthesis - pos - 8)); break;
                    case 15: CDesignImageList.FromString(this, s.Substring(pos + 14, posParenthesis - pos - 14)); break;
                    case 16: CDesignArrayList.FromString(this, s.Substring(pos + 14, posParenthesis - pos - 14)); break;
                    case 17: CDesignImageButton.FromString(this, s.Substring(pos + 16, posParenthesis - pos - 16)); break;
                    case 18: CDesignTable.FromString(this, s.Substring(pos + 10, posParenthesis - pos - 10)); break;
                }
            }
        }

        /// <summary>
        /// Cuts this form's block out of the page: from "\naddform(name," to the next "\naddform(",
        /// or to the end when this is the last form. The name match is exact and case-sensitive.
        /// </summary>
        private void LoadForm(string name)
        {
            int start2, fin, start;
            string ss = page.pageDesignText;

            start = ss.IndexOf("\naddform(" + name + ",");
            fin = ss.IndexOf("\naddform(", start + 5);

            // Names before and after this block are reserved in htNames. Names inside the block
            // are not, since those controls sit in alControls and NextAvailableName checks them
            // there.
            this.FindAllNames(ss.Substring(0, start));
            // For the last form, the block stops 11 characters before the end, the length of the
            // closing "\r\nEnd Sub\r\n" that Save writes.
            if (fin == -1)
                fin = ss.Length - 1 - 10;
            else
                this.FindAllNames(ss.Substring(fin));
            BuildDesigner(ss.Substring(start, fin - start));

            // Menu lines are searched only within this block, and everything from the first one to
            // the block end is kept. The match begins with "\n", so menuText starts with "\r\n",
            // which Save later strips with Substring(2).
            start2 = ss.IndexOf("\naddmenuitem(", start + 5, fin - start - 5);
            if (start2 > -1)
            {
                menuText = "\r" + ss.Substring(start2, fin - start2);
            }
        }

        /*
         addform(formName,captionStr,imageStr,r,g,b)@
        */
        public void FromString(string s)
        {
            string name0, caption;
            Color backcolor;
            // The parsed name is ignored, since the constructor has already set name. Only a
            // non-empty image file name triggers loading the picture.
            CBuildDesigner.FormGetProperties(s, out name0, out caption, out this.picFile, out backcolor);
            if (this.picFile.Length > 0)
                this.LoadPicture();
            this.Text = caption;
            this.BackColor = backcolor;
        }

        /// <summary>
        /// Loads picFile from the project folder and stretches it over the screen area, as the
        /// running form does. A file that cannot be loaded throws.
        /// </summary>
        public void LoadPicture()
        {
            // Called again by SetScreenSize after a screen-size change, so that destRect matches
            // the new size.
            bgdImage = new Bitmap(Path.Combine(CRunner.b4pDir, picFile));
            srcRect = new Rectangle(0, 0, bgdImage.Width, bgdImage.Height);
            destRect = new Rectangle(0, 0, CRunner.screenX, CRunner.screenY);
            picMode = true;
        }

        /// <summary>
        /// Switches the properties panel between single-control and group editing. Assigning the
        /// current value does nothing.
        /// </summary>
        private bool MultiSelect
        {
            set
            {
                if (blnMultiSelect == value)
                    return;

                // Name, text, events, Next and position stay off for a group, while size, font,
                // colour and the two check boxes can be set for all members.
                txtName.Enabled = !value;
                txtText.Enabled = !value;

                txtFontSize.Enabled = true;
                txtFontColor.Enabled = true;

                chkVisible.Enabled = true;
                chkEnable.Enabled = true;
                txtImage.Enabled = false;
                txtData.Enabled = false;
                chkChecked.Enabled = false;

                btnNext.Enabled = !value;
                mnuEvents.Enabled = !value;

                txtWidth.Enabled = true;
                txtHeight.Enabled = true;
                //these are not multiselectable because they will have all the selected controls at the same location.
                txtTop.Enabled = !value;
                txtLeft.Enabled = !value;

                // Fields are cleared and the check boxes set to Indeterminate because
                // SaveProperties treats an empty field or an Indeterminate box as leave unchanged.
                if (value == true)
                {
                    txtName.Text = "";
                    txtText.Text = "";
                    txtColor.Text = "";
                    txtFontColor.Text = "";
                    txtFontSize.Text = "";
                    txtWidth.Text = "";
                    txtHeight.Text = "";
                    chkEnable.CheckState = CheckState.Indeterminate;
                    chkVisible.CheckState = CheckState.Indeterminate;
                    blnMultiSelect = value;
                }
                else
                {
                    // blnMultiSelect is still true here, so SaveProperties takes its group branch
                    // and applies any pending group edits before the selection is cleared.
                    // activeControl becomes null, so the next ActiveControl assignment has nothing
                    // to save into.
                    SaveProperties(true);
                    ResetSelectedControls();
                    activeControl = null;
                    chkEnable.CheckState = CheckState.Unchecked;
                    chkVisible.CheckState = CheckState.Unchecked;
                    blnMultiSelect = value;
                }
            }
            get
            {
                return blnMultiSelect;
            }
        }

        /// <summary>
        /// Central selection switch. In order, it handles: a plain click on a member of a group,
        /// Ctrl-click toggling, a pending Change Parent, and a normal selection change that saves
        /// the old control's panel values and loads the new one's.
        /// </summary>
        public IDesignControl ActiveControl
        {
            set
            {
            //multiselect
        
                if (!blnCtrlDown && alSelectedControls.Count > 1 && alSelectedControls.IndexOf(value) > -1)
                {
                    // A plain click on a control that is already part of a group keeps the group,
                    // so the following drag moves all members.
                    return;
                }
                // Ctrl-click: the form first becomes the single active control, which saves the
                // previous control's values. Then the clicked control is removed from the group
                // (outlined black) or added to it (outlined yellow). Removing the last member
                // leaves group mode and selects the form.
                if (value != this && blnCtrlDown == true)
                {
                    if (activeControl != this)
                        ActiveControl = this;
					if (alSelectedControls.IndexOf(value) > -1)
                    {
                        alSelectedControls.Remove(value);
                        value.PenColor = Color.Black;
                        value.Refresh();
                        if (alSelectedControls.Count == 0)
                        {
                            MultiSelect = false;
                            ActiveControl = this;
                        }
                    }
                    else
                    {
                        alSelectedControls.Add(value);
                        this.MultiSelect = true;
                        value.PenColor = Color.Yellow;
                        value.Refresh();
                    }
                    return;
                }

                // Completes a group Change Parent. When the clicked target is the form or a panel
                // and is not the current parent, every selected control moves into it at (5,5) and
                // is re-inserted right after it in alControls. Any other target cancels the move.
                // Either way, the active control stays the same.
                if (movingControl != null && alSelectedControls.Count > 0)
                {
                    if (value == this || (value is CDesignPanel))
                    {
                        if (((Control)movingControl).Parent != value)
                        {
                            foreach (Control c in alSelectedControls)
                            {
                                c.Parent = (Control)value;
                                c.Left = 5;
                                c.Top = 5;
                                c.BringToFront();
                                alControls.Remove(c);
                                alControls.Insert(alControls.IndexOf(c.Parent) + 1, c);
                            }
                        }
                    }
                    movingControl = null;
                    return;
                }

                // Unless Ctrl is held, a plain selection ends group mode.
                if (!blnCtrlDown)
                    MultiSelect = false;

                // The old control's outline goes black and the panel values are stored into it
                // before activeControl changes. The Events menu is rebuilt only when the two
                // controls differ in type.
                if (activeControl != null)
                {
                    activeControl.PenColor = Color.Black;
                    activeControl.Refresh();
                    SaveProperties(true);

                    if (activeControl.GetType() != value.GetType())
                    {
                        activeControl = value;
                        LoadEvents();
                    }
                    else
                    {
                        activeControl = value;
                    }
                    mnuProperties_Click();

                    // Completes a single-control Change Parent in the same way as the group case:
                    // the control is moved into the target at (5,5) and placed right after it in
                    // alControls.
                    if (movingControl != null)
                    {
                        if (activeControl == this || (activeControl is CDesignPanel))
                        {
                            if (((Control)movingControl).Parent != activeControl)
                            {
                                Control tmpCtrl = (Control)movingControl;
                                tmpCtrl.Parent = (Control)activeControl;
                                tmpCtrl.Left = 5;
                                tmpCtrl.Top = 5;
                                tmpCtrl.BringToFront();
                                alControls.Remove(tmpCtrl);
                                alControls.Insert(alControls.IndexOf(tmpCtrl.Parent) + 1, tmpCtrl);
                            }
                        }
                    }
                    movingControl = null;
                }
                else
                {
                    // No previous control, as right after construction, a delete or a group
                    // selection: nothing to save, so the new control is loaded directly.
                    activeControl = value;
                    LoadEvents();
                    mnuProperties_Click();
                }
                
                activeControl.PenColor = Color.Red;
                activeControl.Refresh();
            }
        }

        /// <summary>
        /// The control name used in the addform line and in event sub names. It is kept separately
        /// from Form.Name.
        /// </summary>
        public string name
        {
            get
            {
                return nameVal;
            }
            set
            {
                nameVal = value;
            }
        }

        public Font font
        {
            get
            {
                return fontVal;
            }
            set
            {
                fontVal = value;
            }
        }

        /// <summary>
        /// The form itself cannot be duplicated, so this does nothing.
        /// </summary>
        public void CopyControl(){}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shared mouse-down logic for design controls, which pass in their own drag state by
        /// reference. A 7-pixel band along each edge chooses the resize direction. Tag 2 allows
        /// height and width resizing, while any other positive Tag gets only the width cursor.
        /// </summary>
        public void mMouseDown(Control control, ref int px, ref int py, MouseEventArgs e, ref MouseMode mouseMode, ref bool mouseDown)
        {
            if (activeControl == control && (int)control.Tag > 0) //do not move in TabOrder mode. (Tag != 0)
            {
                bool closeBorderX = false;
                bool closeBorderY = false;
                if (e.Y < 7 || e.Y > control.Height - 7)
                    closeBorderY = true;
                if (e.X < 7 || e.X > control.Width - 7)
                    closeBorderX = true;
                if (closeBorderX == true && closeBorderY == true && (int)control.Tag == 2)
                {
                    if ((e.X < 7 && e.Y < 7) || (e.X > control.Width - 7 && e.Y > control.Height - 7))
                    {
                        Cursor.Current = Cursors.SizeNWSE;
                    }
                    else
                    {
                        Cursor.Current = Cursors.SizeNESW;
                    }
                }
                else if (closeBorderX == true)
                {
                    Cursor.Current = Cursors.SizeWE;
                }
                else if (closeBorderY == true && (int)control.Tag == 2)
                {
                    Cursor.Current = Cursors.SizeNS;
                }
            }
            //multiselect
            if (e.Button == MouseButtons.Right)
            {
                // A right click opens the context menu instead of starting a drag.
                ShowContextMenu(e.X, e.Y, (Control)control);
                return;
            }
            // The press point is stored in the control's own coordinates, and mMouseMove measures
            // all later pointer positions against it.
            mouseDown = true;
            px = e.X;
            py = e.Y;
            // With a group selected, a drag only moves, never resizes.
            if (alSelectedControls.Count > 1)
            {
                mouseMode = MouseMode.Move;
                return;
            }
            // For example, on a control 100 wide and 40 high, a press at (96,3) gives Right|Up =
            // 12. A press at (50,20) gives Move.
            if (px > control.Width - 7)
                mouseMode = MouseMode.Right;
            else if (px < 7)
                mouseMode = MouseMode.Left;
            else
                mouseMode = MouseMode.Move;
            if (py > control.Height - 7)
                mouseMode |= MouseMode.Down;
            else if (py < 7)
                mouseMode |= MouseMode.Up;
        }

        /// <summary>
        /// Applies a drag step. When the button is up, it only updates the resize cursor over the
        /// active control's border. Results are snapped to gridSize, and the minimum size is 20
        /// pixels.
        /// </summary>
        public void mMouseMove(Control control, ref int px, ref int py, int ex, int ey, ref MouseMode mouseMode, ref bool mouseDown, ref bool mouseMove)
        {
            if (!mouseDown && activeControl == control && (int)control.Tag > 0) //do not move in TabOrder mode. (Tag != 0)
            {
                bool closeBorderX = false;
                bool closeBorderY = false;
                if (ey < 7 || ey > control.Height - 7)
                    closeBorderY = true;
                if (ex < 7 || ex > control.Width - 7)
                    closeBorderX = true;
                if (closeBorderX == true && closeBorderY == true && (int)control.Tag == 2)
                {
                    if ((ex < 7 && ey < 7) || (ex > control.Width - 7 && ey > control.Height - 7))
                    {
                        Cursor.Current = Cursors.SizeNWSE;
                    }
                    else
                    {
                        Cursor.Current = Cursors.SizeNESW;
                    }
                }
                else if (closeBorderX == true)
                {
                    Cursor.Current = Cursors.SizeWE;
                }
                else if (closeBorderY == true && (int)control.Tag == 2)
                {
                    Cursor.Current = Cursors.SizeNS;
                }
            

            }
            if (!mouseDown)
                return;
            // A 10-pixel dead zone, measured as a squared distance against 100, keeps a simple
            // click from nudging the control. Pressed at (10,10), a move to (16,17) gives 36+49=85
            // and is ignored, while (17,18) gives 113 and starts the drag. After that, every move
            // applies.
            if (!mouseMove && ((ex - px) * (ex - px) + (ey - py) * (ey - py) < 100))
                return;
            mouseMove = true;

            saveChanges = true;

            // The bounds from before this step are kept so that Invalidate can repaint the area
            // the control leaves.
            mouseMoveRect.X = control.Left;
            mouseMoveRect.Y = control.Top;
            mouseMoveRect.Width = control.Width;
            mouseMoveRect.Height = control.Height;
            // Right edge: the width follows the pointer X (control coordinates) rounded down to
            // the grid. With ex = 53 and a grid of 5, the width becomes 50; it never goes below
            // 20.
            if ((mouseMode & MouseMode.Right) > 0)
                control.Width = Math.Max(ex - ex % gridSize, 20);
            else if ((mouseMode & MouseMode.Left) > 0)
            {
                // Left edge: the right edge tmp stays fixed. With Left 40 and Width 60, tmp is
                // 100; ex = 7 puts the new left at 47 - 2 = 45 and the width at 55, and the left
                // is capped at tmp - 20.
                int tmp = control.Left + control.Width;
                control.Left = Math.Min(control.Left + ex - (control.Left + ex) % gridSize, tmp - 20);
                control.Width = Math.Max(tmp - control.Left - (tmp - control.Left) % gridSize, 20);
            }
            else if (mouseMode == MouseMode.Move)
            {
                // px stays the original press point, because the control moves under the pointer.
                // New Left = Left + (ex - px), snapped and kept between -10 and screenX - 20. With
                // Left 30, px 12 and ex 20, the result is 38, snapped to 35. C# remainders keep
                // the sign, so -7 snaps to -5.
                int tmpLeft = control.Left;
                int tmpTop = control.Top;
                control.Left = Math.Min(Math.Max(control.Left + ex - px - (control.Left + ex - px) % gridSize, -10), CRunner.screenX - 20);
                control.Top = Math.Min(Math.Max(control.Top + ey - py - (control.Top + ey - py) % gridSize, -10), CRunner.screenY - 20);

                // The snapped distance just moved is applied unsnapped to the other members.
                // Skipped are the dragged control's parent and children, and members whose parent
                // is itself selected (they travel with it) unless they share the dragged control's
                // parent.
                tmpLeft = control.Left - tmpLeft;
                tmpTop = control.Top - tmpTop;
                if (alSelectedControls.Count > 1)
                {
                    foreach (Control c in alSelectedControls)
                    {
                        if (c != control && control.Parent != c && c.Parent != control)
                        {
                            if (control.Parent == c.Parent || alSelectedControls.IndexOf(c.Parent) < 0)
                            {
                                c.Left = Math.Min(Math.Max(c.Left + tmpLeft, -10), CRunner.screenX - 20);
                                c.Top = Math.Min(Math.Max(c.Top + tmpTop, -10), CRunner.screenY - 20);
                            }
                        }
                    }
                    return;
                }
            }
            // Bottom and top edges mirror the right and left logic on the Y axis, so a corner
            // press resizes both directions in one step.
            if ((mouseMode & MouseMode.Down) > 0)
                control.Height = Math.Max(ey - ey % gridSize, 20);
            else if ((mouseMode & MouseMode.Up) > 0)
            {
                int tmp = control.Top + control.Height;
                control.Top = Math.Min(control.Top + ey - (control.Top + ey) % gridSize, tmp - 20);
                control.Height = Math.Max(tmp - control.Top - (tmp - control.Top) % gridSize, 20);
            }
            // Refreshes the panel's position and size boxes, then repaints the vacated area right
            // away.
            this.mnuProperties_Click();
            this.Invalidate(mouseMoveRect);
            this.Update();
        }

        /// <summary>
        /// Rebuilds the Events menu from the active control's event list. Every item goes to
        /// Event_Click.
        /// </summary>
        private void LoadEvents()
        {
            mnuEvents.MenuItems.Clear();
            foreach (string s in activeControl.EventsName)
            {
                MenuItem mnu = new MenuItem();
                mnu.Text = s;
                mnu.Click += new System.EventHandler(this.Event_Click);
                mnuEvents.MenuItems.Add(mnu);
            }
        }

        /// <summary>
        /// Draws eight 7x7 red handles: four corners plus the middle of each edge. For a control 50
        /// wide, the top and bottom middle handles start at x = 21.
        /// </summary>
        public void PaintRedPen(PaintEventArgs e, Panel sender)
        {
            e.Graphics.FillRectangle(redBrush, 0, 0, 7, 7);
            e.Graphics.FillRectangle(redBrush, 0, (sender.Height - 7) / 2, 7, 7);
            e.Graphics.FillRectangle(redBrush, 0, sender.Height - 7, 7, 7);

            e.Graphics.FillRectangle(redBrush, sender.Width - 7, 0, 7, 7);
            e.Graphics.FillRectangle(redBrush, sender.Width - 7, (sender.Height - 7) / 2, 7, 7);
            e.Graphics.FillRectangle(redBrush, sender.Width - 7, sender.Height - 7, 7, 7);

            e.Graphics.FillRectangle(redBrush, (sender.Width - 7) / 2, 0, 7, 7);
            e.Graphics.FillRectangle(redBrush, (sender.Width - 7) / 2, sender.Height - 7, 7, 7);
        }

        /// <summary>
        /// Only the middle left and right handles, for controls that resize in width only.
        /// </summary>
        public void PaintRedPenOnlyWidth(PaintEventArgs e, Panel sender)
        {
            e.Graphics.FillRectangle(redBrush, 0, (sender.Height - 7) / 2, 7, 7);
            e.Graphics.FillRectangle(redBrush, sender.Width - 7, (sender.Height - 7) / 2, 7, 7);
        }
        
        //multiselect
        public void PaintYellowPen(PaintEventArgs e, Panel sender)
        {
            int offsetX = 0;
            int offsetY = 0;
            if (sender.Parent != this)
            {
                offsetX = sender.Parent.Left;
                offsetY = sender.Parent.Top;
            }

            int x0 = Math.Min(rX1, rX0) - sender.Left;
            int y0 = Math.Min(rY1, rY0) - sender.Top;
            int x1 = Math.Max(rX1, rX0) - sender.Left;
            int y1 = Math.Max(rY1, rY0) - sender.Top;

            e.Graphics.DrawRectangle(Pens.Yellow, x0-offsetX, y0-offsetY, x1 - x0, y1 - y0);
        }

        //multiselect
        private void ShowContextMenu(int x, int y, Control c)
        {
            // Turns the click point inside the control into form coordinates, adding the parent's
            // offset when the parent is a Panel, plus 5 pixels so the menu opens just beside the
            // pointer.
            Point point = new Point();
            int offsetX = 0;
            int offsetY = 0;
            if (c.Parent is Panel)
            {
                offsetX = c.Parent.Left;
                offsetY = c.Parent.Top;
            }
            point.X = c.Left + x + 5 + offsetX;
            point.Y = c.Top + y + 5 + offsetY;
            contextMenu1.Show(this, point);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // With a background image, the picture is stretched over the screen area in place of
            // the normal background.
            if (picMode)
            {
                e.Graphics.DrawImage(bgdImage, this.destRect, this.srcRect, GraphicsUnit.Pixel);
            }
            else
                base.OnPaint(e);

            if (blnSipLine)
                e.Graphics.DrawLine(Pens.Black, 0, CRunner.screenY - 80, CRunner.screenX, CRunner.screenY - 80);
           
            // The screen-area outline uses pen, whose colour the PenColor setter changes.
            e.Graphics.DrawRectangle(pen, 0, 0, CRunner.screenX, CRunner.screenY);

            //multiselect
            if (blnMouseDown == true)
            {
                // While the band is being dragged, it is drawn from its normalized corners, so
                // dragging up or left works too.
                int x0 = Math.Min(rX1, rX0);
                int y0 = Math.Min(rY1, rY0);
                int x1 = Math.Max(rX1, rX0);
                int y1 = Math.Max(rY1, rY0);
                e.Graphics.DrawRectangle(Pens.Yellow, x0, y0, x1 - x0, y1 - y0);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // In picture mode, the image drawn in OnPaint replaces the usual background fill.
            if (!picMode)
                base.OnPaintBackground(pevent);
        }

        /// <summary>
        /// Adds a newly created control. When a panel is active and the new control is not a panel,
        /// the control goes into that panel at (20,20); otherwise it goes on the form at (95,95).
        /// It is brought to the front and inserted right after its parent in alControls, matching
        /// the order that Bring To Front keeps.
        /// </summary>
        private void SharedAddControl(Control crl)
        {
            this.saveChanges = true;
			if((activeControl is CDesignPanel) && (!(crl is CDesignPanel))){
				crl.Left = 20;
				crl.Top = 20;
				((CDesignPanel)activeControl).Controls.Add(crl);
			}
			else{
	            crl.Left = 95;
	            crl.Top = 95;
	            Controls.Add(crl);
			}

            crl.BringToFront();
            int pos = alControls.IndexOf(crl.Parent);
            alControls.Insert(pos + 1, crl);
        }

        /// <summary>
        /// suggests a default control's name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string NextAvailableName(string name)
        {
            // Tries Name1, Name2 and so on, comparing lower-cased against the reserved names in
            // htNames and the names of controls on this form. With Button1 taken, "Button" yields
            // Button2, in the casing given.
            int num = 0;
            bool found;
            do
            {
                found = false;
                num++;
                string s = (name + num.ToString(CRunner.cul)).ToLower(CRunner.cul);
                if (htNames.Contains(s))
                {
                    found = true;
                    continue;
                }
                foreach (IDesignControl c in alControls)
                    if (c.name != null && c.name.ToLower(CRunner.cul) == s)
                    {
                        found = true;
                        break;
                    }
            }
            while (found);
            return name + num.ToString(CRunner.cul);
        }

        private void mnuButton_Click(object sender, System.EventArgs e)
        {
			// The Controls menu handlers all follow this pattern: create the design control for
			// this window, give it the next free name (and, for some types, the same text), then
			// add it through SharedAddControl.
			CDesignButton btn = new CDesignButton(this);
            btn.Text = NextAvailableName("Button");
            btn.name = btn.Text;
            SharedAddControl(btn);
        }

        private void mnuTextBox_Click(object sender, System.EventArgs e)
        {
            CDesignTextBox txt = new CDesignTextBox(this);
            txt.Text = NextAvailableName("TextBox");
            txt.name = txt.Text;
            SharedAddControl(txt);
        }

        private void mnuNumUpDown_Click(object sender, System.EventArgs e)
        {
            CDesignNumUpDown num = new CDesignNumUpDown(this);
            // A number box starts with the text "0" instead of its name.
            num.Text = "0";
            num.name = NextAvailableName("Num");
            SharedAddControl(num);
        }

        private void mnuCombo_Click(object sender, System.EventArgs e)
        {
            CDesignCombo cmb = new CDesignCombo(this);
            cmb.name = NextAvailableName("ComboBox");
            SharedAddControl(cmb);
        }

		private void mnuListBox_Click(object sender, System.EventArgs e){
			CDesignListBox lst = new CDesignListBox(this);
			lst.name = NextAvailableName("ListBox");
			SharedAddControl(lst);
		}

		private void mnuPanel_Click(object sender, System.EventArgs e)
        {
            CDesignPanel pnl = new CDesignPanel(this);
            pnl.name = NextAvailableName("Panel");
            SharedAddControl(pnl);
        }

        private void mnuRadioBtn_Click(object sender, System.EventArgs e)
        {
            CDesignRadio radio = new CDesignRadio(this);
            radio.name = NextAvailableName("RadioBtn");
            radio.Text = radio.name;
            SharedAddControl(radio);
            // Called after SharedAddControl because the parent, the form or a panel, is only known
            // once the control is placed.
            radio.SetBackColorToParent();
        }

        private void mnuCheckBox_Click(object sender, System.EventArgs e)
        {
            CDesignCheckBox chk = new CDesignCheckBox(this);
            chk.name = NextAvailableName("CheckBox");
            chk.Text = chk.name;
            SharedAddControl(chk);
            chk.SetBackColorToParent();
        }

        private void mnuImage_Click(object sender, System.EventArgs e)
        {
            CDesignImage pic = new CDesignImage(this);
            pic.name = NextAvailableName("Image");
            SharedAddControl(pic);
        }

        private void mnuDateTime_Click(object sender, System.EventArgs e)
        {
            CDesignDateTime dt = new CDesignDateTime(this);
			dt.name = NextAvailableName("Calendar");
            SharedAddControl(dt);
        }

        private void mnuLabel_Click(object sender, System.EventArgs e)
        {
            CDesignLabel lbl = new CDesignLabel(this);
			lbl.name = NextAvailableName("Label");
            lbl.Text = lbl.name;
            SharedAddControl(lbl);
            lbl.SetBackColorToParent();
        }

        private void mnuTimer_Click(object sender, System.EventArgs e)
        {
            CDesignTimer tmr = new CDesignTimer(this);
            tmr.name = NextAvailableName("Timer");
            SharedAddControl(tmr);
        }

        private void mnuOpenDialog_Click(object sender, System.EventArgs e)
        {
            CDesignOpenDialog od = new CDesignOpenDialog(this);
            od.name = NextAvailableName("OpenDialog");
            SharedAddControl(od);
        }

        private void mnuSaveDialog_Click(object sender, System.EventArgs e)
        {
            CDesignSaveDialog sd = new CDesignSaveDialog(this);
            sd.name = this.NextAvailableName("SaveDialog");
            this.SharedAddControl(sd);
        }

		private void mnuImageList_Click(object sender, System.EventArgs e)
		{
			CDesignImageList il = new CDesignImageList(this);
			il.name = NextAvailableName("ImageList");
			this.SharedAddControl(il);
		}

		private void mnuArrayList_Click(object sender, System.EventArgs e)
		{
			CDesignArrayList il = new CDesignArrayList(this);
			il.name = NextAvailableName("ArrayList");
			SharedAddControl(il);
		}

		private void mnuImageButton_Click(object sender, System.EventArgs e)
		{
            CDesignImageButton btn = new CDesignImageButton(this);
            btn.Text = NextAvailableName("ImageButton");
            btn.name = btn.Text;
            SharedAddControl(btn);
		}

		private void mnuTable_Click(object sender, System.EventArgs e)
		{
			CDesignTable table = new CDesignTable(this);
			table.name = NextAvailableName("Table");
			SharedAddControl(table);
		}

        /// <summary>
        ///  name,caption,picFile,bgdColor
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For example, Form1 with caption Main, no image and a white background gives
            // addform(Form1,"Main","",255,255,255)@.
            string s;
            s = "addform(" +
                Psik(name, true, false) +
                Psik(Text, true, true) +
                Psik(picFile, true, true) +
                Psik(BackColor.R, true) +
                Psik(BackColor.G, true) +
                Psik(BackColor.B, false) +
                ")@";
            return s;
        }

        public string Psik(string word, bool psik, bool qoute)
        {
            word = word.Replace("\"", "");
            word = word.Replace(")@", "");
            if (qoute)
                word = "\"" + word + "\"";
            if (psik)
                return word + ",";
            return word;
        }

        public string Psik(string word, bool psik)
        {
            return Psik(word, psik, false);
        }

        /// <summary>
        /// Numbers are formatted with CRunner.cul, the culture also used when reading values back.
        /// </summary>
        public string Psik(int number, bool psik)
        {
            if (psik)
                return number.ToString(CRunner.cul) + ",";
            return number.ToString(CRunner.cul);
        }

        /// <summary>
        /// Removes a form's block, from "addform(oldName," up to the next "\r\naddform(", together
        /// with the "\r\n" in front of it. With no later form, the cut stops 2 characters before
        /// the end, which keeps the final line break; callers trim End Sub first.
        /// </summary>
        private string RemoveForm(string str, string oldName)
        {
            int start = str.IndexOf("addform(" + oldName + ",");
            int fin = str.IndexOf("\r\naddform(", start + 5);
            if (fin == -1)
                fin = str.Length - 2;
            if (str.Substring(start - 2, 2) == "\r\n")
                start -= 2;
            str = str.Remove(start, fin - start);

            return str;
        }

        private void Save()
        {
            Form1.needToSave = true;
            // The page text is rebuilt around its closing End Sub line, which is taken off first
            // and added back at the end.
            StringBuilder sb = new StringBuilder(page.pageDesignText);
            /************ sb is a StringBuilder that holds designer code *****************/
            sb.Remove(sb.Length - 9, 9); //remove the code "End Sub\r\n"

            // A previously saved form's block is removed and its name dropped from alForms, so the
            // loop that follows only renames on a clash with a different form. A new form named
            // Form1 on a page that already has Form1 is saved as Form1s.
            if (page.alForms.Contains(oldName))
            {
                //remove the old one
                page.alForms.Remove(oldName);
                sb = new StringBuilder(this.RemoveForm(sb.ToString(), oldName));
            }
            /************ move to push this new form code into the buffer *****************/
            while (page.alForms.Contains(name))
                name += "s";

            //-----------add this form to the code
            sb.Append(((IDesignControl)alControls[0]).ToString() + "\r\n");
            // The form line comes first and the controls follow in alControls order, so parents
            // are written before their children. The menu lines come last, with menuText's leading
            // "\r\n" removed.
            foreach (IDesignControl c in alControls)
                if (!(c is frmDesign))
                    sb.Append(c.ToString() + "\r\n");
            //-----------add menuitems to the code
            if (menuText.Length > 0)
                sb.Append(menuText.Substring(2) + "\r\n");
            // Restores the closing line, registers the name in the page's form list, and asks the
            // main window to refresh its form menu and controls for this page.
            sb.Append("End Sub\r\n");
            page.pageDesignText = sb.ToString();

            page.alForms.Add(name);
            form1.MenuFormRefresh();
            form1.RefreshControls(page);
        }

        /*
         * Properties to be saved to the base code after you click OK
         */
        public void SpecialProperties(bool close, bool save)
        {
            // Apply step for the form's own extra fields. A changed image name is loaded from the
            // project folder, which must be known. If loading fails, picture mode is turned off
            // and the name is forgotten. An empty box removes the background image.
            if (save == true)
            {
                //Image
                if (txtImage.Text.Length > 0)
                {
                    if (txtImage.Text != picFile)
                    {
                        try
                        {
                            if (CRunner.b4pDir == "")
                                Form1.ShowSourceError("Unknown application directory. Please save the source code first.");
                            else
                            {
                                picFile = txtImage.Text;
                                LoadPicture();
                            }
                        }
                        catch
                        {
                            picMode = false;
                            picFile = "";
                            Form1.ShowSourceError("Error loading image file.");
                        }
                    }
                }
                else
                {
                    picFile = "";
                    picMode = false;
                }
            }
            /************* Enabled / Disabled *************/

            chkEnable.Enabled = close;
            // While the form is shown (close false), its position, size, font and visibility boxes
            // are disabled and the image box is enabled; close true reverses this for other
            // controls.
            chkVisible.Enabled = close;
            txtFontSize.Enabled = close;
            txtFontColor.Enabled = close;
            txtWidth.Enabled = close;
            txtHeight.Enabled = close;
            txtLeft.Enabled = close;
            txtTop.Enabled = close;
            txtImage.Enabled = !close;

            // The form's position and size boxes show fixed values, 0, 0, 240 and 264, rather than
            // the window's real bounds.
            if (close == false)
            {
                //if picFile == "" , the txtImage.Text = ""
                txtImage.Text = picFile;
                txtTop.Text = "0";
                txtLeft.Text = "0";
                txtWidth.Text = "240";
                txtHeight.Text = "264";
            }
            else
               txtImage.Text = "";
        }

        /// <summary>
        /// Fills the panel from the active control. It does nothing during a group selection, whose
        /// fields must stay blank. The control's SpecialProperties runs in the middle so it can
        /// adjust its own fields before the colours and font size are written.
        /// </summary>
        private void mnuProperties_Click()
        {
            if (this.MultiSelect == true)
                return;

            txtName.Text = activeControl.name;
            txtText.Text = activeControl.Text;

            chkEnable.Checked = activeControl.myEnabled;
            chkVisible.Checked = activeControl.myVisible;

            txtTop.Text = activeControl.Top.ToString(CRunner.cul);
            txtLeft.Text = activeControl.Left.ToString(CRunner.cul);
            txtHeight.Text = activeControl.Height.ToString(CRunner.cul);
            txtWidth.Text = activeControl.Width.ToString(CRunner.cul);

            activeControl.SpecialProperties(false, false);

            // Colours are shown as "R,G,B", the same form the colour buttons write and
            // CRunner.getColorFromString reads.
            txtColor.Text = activeControl.BackColor.R + "," + activeControl.BackColor.G + "," + activeControl.BackColor.B;
            txtFontColor.Text = activeControl.ForeColor.R + "," + activeControl.ForeColor.G + "," + activeControl.ForeColor.B;
            txtFontSize.Text = activeControl.font.Size.ToString(CRunner.cul);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Applying and then reloading shows the values as the control actually stored them.
            SaveProperties(true);
            mnuProperties_Click();
        }

        /*
         * Save the properties and close the properties panel.
         */
        private void SaveProperties(bool visible)
        {
            this.saveChanges = true;
            //multiselect
            if (!MultiSelect)
            {
                // Single-control apply. The name is checked first, and a rename also rewrites
                // event subs in the code. The position is applied only when its boxes are enabled
                // and the control is not the form. Any parse error jumps to the catch: the name
                // box is restored and an error is shown, while fields assigned before the failing
                // one stay applied.
                try
                {
                    CheckName(txtName.Text);
                    if (txtName.Text != activeControl.name)
                        ChangeName(activeControl.name, txtName.Text);
                    activeControl.name = txtName.Text;
                    activeControl.Text = txtText.Text;
                    activeControl.font = new Font(activeControl.font.Name, float.Parse(txtFontSize.Text, CRunner.cul), activeControl.font.Style);
                    activeControl.BackColor = CRunner.getColorFromString(txtColor.Text.ToLower(CRunner.cul));
                    activeControl.ForeColor = CRunner.getColorFromString(txtFontColor.Text.ToLower(CRunner.cul));

                    activeControl.myEnabled = chkEnable.Checked;
                    activeControl.myVisible = chkVisible.Checked;

                    if (txtLeft.Enabled && activeControl != this)
                    {
                        activeControl.Top = int.Parse(txtTop.Text, CRunner.cul);
                        activeControl.Left = int.Parse(txtLeft.Text, CRunner.cul);
                        activeControl.Width = int.Parse(txtWidth.Text, CRunner.cul);
                        activeControl.Height = int.Parse(txtHeight.Text, CRunner.cul);
                    }

                    activeControl.SpecialProperties(true, true);

                    activeControl.ChangeProperties();

                    pnlProperties.Visible = visible;
                }
                catch (Exception ex)
                {
                    txtName.Text = activeControl.name; //course won't allow txtName losing the focus if there is a error. so, resume the name now.
                    Form1.ShowSourceError("Invalid Property Value\r\n" + ex.Message);
                    // Ends any rubber-band drag, since the error box takes the mouse-up.
                    blnMouseDown = false;
                    this.Refresh();
                }
            }
            else
            {
                try
                {
                    // Group apply: an empty box or an Indeterminate check box leaves that property
                    // as it is on every member. The font name comes from activeControl and the
                    // style from each member.
                    foreach (IDesignControl i in alSelectedControls)
                    {
                        if (txtFontSize.Text.Length > 0)
                            i.font = new Font(activeControl.font.Name, float.Parse(txtFontSize.Text, CRunner.cul), i.font.Style);
                        if (txtColor.Text.Length > 0)
                            i.BackColor = CRunner.getColorFromString(txtColor.Text.ToLower(CRunner.cul));
                        if (txtFontColor.Text.Length > 0)
                            i.ForeColor = CRunner.getColorFromString(txtFontColor.Text.ToLower(CRunner.cul));
                        if (chkEnable.CheckState != CheckState.Indeterminate)
                            i.myEnabled = chkEnable.Checked;
                        if (chkVisible.CheckState != CheckState.Indeterminate)
                            i.myVisible = chkVisible.Checked;
                        if (txtWidth.Text.Length > 0)
                            i.Width = int.Parse(txtWidth.Text, CRunner.cul);
                        if (txtHeight.Text.Length > 0)
                            i.Height = int.Parse(txtHeight.Text, CRunner.cul);

                        i.ChangeProperties();
                    }
                }
                catch (Exception ex)
                {
                    Form1.ShowSourceError("Invalid Property Value\r\n" + ex.Message);
                    blnMouseDown = false;
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Renames event subs in the program code, for example Button1_Click to OK_Click, as whole
        /// words and case-insensitively. Names accepted by CheckName contain only letters and
        /// digits, so they go into the patterns unescaped.
        /// </summary>
        private void ChangeName(string oldName, string newName)
        {
            this.Cursor = Cursors.WaitCursor;
            foreach (string s in activeControl.EventsName)
            {
                int pos = s.IndexOf(" ");
                if (pos == -1)
                    pos = s.Length;
                Regex regex = new Regex("\\b" + oldName + "_" + s.Substring(0, pos) + "\\b", RegexOptions.IgnoreCase);
                string text = newName + "_" + s.Substring(0, pos);

                if (regex.IsMatch(form1.textBox1.Text))
                    form1.textBox1.Text = regex.Replace(form1.textBox1.Text, text);
            }

            // For the form, references such as " Form1." preceded by a space, tab or line break
            // become the new name, and its menu item lines are renamed too.
            if (activeControl is Form)
            {
                Regex regex = new Regex(@"(?<=[ \r\n\t])" + oldName + @"\.", RegexOptions.IgnoreCase);
                form1.textBox1.Text = regex.Replace(form1.textBox1.Text, newName + ".");
				if(menuText.Length>0)
					menuText = menuText.Replace("addmenuitem("+oldName.ToLower(CRunner.cul), "addmenuitem("+newName.ToLower(CRunner.cul));
            }
            this.Cursor = Cursors.Default;
        }

        /*
         * throws an exception if the Value is an invalid control's name
         */
        public void CheckName(string Value)
        {
            // A valid name starts with a letter, contains only letters and digits, and is no
            // keyword or constant. For example, "2nd", "my_box" and an empty string all throw.
            bool error = false;
            if (Value.Length >= 1 && Char.IsLetter(Value[0]))
            {
                foreach (char c in Value)
                    if (!Char.IsLetterOrDigit(c))
                    {
                        error = true;
                        break;
                    }
                if (form1.CRunner.htKeyWords.Contains(Value) ||
                    form1.CRunner.htGeneralKW.Contains(Value) ||
                    CRunner.htConstants.Contains(Value))
                    error = true;
                if (!error)
                    return;
            }
            throw new Exception("Invalid control name.");
        }

        public void ChangeProperties()
        {
            // The form has nothing else to update after its properties change, so it just
            // repaints.
            this.Refresh();
        }

        //multiselect
        private void BuildCorners(int x, int y)
        {
            // Records each control's edges relative to the press point, in form coordinates: a
            // control inside a design panel gets the panel's position added. A control at (50,30),
            // 40 by 20, with a press at (20,10) gives x1=30, x2=70, y1=20, y2=40.
            alControlsCorners.Clear();
            int offsetX, offsetY;
            ControlPosition tmp;
            foreach (Control ctrl in alControls)
            {
                if (!(ctrl is frmDesign))
                {
                    offsetX = 0;
                    offsetY = 0;
                    if (ctrl.Parent is CDesignPanel)
                    {
                        offsetX = ctrl.Parent.Left;
                        offsetY = ctrl.Parent.Top;
                    }
                    else
                        offsetX = offsetY = 0;
                    tmp = new ControlPosition(ctrl, ctrl.Left - x + offsetX, ctrl.Left + ctrl.Width - x + offsetX, ctrl.Top - y + offsetY, ctrl.Top + ctrl.Height - y + offsetY);
                    alControlsCorners.Add(tmp);
                }
            }
            // Without Ctrl, starting a band drops the previous group.
            if (!blnCtrlDown)
                MultiSelect = false;
        }

        //multiselect
        private void ResetSelectedControls()
        {
            // Clears the group and the band data and outlines every control black again.
            if (alSelectedControls.Count == 0)
                return;
            alSelectedControls.Clear();
            alControlsCorners.Clear();
            foreach (Control c in alControls)
            {
                if (!(c is frmDesign))
                {
                    ((IDesignControl)c).PenColor = Color.Black;
                    ((IDesignControl)c).Refresh();
                }
            }
        }

        //---------------------------------------------------------------------
        //multiselect
        //---------------------------------------------------------------------
        private void frmDesign_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A press on empty form area selects the form and starts a rubber band of zero size at
            // the press point.
            this.Focus();
            ActiveControl = this;
            blnMouseDown = true;
            rX1 = rX0 = e.X;
            rY1 = rY0 = e.Y;
            rWidth = rHeight = 0;

            BuildCorners(e.X, e.Y);
        }

        private void frmDesign_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!blnMouseDown)
                return;

            //multiselect
            int x0 = Math.Min(e.X, Math.Min(rX1, rX0));
            // The union of the old and new band, widened by one pixel, is used to find the area to
            // repaint.
            int y0 = Math.Min(e.Y, Math.Min(rY1, rY0));
            int x1 = Math.Max(e.X, Math.Max(rX1, rX0)) + 1;
            int y1 = Math.Max(e.Y, Math.Max(rY1, rY0)) + 1;

            rX1 = e.X;
            rY1 = e.Y;
            rWidth = e.X - rX0;
            rHeight = e.Y - rY0;
            // A control counts as hit when, on each axis, its edges lie on both sides of the start
            // point or the band reaches at least one edge in the same direction, so touching is
            // enough. With x1=30 and x2=70, a band width of 35 hits (35 >= 30), and a height of 25
            // with y1=20 also hits.
            foreach (ControlPosition c in alControlsCorners)
            {
                if (Math.Sign(c.x1) != Math.Sign(c.x2) ||
                    ((Math.Sign(rWidth) == Math.Sign(c.x1)) && (Math.Abs(rWidth) >= Math.Abs(c.x1))) ||
                    ((Math.Sign(rWidth) == Math.Sign(c.x2)) && (Math.Abs(rWidth) >= Math.Abs(c.x2))))
                {
                    if (Math.Sign(c.y1) != Math.Sign(c.y2) ||
                        ((Math.Sign(rHeight) == Math.Sign(c.y1)) && (Math.Abs(rHeight) >= Math.Abs(c.y1))) ||
                        ((Math.Sign(rHeight) == Math.Sign(c.y2)) && (Math.Abs(rHeight) >= Math.Abs(c.y2))))
                    {
                        ((IDesignControl)c.Control).PenColor = Color.Yellow;
                        ((IDesignControl)c.Control).Refresh();
                        c.inside = true;
                        continue;
                    }
                }
                // A control the band has left goes back to black, unless Ctrl is held and it was
                // already selected.
                if (c.inside == true)
                {
                    c.inside = false;
                    if (!blnCtrlDown || alSelectedControls.IndexOf(c.Control) == -1)
                        ((IDesignControl)c.Control).PenColor = Color.Black;
                    ((IDesignControl)c.Control).Refresh();
                }
            }
            // Repaints the band's region so the yellow outline drawn in OnPaint follows the
            // pointer.
            this.Invalidate(new Rectangle(Math.Max(x0, 0), Math.Max(0, y0), Math.Min(x1, CRunner.screenX), Math.Min(y1, CRunner.screenY)));
        }


        private void frmDesign_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Clearing the flag first means the next paint no longer draws the band.
            blnMouseDown = false;
            rX0 = rX1 = 0;
            rY0 = rY1 = 0;
            //multiselect test
            foreach (ControlPosition c in alControlsCorners)
            {
                // Adds every control still marked as inside that is not already selected.
                if (c.inside == true && alSelectedControls.IndexOf(c.Control) == -1)
                {
                    alSelectedControls.Add(c.Control);
                    ((IDesignControl)c.Control).Refresh();
                }
            }
            alControlsCorners.Clear();
            // One hit becomes an ordinary single selection, and two or more start group editing.
            if (alSelectedControls.Count == 1)
            {
                ActiveControl = (IDesignControl)alSelectedControls[0];
                alSelectedControls.Clear();
            }
            else if (alSelectedControls.Count > 0)
            {
                MultiSelect = true;
            }
            this.Refresh();
        }

        //***** IDesignControl Members ******
        public Color PenColor
        {
            set
            {
                // The form's colour affects only the outline of the screen area in OnPaint.
                pen.Color = value;
            }
        }

        public string[] EventsName
        {
            get
            {
                // The static list shared by all design windows. Event_Click and ChangeName split
                // each entry at the first space.
                return events;
            }
        }

        #region IDesignControl Members

        /// <summary>
        /// These explicit members let the panel code read and set the window's own position and
        /// size, but SaveProperties skips them for the form.
        /// </summary>
        int IDesignControl.Top
        {
            get
            {
                return base.Top;
            }
            set
            {
                base.Top = value;
            }
        }

        int IDesignControl.Left
        {
            get
            {
                return base.Left;
            }
            set
            {
                base.Left = value;
            }
        }

        int IDesignControl.Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        int IDesignControl.Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }

        #endregion

        /// <summary>
        /// Stored only for the panel and the designer text; not applied to the design window
        /// itself.
        /// </summary>
        public bool myEnabled
        {
            get
            {
                return enabledVal;
            }
            set
            {
                enabledVal = value;
            }
        }

        public bool myVisible
        {
            get
            {
                return visibleVal;
            }
            set
            {
                visibleVal = value;
            }
        }

        protected override void OnKeyDown (KeyEventArgs e)
        {
            this.MyKeyDown(e);
		}

		/// <summary>
		/// Only Ctrl is tracked, and the flag stays set until the next key release.
		/// </summary>
		public void MyKeyDown (KeyEventArgs e)
		{
			if (e.KeyCode == Keys.ControlKey)
				blnCtrlDown = true;
		}

        public void MyKeyPress (KeyPressEventArgs e)
        {
        }

        private void frmDesign_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key release clears the flag, not only Ctrl.
            blnCtrlDown = false;
        }

        private void frmDesign_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Pending panel edits are applied before asking. Yes writes the form into the page, No
            // discards it, and Cancel keeps the window open.
            if (this.saveChanges)
            {
                if (activeControl != null)
                    SaveProperties(true);
                DialogResult chk = MessageBox.Show("Do you want to keep changes?", "Basic4ppc", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                switch (chk)
                {
                    //Yes
                    case DialogResult.Yes:
                        Save();
                        break;
                    //No
                    case DialogResult.No:
                        break;
                    //Cancel
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // For one control, reloading the panel discards the values typed into it.
            if (!this.MultiSelect)
            {
                this.mnuProperties_Click();
                return;
            }
            // MultiSelect can't detect which controls are selected UNLESS
            // multiSelect = false. So, set multiSelect = false and then true.
            this.blnMultiSelect = false;
            // Running the setter again blanks the group fields, which discards any typed group
            // values.
            this.MultiSelect = true;
        }

        private void btnNext_Click(object sender, System.EventArgs e)
        {
            // Cycles through alControls order and wraps to the form. With the form and three
            // controls, index 3 goes to 0. When the active control is not in the list, the panel
            // is just applied.
            int pos = alControls.IndexOf(activeControl);
            if (pos == -1)
            {
                SaveProperties(true);
                return;
            }
            pos = (pos + 1) % alControls.Count;
            this.ActiveControl = (IDesignControl)alControls[pos];
            mnuProperties_Click();
        }

        /// <summary>
        /// Duplicates the active control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuDuplicate_Click(object sender, System.EventArgs e)
        {
            // Group duplicate. After CopyControl, the new panel is read from alControls[1], and
            // each child copy from the entry right after the source panel. The child copies are
            // moved into the new panel, shifted 10 pixels up and left, and placed after it. Other
            // members are copied unless their parent is also selected, and their copy is read from
            // the entry right after that parent.
            if (alSelectedControls.Count > 0)
            {
                //multiselect
                ArrayList alTmp = new ArrayList();
                this.saveChanges = true;
                Control c;
                foreach (IDesignControl i in alSelectedControls)
                {
                    if (i is CDesignPanel)
                    {
                        i.CopyControl();
                        c = (Control)alControls[1];
                        alTmp.Add(c);
                        foreach (IDesignControl c2 in ((CDesignPanel)i).Controls)
                        {
                            c2.CopyControl();
                            Control tmp = (Control)alControls[alControls.IndexOf(i) + 1];
                            alTmp.Add(tmp);
                            tmp.Parent = c;
                            tmp.Top -= 10;
                            tmp.Left -= 10;
                            alControls.Remove(tmp);
                            alControls.Insert(alControls.IndexOf(c) + 1, tmp);
                        }
                    }
                    else
                        if ((((Control)i).Parent == this) || (alSelectedControls.IndexOf(((Control)i).Parent) == -1))
						{
							i.CopyControl();
							alTmp.Add(alControls[alControls.IndexOf(((Control)i).Parent) + 1]);
						}
                }

                // Ending group mode outlines the originals black, and then the copies become the
                // new yellow group.
                this.MultiSelect = false;
                alSelectedControls = (ArrayList)alTmp.Clone();
                foreach (IDesignControl i in this.alSelectedControls)
                {
                    i.PenColor = Color.Yellow;
                    i.Refresh();
                }
                this.MultiSelect = true;
                return;
            }
            if (activeControl == this)
                return;
            // For a single panel, the copy comes from alControls[1] and its children are copied
            // and moved into it, as in the group case.
            if (activeControl is CDesignPanel)
            {
                activeControl.CopyControl();
                Control c = (Control)alControls[1];
                foreach (IDesignControl c2 in ((CDesignPanel)activeControl).Controls)
                {
                    c2.CopyControl();
                    Control tmp = (Control)alControls[alControls.IndexOf(activeControl) + 1];
                    tmp.Parent = c;
                    tmp.Top -= 10;
                    tmp.Left -= 10;
                    alControls.Remove(tmp);
                    alControls.Insert(alControls.IndexOf(c) + 1, tmp);
                }
            }
            else
            {
                activeControl.CopyControl();
            }
            saveChanges = true;
        }

        
        /// <summary>
        /// Deletes the active control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void mnuDeleteControl_Click(object sender, System.EventArgs e)
		{
			// Group delete after one confirmation. Panel children are deleted from the last index
			// down, because each removal shrinks the collection. Members that no longer have a
			// parent were already removed with their panel.
			if(alSelectedControls.Count > 0)
			{
				if(MessageBox.Show("Delete all selected controls?","Basic4ppc",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1) == DialogResult.No)
					return;
			//multiselect
                int i;
                foreach (Control c in alSelectedControls){
					if(c.Parent != null)
					{
						if(c is Panel && c.Controls.Count > 0)
						{
							for (i=c.Controls.Count-1;i>=0;i--)
								DeleteControl(c.Controls[i]);
						}
						DeleteControl(c);
					}
                }
				MultiSelect = false;
				ActiveControl =this;
				return;
			}
			// The form itself cannot be deleted.
			if(activeControl == this)
				return;

			saveChanges = true;
			// A panel with children needs confirmation, and its children are removed before the
			// panel.
			if(activeControl is Panel && ((Control)activeControl).Controls.Count > 0)
			{
				if(MessageBox.Show("Delete the panel and the controls within it?","Basic4ppc",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1) == DialogResult.No)
					return;
				Control panel = (Control)activeControl;
				for (int i=panel.Controls.Count-1;i>=0;i--)
					DeleteControl(panel.Controls[i]);
			}
			activeControl.SpecialProperties(true,false);
			DeleteControl((Control)activeControl);
			// Clearing activeControl first makes the setter skip saving panel values into the
			// deleted control.
			activeControl = null;
			ActiveControl =this;
		}

		private void DeleteControl(Control crl)
		{
			// A control that is detached and out of alControls is no longer written by Save.
			crl.Parent = null;
			alControls.Remove(crl);
		}


        /// <summary>
        /// Deletes the current form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuDeleteForm_Click(object sender, System.EventArgs e)
        {
            DialogResult result = MessageBox.Show("Do you want to delete this form?", "Basic4ppc", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (result == DialogResult.Yes)
            {
                DeleteForm();
                // Clearing saveChanges keeps Close from asking again or saving the deleted form.
                saveChanges = false;
                this.Close();
            }
        }

        private void DeleteForm()
        {
            // A form that was never saved has no block in the page, so only the main window is
            // refreshed.
            if (oldName != "")
            {
                StringBuilder sb = new StringBuilder(page.pageDesignText);
                /************ sb is a StringBuilder that holds designer code *****************/
                sb.Remove(sb.Length - 9, 9); //remove the code "End Sub\r\n"

                page.alForms.Remove(oldName);
                sb = new StringBuilder(this.RemoveForm(sb.ToString(), oldName));

                sb.Append("End Sub\r\n");
                page.pageDesignText = sb.ToString();
                Form1.needToSave = true;
            }
            //----------
            form1.MenuFormRefresh();
            form1.RefreshControls(page);
        }

		private void mnuMoveFormToAnotherModule_Click(object sender, System.EventArgs e)
		{
            DialogResult result = MessageBox.Show("Do you want to move this form?", "Basic4ppc", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if(result == DialogResult.Yes)
			{
				MenuItem mnu = (MenuItem)sender;
				// The target page is looked up by the lower-cased menu text.
				CCodePage DestPage = (CCodePage)form1.htCodePages[mnu.Text.ToLower(CRunner.cul)];
				//Make sure we dont have a conflict with names before we move it

				foreach (string formName in DestPage.alForms)
				{
					// A form with the same name, compared case-insensitively, already on the
					// target page blocks the move.
					if(name.ToLower(CRunner.cul) == formName.ToLower(CRunner.cul))
					{
						Form1.ShowSourceError("A form with this name already exists.");
						return;
					}
				}
                // The form is removed from this page, and then Save writes it into the target as a
                // new form, because oldName is empty.
                DeleteForm();
                form1.RefreshControls(page);
				page = DestPage;
                oldName = "";
				//Save it in the new page
				Save();
				//Close this form
                this.saveChanges = false;
				this.Close();
			}
		}

		private void mnuSnapToGrid_Click(object sender, System.EventArgs e)
		{
			// Toggles between no snapping (1) and the remembered size. With a remembered size of
			// 1, both states snap to 1.
			if(gridSize>1)
			{
				gridSize = 1;
				mnuSnapToGrid.Checked = false;
			}
			else
			{
				mnuSnapToGrid.Checked = true;
				gridSize = oldGridSize;
			}
		}

		private void mnuChangeParent_Click(object sender, System.EventArgs e)
        {
			// A group can be reparented only when all members share one parent and none is a
			// panel. The first member is stored as movingControl, and the next click on a target
			// completes the move in the ActiveControl setter.
			if(alSelectedControls.Count > 0)
			{
				foreach (Control c in alSelectedControls)	
				{
					if(c.Parent != ((Control)alSelectedControls[0]).Parent || c is CDesignPanel)
					{
						MessageBox.Show("Selected controls must be at the same level.","Basic4ppc",MessageBoxButtons.OK,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
						return;
					}
				}
				this.saveChanges = true;
				MessageBox.Show("Choose parent for the selected controls.","Basic4ppc",MessageBoxButtons.OK,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				movingControl = (IDesignControl)alSelectedControls[0];
				return;
			}
            // The form and panels cannot be moved into another container this way.
            if (activeControl == this)
                return;
			if(activeControl is CDesignPanel)
                return;
			saveChanges = true;

			MessageBox.Show("Choose parent for: "+activeControl.name,"Basic4ppc",MessageBoxButtons.OK,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
			movingControl = activeControl;
		}

		//mnuHelp_Click
		private void mnuHelp_Click(object sender, System.EventArgs e)
		{
			form1.mnuHelp_Click(sender,e);
		}

		//mnuMenu_Click
        private void mnuMenu_Click(object sender, System.EventArgs e)
        {
            // Panel values are applied before the menu editor opens, and the panel is reloaded
            // after it closes.
            if (activeControl != null)
                SaveProperties(true);
            Dbasic.frmMenu menuForm = new frmMenu(this, form1);
            menuForm.ShowDialog();
            if (activeControl != null)
                mnuProperties_Click();
        }

        //mnuBringToFront_Click
        private void mnuBringToFront_Click(object sender, System.EventArgs e)
        {
            if (alSelectedControls.Count > 0)
            {
                //multiselect
                this.saveChanges = true;
                // Each control goes to the top of its container and right after its parent in
                // alControls, the same position SharedAddControl uses.
                foreach (Control c in alSelectedControls)
                {
                    c.BringToFront();
                    alControls.Remove(c);
                    alControls.Insert(alControls.IndexOf(c.Parent) + 1, c);
                }
                return;
            }
            if (activeControl == null || activeControl == this)
                return;
            this.saveChanges = true;
            Control crl = (Control)activeControl;
            crl.BringToFront();
            alControls.Remove(crl);
            alControls.Insert(alControls.IndexOf(crl.Parent) + 1, crl);
        }

        //mnuSendToBack_Click
        private void mnuSendToBack_Click(object sender, System.EventArgs e)
        {
            if (alSelectedControls.Count > 0)
            {
                //multiselect
                this.saveChanges = true;
                // Sending a control back moves it to the end of alControls. For a panel, any of
                // its children that now come before it are moved to the end too, so children still
                // follow their parent. [form, btn (in P), P, x] becomes [form, x, P, btn].
                Control crl;
                foreach (Control c in alSelectedControls)
                {
                    c.SendToBack();
                    alControls.Remove(c);
                    alControls.Add(c);
                    if (c is CDesignPanel)
                    {
                        int comp = alControls.Count - 1;
                        for (int i = 1; i < comp; i++)
                        {
                            crl = (Control)alControls[i];
                            if (crl == c)
                                break;
                            if (crl.Parent == c)
                            {
                                alControls.Remove(crl);
                                alControls.Add(crl);
                                // The list shifted left after the removal, so the same index is
                                // checked again.
                                i--;
                            }
                        }
                    }
                }
                return;
            }
            if (activeControl == null || activeControl == this)
                return;
            this.saveChanges = true;
            Control ctrl = (Control)activeControl;
            ctrl.SendToBack();
            alControls.Remove(ctrl);
            alControls.Add(ctrl);
            if (ctrl is CDesignPanel)
            {
                int comp = alControls.Count - 1;
                for (int i = 1; i < comp; i++)
                {
                    Control crl = (Control)alControls[i];
                    if (crl == ctrl)
                        return;
                    if (crl.Parent == ctrl)
                    {
                        alControls.Remove(crl);
                        alControls.Add(crl);
                        i--;
                    }
                }
            }
        }

		//mnuGridSize_Click
        private void mnuGridSize_Click(object sender, System.EventArgs e)
        {
            // The dialog accepts 1 to 50 and starts at the remembered size. Its result becomes
            // both the current and the remembered grid size, and snapping is switched on.
            gridSize = oldGridSize;
            frmGridSize mForm = new frmGridSize("Grid Size",1,50,gridSize);
            mForm.ShowDialog();
            
            gridSize = frmGridSize.returnValue;
            oldGridSize = gridSize;
            mnuSnapToGrid.Checked = true;
		}  

		private void mnuSipLine_Click(object sender, System.EventArgs e)
		{
			// The static flag changes too, so later design windows show the same setting.
			mnuSipLine.Checked = !mnuSipLine.Checked;
			blnSipLine = mnuSipLine.Checked;
			this.Refresh();
		}

        private void txtImage_EnabledChanged(object sender, System.EventArgs e)
        {
            // These handlers keep each picker button enabled exactly when its text box is.
            btnImage.Enabled = txtImage.Enabled;
        }

        private void txtFontColor_EnabledChanged(object sender, System.EventArgs e)
		{
            btnFontColor.Enabled = this.txtFontColor.Enabled;
		}

        private void txtColor_EnabledChanged(object sender, System.EventArgs e)
		{
            btnColor.Enabled = this.txtColor.Enabled;
		}

        /// <summary>
        /// The project folder must be known. A file picked from another folder is copied into it,
        /// overwriting a file of the same name, and only the file name is stored, because
        /// LoadPicture combines it with that folder.
        /// </summary>
        private void btnImage_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (CRunner.b4pDir == "")
                {
                    Form1.ShowSourceError("Unknown application directory. Please save the source code first.");
                    return;
                }
                if (this.openImageFile.ShowDialog() == DialogResult.OK)
                {
                    string file = Path.GetFileName(this.openImageFile.FileName);
                    if (Path.GetDirectoryName(this.openImageFile.FileName) != CRunner.b4pDir)
                    {
                        File.Copy(this.openImageFile.FileName, Path.Combine(CRunner.b4pDir, file), true);
                        MessageBox.Show("File copied to:\n" + CRunner.b4pDir, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    this.txtImage.Text = file;

                    this.SaveProperties(true);
                    this.mnuProperties_Click();
                }
            }
            catch
            {
                Form1.ShowSourceError("Error loading image.");
            }
        }

        private void mnuScreenSize_Click(object sender, System.EventArgs e)
        {
            // The dialog works in window size, so 2 is added to the width and 52 to the height,
            // and both are removed again afterwards. A 240-wide screen is shown as 242.
            frmScreenSize mForm = new frmScreenSize(this,CRunner.screenX + 2, CRunner.screenY + 52);
            mForm.ShowDialog();
            CRunner.screenX = frmScreenSize.width - 2;
            CRunner.screenY = frmScreenSize.height - 52;
            SetScreenSize();
            // The screen size is shared through CRunner and saved with the project, so the project
            // is marked changed.
            Form1.needToSave = true;
        }

        private void SetScreenSize()
        {
            // Unlocks the fixed window size, resizes, then locks it again. The properties panel
            // sits right of the screen area. When the screen is shorter than the panel (470),
            // panel1 fills the space below the screen; with screenY 268, the window is 527 high
            // and panel1 starts at 269.
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.MaximumSize = new System.Drawing.Size(0, 0);
            this.Width = CRunner.screenX + this.pnlProperties.Width + 8;
            if (CRunner.screenY >= this.pnlProperties.Height)
            {
                this.Height = CRunner.screenY + 57;
                panel1.Left = CRunner.screenX + 1;
                panel1.Top = this.pnlProperties.Height;
                panel1.Height = this.Height - this.pnlProperties.Height;
            }
            else
            {
                this.Height = this.pnlProperties.Height + 57;
                panel1.Left = 0;
                panel1.Top = CRunner.screenY + 1;
                panel1.Height = this.Height - CRunner.screenY;
            }
            this.MinimumSize = this.Size;
            this.MaximumSize = this.Size;
            pnlProperties.Left = CRunner.screenX + 1;
            // The background image is rebuilt so that destRect matches the new screen size.
            if (this.picMode == true)
                LoadPicture();
            this.Refresh();
        }


        //when a .b4p file got corrupted - just happened once
        public static string FixCorruptedDesignText(string str)
        {
        	// Rebuilds the designer text from its header onward. Each entry starts at an 'a' and
        	// is copied through the next ")@", then written on its own line. Any other characters
        	// between entries are dropped, as is the final End Sub, which is written again at the
        	// end. "xx\naddlabel(L1)@" becomes "addlabel(L1)@\r\n".
        	StringBuilder sb = new StringBuilder();
        	int i = "Sub designer\r\n".Length;
        	sb.Append("Sub designer\r\n");
        	while(i < str.Length - "End Sub\r\n".Length){
        		if(str[i++]=='a'){//addtextbox(...)@
        			sb.Append("a");
        			for(; !(str[i]==')' && str[i+1]=='@'); i++)
        				sb.Append(str[i]);
					sb.Append(")@\r\n");
        		}
        	}
            sb.Append("End Sub\r\n");
            return sb.ToString();
        }
    }
}
