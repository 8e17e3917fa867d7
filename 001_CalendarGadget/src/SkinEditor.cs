namespace CalendarGadget
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;
	using System.Globalization;

	/// <summary>
	/// <c>SkinEditor</c> class.
	/// Inherits from the type <c>System.Windows.Forms.Form</c>.
	/// Provides the skin editor dialog.
	/// </summary>
	public class SkinEditor: Form
	{
		private IContainer components;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonAdd;
		private System.Windows.Forms.ToolStripMenuItem titleToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem yearToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem weekdaysToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem monthToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton newToolStripButton;
		private System.Windows.Forms.ToolStripButton openToolStripButton;
		private System.Windows.Forms.ToolStripButton saveToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
		private System.Windows.Forms.ToolStripButton cutToolStripButton;
		private System.Windows.Forms.ToolStripButton copyToolStripButton;
		private System.Windows.Forms.ToolStripButton pasteToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton helpToolStripButton;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ToolStripButton toolStripButtonBringToFront;
		private System.Windows.Forms.ToolStripButton toolStripButtonSendToBack;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem dayToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem dayOfWeekToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem imageFrameToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem textToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem analogClockToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonImages;
		private System.Windows.Forms.ToolStripMenuItem imageToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem removeImageToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exportImagesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem refreshImagesToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip imageNodeContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem updateImageNodeItem;
		private System.Windows.Forms.ToolStripMenuItem exportImageNodeItem;
		private System.Windows.Forms.ToolStripMenuItem removeImageNodeItem;

		private Skin skin;
		private Skin skinClone;
		private string skinFileName;
		private TreeNode images;
		private TreeNode calendar;
		private TreeNode notice;
		private ControlNode currentControl;
		private ControlNode copyControl;
		private TreeNode targetNode;

		/// <summary>
		/// Cleans up the resources that are used by the <c>SkinEditor</c> object and this form.
		/// </summary>
		/// <param name="disposing">Indicates whether it is cleaning up managed resources.
		/// This value is <b>true</b> if the managed resources should be cleaned up;
		/// otherwise, <b>false</b>.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initializes the components and controls for the <c>SkinEditor</c> object.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SkinEditor));
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripDropDownButtonAdd = new System.Windows.Forms.ToolStripDropDownButton();
			this.titleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.yearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.weekdaysToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.monthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dayOfWeekToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.imageFrameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.textToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.analogClockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripDropDownButtonImages = new System.Windows.Forms.ToolStripDropDownButton();
			this.imageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportImagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.refreshImagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.cutToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.copyToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.pasteToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonBringToFront = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSendToBack = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.helpToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.treeView = new System.Windows.Forms.TreeView();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.imageNodeContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.updateImageNodeItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportImageNodeItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeImageNodeItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip.SuspendLayout();
			this.imageNodeContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.newToolStripButton,
			this.openToolStripButton,
			this.saveToolStripButton,
			this.toolStripSeparator,
			this.toolStripDropDownButtonAdd,
			this.toolStripDropDownButtonImages,
			this.toolStripSeparator3,
			this.cutToolStripButton,
			this.copyToolStripButton,
			this.pasteToolStripButton,
			this.toolStripSeparator1,
			this.toolStripButtonBringToFront,
			this.toolStripButtonSendToBack,
			this.toolStripSeparator2,
			this.helpToolStripButton});
			this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.Name = "toolStrip";
			// 
			// newToolStripButton
			// 
			resources.ApplyResources(this.newToolStripButton, "newToolStripButton");
			this.newToolStripButton.Name = "newToolStripButton";
			this.newToolStripButton.Click += new System.EventHandler(this.newToolStripButton_Click);
			// 
			// openToolStripButton
			// 
			resources.ApplyResources(this.openToolStripButton, "openToolStripButton");
			this.openToolStripButton.Name = "openToolStripButton";
			this.openToolStripButton.Click += new System.EventHandler(this.openToolStripButton_Click);
			// 
			// saveToolStripButton
			// 
			resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
			this.saveToolStripButton.Name = "saveToolStripButton";
			this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
			// 
			// toolStripSeparator
			// 
			this.toolStripSeparator.Name = "toolStripSeparator";
			resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
			// 
			// toolStripDropDownButtonAdd
			// 
			this.toolStripDropDownButtonAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.titleToolStripMenuItem,
			this.yearToolStripMenuItem,
			this.weekdaysToolStripMenuItem,
			this.monthToolStripMenuItem,
			this.dayToolStripMenuItem,
			this.dayOfWeekToolStripMenuItem,
			this.imageFrameToolStripMenuItem,
			this.textToolStripMenuItem,
			this.analogClockToolStripMenuItem});
			resources.ApplyResources(this.toolStripDropDownButtonAdd, "toolStripDropDownButtonAdd");
			this.toolStripDropDownButtonAdd.Name = "toolStripDropDownButtonAdd";
			// 
			// titleToolStripMenuItem
			// 
			this.titleToolStripMenuItem.Name = "titleToolStripMenuItem";
			resources.ApplyResources(this.titleToolStripMenuItem, "titleToolStripMenuItem");
			this.titleToolStripMenuItem.Click += new System.EventHandler(this.titleToolStripMenuItem_Click);
			// 
			// yearToolStripMenuItem
			// 
			this.yearToolStripMenuItem.Name = "yearToolStripMenuItem";
			resources.ApplyResources(this.yearToolStripMenuItem, "yearToolStripMenuItem");
			this.yearToolStripMenuItem.Click += new System.EventHandler(this.yearToolStripMenuItem_Click);
			// 
			// weekdaysToolStripMenuItem
			// 
			this.weekdaysToolStripMenuItem.Name = "weekdaysToolStripMenuItem";
			resources.ApplyResources(this.weekdaysToolStripMenuItem, "weekdaysToolStripMenuItem");
			this.weekdaysToolStripMenuItem.Click += new System.EventHandler(this.weekdaysToolStripMenuItem_Click);
			// 
			// monthToolStripMenuItem
			// 
			this.monthToolStripMenuItem.Name = "monthToolStripMenuItem";
			resources.ApplyResources(this.monthToolStripMenuItem, "monthToolStripMenuItem");
			this.monthToolStripMenuItem.Click += new System.EventHandler(this.monthToolStripMenuItem_Click);
			// 
			// dayToolStripMenuItem
			// 
			this.dayToolStripMenuItem.Name = "dayToolStripMenuItem";
			resources.ApplyResources(this.dayToolStripMenuItem, "dayToolStripMenuItem");
			this.dayToolStripMenuItem.Click += new System.EventHandler(this.dayToolStripMenuItem_Click);
			// 
			// dayOfWeekToolStripMenuItem
			// 
			this.dayOfWeekToolStripMenuItem.Name = "dayOfWeekToolStripMenuItem";
			resources.ApplyResources(this.dayOfWeekToolStripMenuItem, "dayOfWeekToolStripMenuItem");
			this.dayOfWeekToolStripMenuItem.Click += new System.EventHandler(this.dayOfWeekToolStripMenuItem_Click);
			// 
			// imageFrameToolStripMenuItem
			// 
			this.imageFrameToolStripMenuItem.Name = "imageFrameToolStripMenuItem";
			resources.ApplyResources(this.imageFrameToolStripMenuItem, "imageFrameToolStripMenuItem");
			this.imageFrameToolStripMenuItem.Click += new System.EventHandler(this.imageFrameToolStripMenuItem_Click);
			// 
			// textToolStripMenuItem
			// 
			this.textToolStripMenuItem.Name = "textToolStripMenuItem";
			resources.ApplyResources(this.textToolStripMenuItem, "textToolStripMenuItem");
			this.textToolStripMenuItem.Click += new System.EventHandler(this.textToolStripMenuItem_Click);
			// 
			// analogClockToolStripMenuItem
			// 
			this.analogClockToolStripMenuItem.Name = "analogClockToolStripMenuItem";
			resources.ApplyResources(this.analogClockToolStripMenuItem, "analogClockToolStripMenuItem");
			this.analogClockToolStripMenuItem.Click += new System.EventHandler(this.analogClockToolStripMenuItem_Click);
			// 
			// toolStripDropDownButtonImages
			// 
			this.toolStripDropDownButtonImages.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.imageToolStripMenuItem,
			this.removeImageToolStripMenuItem,
			this.exportImagesToolStripMenuItem,
			this.refreshImagesToolStripMenuItem});
			resources.ApplyResources(this.toolStripDropDownButtonImages, "toolStripDropDownButtonImages");
			this.toolStripDropDownButtonImages.Name = "toolStripDropDownButtonImages";
			// 
			// imageToolStripMenuItem
			// 
			this.imageToolStripMenuItem.Name = "imageToolStripMenuItem";
			resources.ApplyResources(this.imageToolStripMenuItem, "imageToolStripMenuItem");
			this.imageToolStripMenuItem.Click += new System.EventHandler(this.imageToolStripMenuItem_Click);
			// 
			// removeImageToolStripMenuItem
			// 
			this.removeImageToolStripMenuItem.Name = "removeImageToolStripMenuItem";
			resources.ApplyResources(this.removeImageToolStripMenuItem, "removeImageToolStripMenuItem");
			this.removeImageToolStripMenuItem.Click += new System.EventHandler(this.removeImageToolStripMenuItem_Click);
			// 
			// exportImagesToolStripMenuItem
			// 
			this.exportImagesToolStripMenuItem.Name = "exportImagesToolStripMenuItem";
			resources.ApplyResources(this.exportImagesToolStripMenuItem, "exportImagesToolStripMenuItem");
			this.exportImagesToolStripMenuItem.Click += new System.EventHandler(this.exportImagesToolStripMenuItem_Click);
			// 
			// refreshImagesToolStripMenuItem
			// 
			this.refreshImagesToolStripMenuItem.Name = "refreshImagesToolStripMenuItem";
			resources.ApplyResources(this.refreshImagesToolStripMenuItem, "refreshImagesToolStripMenuItem");
			this.refreshImagesToolStripMenuItem.Click += new System.EventHandler(this.refreshImagesToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// cutToolStripButton
			// 
			resources.ApplyResources(this.cutToolStripButton, "cutToolStripButton");
			this.cutToolStripButton.Name = "cutToolStripButton";
			this.cutToolStripButton.Click += new System.EventHandler(this.cutToolStripButton_Click);
			// 
			// copyToolStripButton
			// 
			resources.ApplyResources(this.copyToolStripButton, "copyToolStripButton");
			this.copyToolStripButton.Name = "copyToolStripButton";
			this.copyToolStripButton.Click += new System.EventHandler(this.copyToolStripButton_Click);
			// 
			// pasteToolStripButton
			// 
			resources.ApplyResources(this.pasteToolStripButton, "pasteToolStripButton");
			this.pasteToolStripButton.Name = "pasteToolStripButton";
			this.pasteToolStripButton.Click += new System.EventHandler(this.pasteToolStripButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonBringToFront
			// 
			resources.ApplyResources(this.toolStripButtonBringToFront, "toolStripButtonBringToFront");
			this.toolStripButtonBringToFront.Name = "toolStripButtonBringToFront";
			this.toolStripButtonBringToFront.Click += new System.EventHandler(this.toolStripButtonBringToFront_Click);
			// 
			// toolStripButtonSendToBack
			// 
			resources.ApplyResources(this.toolStripButtonSendToBack, "toolStripButtonSendToBack");
			this.toolStripButtonSendToBack.Name = "toolStripButtonSendToBack";
			this.toolStripButtonSendToBack.Click += new System.EventHandler(this.toolStripButtonSendToBack_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// helpToolStripButton
			// 
			this.helpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.helpToolStripButton, "helpToolStripButton");
			this.helpToolStripButton.Name = "helpToolStripButton";
			// 
			// propertyGrid
			// 
			resources.ApplyResources(this.propertyGrid, "propertyGrid");
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.ToolbarVisible = false;
			this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			// 
			// treeView
			// 
			resources.ApplyResources(this.treeView, "treeView");
			this.treeView.HideSelection = false;
			this.treeView.Name = "treeView";
			this.treeView.ShowRootLines = false;
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.Abort;
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// imageNodeContextMenuStrip
			// 
			this.imageNodeContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.updateImageNodeItem,
			this.exportImageNodeItem,
			this.removeImageNodeItem});
			this.imageNodeContextMenuStrip.Name = "imageNodeContextMenuStrip";
			this.imageNodeContextMenuStrip.ShowImageMargin = false;
			resources.ApplyResources(this.imageNodeContextMenuStrip, "imageNodeContextMenuStrip");
			// 
			// updateImageNodeItem
			// 
			this.updateImageNodeItem.Name = "updateImageNodeItem";
			resources.ApplyResources(this.updateImageNodeItem, "updateImageNodeItem");
			this.updateImageNodeItem.Click += new System.EventHandler(this.updateImageNodeItem_Click);
			// 
			// exportImageNodeItem
			// 
			this.exportImageNodeItem.Name = "exportImageNodeItem";
			resources.ApplyResources(this.exportImageNodeItem, "exportImageNodeItem");
			this.exportImageNodeItem.Click += new System.EventHandler(this.exportImageNodeItem_Click);
			// 
			// removeImageNodeItem
			// 
			this.removeImageNodeItem.Name = "removeImageNodeItem";
			resources.ApplyResources(this.removeImageNodeItem, "removeImageNodeItem");
			this.removeImageNodeItem.Click += new System.EventHandler(this.removeImageToolStripMenuItem_Click);
			// 
			// SkinEditor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.treeView);
			this.Controls.Add(this.propertyGrid);
			this.Name = "SkinEditor";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.imageNodeContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Constructs a new instance of the <c>SkinEditor</c> class.
		/// </summary>
		public SkinEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Raises the <c>Control.Load</c> event.
		/// </summary>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			this.Icon = Properties.Resources.CalendarGadget;
			// restore location setting within screen boundaries
			Point point;
			// Point.IsEmpty is true for (0,0), so a location saved at exactly 0,0 is not restored.
			if(!Program.UserConfiguration.EditSkinDialogLocation.IsEmpty)
			{
				point = Program.UserConfiguration.EditSkinDialogLocation;
				// Only coordinates from 0 to 1999 are accepted. A saved point such as (-8,100) is
				// ignored and the default location is kept.
				if(point.X >= 0 && point.X < 2000 && point.Y >= 0 && point.Y < 2000)
				{
					this.Location = point;
				}
			}
			// restore size setting within plausible value boundaries
			Size size;
			if(!Program.UserConfiguration.EditSkinDialogSize.IsEmpty)
			{
				size = Program.UserConfiguration.EditSkinDialogSize;
				// Width and height must each be from 11 to 1999, otherwise the designer size
				// stays.
				if(size.Width > 10 && size.Width < 2000 && size.Height > 10 && size.Height < 2000)
				{
					this.Size = size;
				}
			}
			// base.OnLoad adds the editor to Application.OpenForms, so SkinEdit() is true when the
			// notice window is shown after it: it stands still while editing so its controls can
			// be seen. OnClosing hides it again.
			base.OnLoad(e);
			Program.Notice.Show();
		}

		/// <summary>
		/// Handles the <c>Skin.PropertyChanged</c> event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <c>PropertyChangedEventArgs</c> that contains the event data.</param>
		private void SkinPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
		{
			// Every form named in the event is redrawn before the tree is synchronized.
			foreach(SkinableForm form in e.Forms)
			{
				form.ApplySkin();
			}
			{
				// ensure node selection is synchronized with control selection
				ControlNode node = FindControl(this.skin.ActiveControl);
				if(node != null)
				{
					if(this.treeView.SelectedNode != node)
					{
						// Selecting raises AfterSelect, which sets ActiveControl again, so this is
						// done only when the node differs.
						this.treeView.SelectedNode = node;
					}
					// The label is rebuilt from the node's ToString so a renamed control shows its
					// new text.
					node.Text = node.ToString();
				}
				this.propertyGrid.Refresh();
			}
		}

		/// <summary>
		/// Gets or sets the current skin.
		/// </summary>
		/// <value>An instance of <c>Skin</c>.</value>
		/// <returns>An instance of <c>Skin</c>.</returns>
		public Skin Skin
		{
			get
			{
				return this.skin;
			}
			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("value", typeof(SkinEditor).Name);
				}
				// unregister notification
				if(this.skin != null)
				{
					// The handler is detached from the old skin so a replaced skin no longer
					// drives this editor.
					this.skin.PropertyChanged -= SkinPropertyChangedHandler;
				}
				this.skin = value;
				// save original skin and its file to allow cancel option; only the skin the editor
				// opened on is kept, so Cancel restores it whatever New and Open did in between
				if(this.skinClone == null)
				{
					this.skinClone = (Skin)this.skin.Clone();
					this.skinFileName = Program.UserConfiguration.SkinFileName;
				}
				// must be enabled to help positioning controls when editing
				this.skin.EnableActiveControlBorders = true;
				// subscribe to property change notification
				this.skin.PropertyChanged += SkinPropertyChangedHandler;
				// build tree view
				this.treeView.BeginUpdate();
				this.treeView.Nodes.Clear();
				TreeNode parent = this.treeView.Nodes[this.treeView.Nodes.Add(new SkinNode(this.skin))];
				this.calendar = parent.Nodes.Add("Calendar");
				this.calendar.Tag = this.skin.Calendar;
				// The background image node is always the first child of each group. Control nodes
				// follow in list order.
				ControlNode node = new ControlNode(this.skin.Calendar.BackgroundImage);
				this.calendar.Nodes.Add(node);
				foreach(ControlBase item in this.skin.Calendar.Controls)
				{
					this.calendar.Nodes.Add(new ControlNode(item));
				}
				this.notice = parent.Nodes.Add("Notice");
				this.notice.Tag = this.skin.Notice;
				node = new ControlNode(this.skin.Notice.BackgroundImage);
				this.notice.Nodes.Add(node);
				foreach(ControlBase item in this.skin.Notice.Controls)
				{
					this.notice.Nodes.Add(new ControlNode(item));
				}
				this.images = parent.Nodes.Add("Images");
				foreach(ImageHolder item in this.skin.Images.Ascending())
				{
					ImageNode child = new ImageNode(item);
					child.ContextMenuStrip = this.imageNodeContextMenuStrip;
					this.images.Nodes.Add(child);
				}
				this.treeView.ExpandAll();
				this.treeView.EndUpdate();
			}
		}

		/// <summary>
		/// Searches for a control in all collections.
		/// </summary>
		/// <param name="control">An instance of <c>ControlBase</c> to search for.</param>
		/// <returns>An instance of <c>ControlNode</c> or null.</returns>
		private ControlNode FindControl(ControlBase control)
		{
			ControlNode node = null;
			// Only the calendar and notice groups are searched. Image nodes never match.
			TreeNodeCollection[] collections = new TreeNodeCollection[] {
				this.calendar.Nodes,
				this.notice.Nodes,
			};
			foreach(TreeNodeCollection collection in collections)
			{
				if((node = SkinEditor.FindControl(control, collection)) != null)
				{
					break;
				}
			}
			return node;
		}

		/// <summary>
		/// Searches for a control in a single collection.
		/// </summary>
		/// <param name="control">An instance of <c>ControlBase</c> to search for.</param>
		/// <param name="collection">An instance of <c>TreeNodeCollection</c> to search in.</param>
		/// <returns>An instance of <c>ControlNode</c> or null.</returns>
		private static ControlNode FindControl(ControlBase control, TreeNodeCollection collection)
		{
			ControlNode node = null;
			// must never search for null
			if(control != null)
			{
				// Every child of the calendar and notice nodes must be a ControlNode, because this
				// loop casts each child. The background image node meets this because it is built
				// as a ControlNode.
				foreach(ControlNode item in collection)
				{
					// Matching is by identity, so a clone with equal values is not found.
					if(System.Object.ReferenceEquals(item.Control, control))
					{
						node = item;
						break;
					}
				}
			}
			return node;
		}

		/// <summary>
		/// Occurs after the tree node is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <c>TreeViewEventArgs</c> that contains the event data.</param>
		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// This is cleared first so cut, copy and reorder act only while a control node is
			// selected.
			this.currentControl = null;
			// root node returns skin object for editing metadata
			if(e.Node is SkinNode)
			{
				this.skin.ActiveControl = null;
				SkinNode node = (SkinNode)e.Node;
				this.propertyGrid.SelectedObject = node.Skin;
			}
			// nodes with images return instances of image
			else
			if(e.Node is ImageNode)
			{
				ImageNode node = (ImageNode)e.Node;
				this.skin.ActiveControl = null;
				this.propertyGrid.SelectedObject = node.Image;
			}
			// nodes with controls return instances of control
			else
			if(e.Node is ControlNode)
			{
				ControlNode node = (ControlNode)e.Node;
				this.skin.ActiveControl = node.Control;
				this.propertyGrid.SelectedObject = node.Control;
				// required for cut/copy/paste/remove operations
				this.currentControl = node;
			}
			else
			{
				// Only group nodes change the target. Selecting a control or image keeps the
				// previously chosen group.
				this.targetNode = e.Node;
				this.skin.ActiveControl = null;
				this.propertyGrid.SelectedObject = null;
			}
		}

		/// <summary>
		/// Occurs when a tree node is clicked with any mouse button.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <c>TreeNodeMouseClickEventArgs</c> that contains the event data.</param>
		private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// A right click does not select a node by itself, and the image node menu acts on
			// the selected node.
			this.treeView.SelectedNode = e.Node;
		}

		/// <summary>
		/// Adds a control to the nominated node in the tree.
		/// </summary>
		/// <param name="item">An instance of <c>ControlBase</c> to add.</param>
		private void AddControl(ControlBase item)
		{
			// targetNode is null until a group node is chosen, and the Images group has no Tag. In
			// both cases new controls go to the calendar.
			if(this.targetNode == null || this.targetNode.Tag == null)
			{
				this.targetNode = this.calendar;
			}
			// Only the calendar and notice group nodes carry a Skinlet in Tag, set when the skin
			// is assigned.
			Skinlet skinlet = (Skinlet)this.targetNode.Tag;
			skinlet.Controls.Add(item);
			// The control is added to the skin before its node is added, so the node selected next
			// already belongs to the model.
			this.currentControl = new ControlNode(item);
			this.targetNode.Nodes.Add(this.currentControl);
			// Selecting the node raises AfterSelect, which sets ActiveControl and the property
			// grid for the new control.
			this.treeView.SelectedNode = this.currentControl;
			// Both forms are reapplied because the target may be either group.
			Program.Calendar.ApplySkin();
			Program.Notice.ApplySkin();
		}

		/// <summary>
		/// Remove a control from the nominated node in the tree.
		/// </summary>
		/// <param name="controlNode">An instance of <c>ControlNode</c> to remove.</param>
		private void RemoveControl(ControlNode controlNode)
		{
			if(controlNode != null)
			{
				this.skin.ActiveControl = null;
				this.skin.RemoveControl(controlNode.Control);
				RemoveNode(controlNode);
				Program.Calendar.ApplySkin();
				Program.Notice.ApplySkin();
			}
		}

		/// <summary>
		/// Removes a control node from the tree.
		/// </summary>
		/// <param name="controlNode">An instance of <c>ControlNode</c> to remove.</param>
		private void RemoveNode(ControlNode controlNode)
		{
			// The tree then selects the next node by itself, which may be a group; the target
			// stays the group the user chose.
			TreeNode target = this.targetNode;
			controlNode.Remove();
			this.targetNode = target;
		}

		/// <summary>
		/// Generates a new unique name for the control.
		/// </summary>
		/// <param name="control">An instance of <c>ControlBase</c>.</param>
		/// <returns>A string that contains the name.</returns>
		private string ControlNameBuilder(ControlBase control)
		{
			int count = 0;
			foreach(ControlBase item in this.skin.Calendar.Controls)
			{
				if(item.GetType() == control.GetType())
				{
					++count;
				}
			}
			// The name is the control's current Name plus the count of calendar controls of the
			// exact same type, plus one. Two MonthControls and the name "Month" give "Month3".
			return String.Format(CultureInfo.CurrentCulture, "{0}{1}", control.Name, count + 1);
		}

		/// <summary>
		/// Occurs when the Month menu item is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void monthToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MonthControl control = new MonthControl();
			control.Name = ControlNameBuilder(control);
			control.Size = new Size(150, 120);
			AddControl(control);
		}

		/// <summary>
		/// Occurs when the Title menu item is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void titleToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TitleControl control = new TitleControl();
			control.Name = ControlNameBuilder(control);
			AddControl(control);
		}

		/// <summary>
		/// Occurs when the Year menu item is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void yearToolStripMenuItem_Click(object sender, EventArgs e)
		{
			YearControl control = new YearControl();
			control.Name = ControlNameBuilder(control);
			control.Size = new Size(50, 20);
			AddControl(control);
		}

		/// <summary>
		/// Occurs when the Weekdays menu item is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void weekdaysToolStripMenuItem_Click(object sender, EventArgs e)
		{
			WeekdaysControl control = new WeekdaysControl();
			control.Name = ControlNameBuilder(control);
			AddControl(control);
		}

		/// <summary>
		/// Occurs when the Cut button is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void cutToolStripButton_Click(object sender, EventArgs e)
		{
			if(this.currentControl != null)
			{
				// The cut node is kept after removal, so its control can still be cloned by paste.
				this.copyControl = this.currentControl;
				RemoveControl(this.currentControl);
				this.currentControl = null;
			}
		}

		/// <summary>
		/// Occurs when the property value is changed in the property grid.
		/// </summary>
		/// <param name="s">The source of the event.</param>
		/// <param name="e">A <c>PropertyValueChangedEventArgs</c> that contains the event data.</param>
		private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// A renamed image shows its new name in the tree.
			ImageNode node = this.treeView.SelectedNode as ImageNode;
			if(node != null)
			{
				node.Text = node.Image.Name;
			}
			Program.Calendar.ApplySkin();
		}

		/// <summary>
		/// Occurs when the OK button is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void buttonOk_Click(object sender, EventArgs e)
		{
			// When Save returns false the dialog stays open and the clone is kept, so a later
			// cancel can still restore it.
			if(this.skin.Save(Program.UserConfiguration.SkinFileName, this))
			{
				this.skinClone.Dispose();
				Close();
			}
		}

		/// <summary>
		/// Occurs when the Cancel button is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Closing first runs OnClosing, which detaches the handler and clears ActiveControl
			// before any skin is swapped.
			Close();
			Skin oldSkin = Program.Skin;
			// The clone is installed before the previous skin is disposed, so Program.Skin never
			// holds a disposed skin.
			Program.Skin = this.skinClone;
			Program.UserConfiguration.SkinFileName = this.skinFileName;
			oldSkin.Dispose();
		}

		/// <summary>
		/// Raises the Closing event.
		/// </summary>
		/// <param name="e">A <c>CancelEventArgs</c> that contains the event data.</param>
		protected override void OnClosing(CancelEventArgs e)
		{
			// Clearing ActiveControl and the grid selection releases the edited objects from the
			// editor before it goes away.
			this.skin.ActiveControl = null;
			this.propertyGrid.SelectedObject = null;
			this.skin.PropertyChanged -= SkinPropertyChangedHandler;
			// Location and size are stored here and checked against bounds in OnLoad the next
			// time.
			Program.UserConfiguration.EditSkinDialogLocation = Location;
			Program.UserConfiguration.EditSkinDialogSize = Size;
			Program.Notice.Hide();
			base.OnClosing(e);
		}

		/// <summary>
		/// Occurs when the Copy button is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void copyToolStripButton_Click(object sender, EventArgs e)
		{
			if(this.currentControl != null)
			{
				this.copyControl = this.currentControl;
			}
		}

		/// <summary>
		/// Occurs when the Paste button is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void pasteToolStripButton_Click(object sender, EventArgs e)
		{
			if(this.copyControl != null)
			{
				// Each paste clones the stored control, so pasting twice gives two independent
				// controls, both placed at 10,10.
				ControlBase control = (ControlBase)this.copyControl.Control.Clone();
				control.Location = new Point(10, 10);
				// The clone still carries the source's name, which becomes the base for the
				// suffix.
				control.Name = ControlNameBuilder(control);
				AddControl(control);
			}
		}

		/// <summary>
		/// Cancels the operation.
		/// </summary>
		public void Cancel()
		{
			// Callers outside the form close the editor with the same restore steps as the Cancel
			// button.
			buttonCancel_Click(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the Bring To Front button is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void toolStripButtonBringToFront_Click(object sender, EventArgs e)
		{
			if(this.currentControl != null)
			{
				// IndexOf gives -1 for a control that is not in the calendar list, such as one
				// under Notice, and then nothing moves.
				int index = this.skin.Calendar.Controls.IndexOf(this.currentControl.Control);
				if(index != -1)
				{
					// This moves one place toward the end of the list. With 3 controls, index 2
					// becomes 3, which is not below Count, so the last control stays where it is.
					index = index + 1;
					if(index < this.skin.Calendar.Controls.Count)
					{
						MoveControlNode(index, this.currentControl);
					}
				}
			}
		}

		/// <summary>
		/// Occurs when the Send To Back button is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void toolStripButtonSendToBack_Click(object sender, EventArgs e)
		{
			if(this.currentControl != null)
			{
				int index = this.skin.Calendar.Controls.IndexOf(this.currentControl.Control);
				if(index != -1)
				{
					// This moves one place toward the start of the list. Index 0 becomes -1 and is
					// rejected, so the first control stays put.
					index = index - 1;
					if(index >= 0)
					{
						MoveControlNode(index, this.currentControl);
					}
				}
			}
		}

		/// <summary>
		/// Move a control from its current position to another position.
		/// </summary>
		/// <param name="index">The index of the new position.</param>
		/// <param name="controlNode">An instance of <c>ControlNode</c>.</param>
		private void MoveControlNode(int index, ControlNode controlNode)
		{
			// The model list and the calendar tree stay parallel, shifted by one node. For
			// example, the control at list index 2 sits at tree node index 3, so moving it to list
			// index 1 puts its node at index 2.
			this.skin.Calendar.Controls.Remove(controlNode.Control);
			this.skin.Calendar.Controls.Insert(index, controlNode.Control);
			RemoveNode(controlNode);
			// the background image node always occupies the first position
			this.calendar.Nodes.Insert(index + 1, controlNode);
			this.treeView.SelectedNode = controlNode;
		}

		/// <summary>
		/// Occurs when the Day menu item is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void dayToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DayControl control = new DayControl();
			control.Name = ControlNameBuilder(control);
			AddControl(control);
		}

		/// <summary>
		/// Occurs when the Day Of Week menu item is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void dayOfWeekToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DayOfWeekControl control = new DayOfWeekControl();
			control.Name = ControlNameBuilder(control);
			AddControl(control);
		}

		/// <summary>
		/// Occurs when the Image Frame menu item is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void imageFrameToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ImageControl control = new ImageControl();
			control.Name = ControlNameBuilder(control);
			AddControl(control);
		}

		/// <summary>
		/// Occurs when the Image menu item is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void imageToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "PNG files (*.png)|*.png|JPG files (*.jpg)|*.jpg|All files (*.*)|*.*";
			// Several files may be chosen, and each one is added in turn.
			ofd.FilterIndex = 0;
			ofd.Multiselect = true;
			if(ofd.ShowDialog(this) == DialogResult.OK)
			{
				foreach(string path in ofd.FileNames)
				{
					Image image = ImageHolder.ImageFromFile(path);
					// ImageFromFile has alerted on a file that is no image.
					if(image == null)
					{
						continue;
					}
					string filename = Path.GetFileName(path);
					// Images are keyed by file name alone, so importing a file with the same name
					// from any folder replaces the stored image and its node.
					if(this.skin.Images.Contains(filename))
					{
						this.skin.Images.Remove(filename);
						foreach(ImageNode old in this.images.Nodes)
						{
							if(old.Image.Name == filename)
							{
								old.Remove();
								break;
							}
						}
					}
					// The skin keeps its own bitmap copy, so the loaded image can be disposed
					// below.
					this.skin.Images.Add(filename, new Bitmap(image));
					// add to tree view
					ImageNode node = new ImageNode(this.skin.Images[filename]);
					node.ContextMenuStrip = this.imageNodeContextMenuStrip;
					this.images.Nodes.Add(node);
					image.Dispose();
				}
			}
		}

		/// <summary>
		/// Occurs when the Text menu item is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void textToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TextControl control = new TextControl();
			control.Name = ControlNameBuilder(control);
			control.Size = new Size(50, 20);
			AddControl(control);
		}

		/// <summary>
		/// Occurs when the Analog Clock menu item is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void analogClockToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AnalogClockControl control = new AnalogClockControl();
			control.Name = ControlNameBuilder(control);
			control.Size = new Size(140, 140);
			AddControl(control);
		}

		/// <summary>
		/// Occurs when the Refresh menu item is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void refreshImagesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			RefreshAll();
		}

		/// <summary>
		/// Occurs when the New button is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void newToolStripButton_Click(object sender, EventArgs e)
		{
			ReplaceSkin(Skin.NewSkin(), null);
		}

		/// <summary>
		/// Occurs when the Open button is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void openToolStripButton_Click(object sender, EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "Calendar Gadget Skin files (*.cgs)|*.cgs|All files (*.*)|*.*";
			if(ofd.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					ReplaceSkin(Skin.Load(ofd.FileName), ofd.FileName);
				}
				catch(Exception exception)
				{
					// Skin.Load has logged the error.
					Program.Alert(exception.Message);
				}
			}
		}

		/// <summary>
		/// Occurs when the Save button is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void saveToolStripButton_Click(object sender, EventArgs e)
		{
			this.skin.Save(null, this);
		}

		/// <summary>
		/// Makes a new or opened skin the one shown and edited, and the file it belongs to the
		/// user's skin file.
		/// </summary>
		/// <param name="newSkin">An instance of <c>Skin</c>, or null for a file that is no skin.</param>
		/// <param name="path">The skin's file, or null for a skin not saved yet.</param>
		private void ReplaceSkin(Skin newSkin, string path)
		{
			if(newSkin != null)
			{
				Skin oldSkin = this.skin;
				this.propertyGrid.SelectedObject = null;
				// The nodes and controls these hold belong to the old skin, which is disposed below.
				this.currentControl = null;
				this.copyControl = null;
				this.targetNode = null;
				Program.Skin = newSkin;
				this.Skin = newSkin;
				Program.UserConfiguration.SkinFileName = path;
				oldSkin.Dispose();
			}
		}

		/// <summary>
		/// Occurs when a Remove image menu item is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void removeImageToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ImageNode node = this.treeView.SelectedNode as ImageNode;
			if(node != null)
			{
				this.skin.Images.Remove(node.Image.Name);
				node.Remove();
			}
		}

		/// <summary>
		/// Occurs when the Update item of an image node is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void updateImageNodeItem_Click(object sender, EventArgs e)
		{
			ImageNode node = this.treeView.SelectedNode as ImageNode;
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "PNG files (*.png)|*.png|JPG files (*.jpg)|*.jpg|All files (*.*)|*.*";
			if(node != null && ofd.ShowDialog(this) == DialogResult.OK)
			{
				node.Image.Update(ofd.FileName);
			}
		}

		/// <summary>
		/// Occurs when the Export item of an image node is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void exportImageNodeItem_Click(object sender, EventArgs e)
		{
			ImageNode node = this.treeView.SelectedNode as ImageNode;
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Filter = "PNG files (*.png)|*.png";
			if(node != null && sfd.ShowDialog(this) == DialogResult.OK)
			{
				node.Image.Save(sfd.FileName);
			}
		}

		/// <summary>
		/// Refreshes all.
		/// </summary>
		private void RefreshAll()
		{
			Program.Calendar.ApplySkin();
			Program.Notice.ApplySkin();
			this.propertyGrid.Refresh();
		}

		/// <summary>
		/// Occurs when the Export menu item is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <c>EventArgs</c> that contains the event data.</param>
		private void exportImagesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.skin.ExportImages();
		}
	}
}
