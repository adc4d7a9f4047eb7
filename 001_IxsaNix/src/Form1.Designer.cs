using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Forms.Design;
using System.Runtime;

namespace IxsaNix
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabWPList = new System.Windows.Forms.TabPage();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.btnWpGrpNew = new System.Windows.Forms.Button();
			this.listBoxWpGrp = new System.Windows.Forms.ListBox();
			this.contextMenuWpGrpNames = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moveTopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moveBottomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.deleteToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.labelWpGrp = new System.Windows.Forms.Label();
			this.btnWpListFolderAdd = new System.Windows.Forms.Button();
			this.btnWpListAdd = new System.Windows.Forms.Button();
			this.listBoxWp = new System.Windows.Forms.ListBox();
			this.contextMenuListWP = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearSelectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pasteHereToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.textBoxWpgrp = new System.Windows.Forms.TextBox();
			this.labelWplist = new System.Windows.Forms.Label();
			this.tabConfig1 = new System.Windows.Forms.TabPage();
			this.groupBoxTimer = new System.Windows.Forms.GroupBox();
			this.comboBoxWpOrder = new System.Windows.Forms.ComboBox();
			this.labelWpOrder = new System.Windows.Forms.Label();
			this.comboBoxSelwp = new System.Windows.Forms.ComboBox();
			this.labelSelwp = new System.Windows.Forms.Label();
			this.labelTimerTm = new System.Windows.Forms.Label();
			this.textBoxTimer = new System.Windows.Forms.TextBox();
			this.checkBoxTimer = new System.Windows.Forms.CheckBox();
			this.groupBox1Group = new MyGroupBox();
			this.label1Groupname = new System.Windows.Forms.Label();
			this.comboBoxSel1 = new System.Windows.Forms.ComboBox();
			this.groupBoxHour = new MyGroupBox();
			this.labelTmGrpname = new System.Windows.Forms.Label();
			this.textBoxTm10 = new System.Windows.Forms.TextBox();
			this.checkBoxTm10 = new System.Windows.Forms.CheckBox();
			this.textBoxTm9 = new System.Windows.Forms.TextBox();
			this.checkBoxTm9 = new System.Windows.Forms.CheckBox();
			this.labelTmK10 = new System.Windows.Forms.Label();
			this.labelTmK9 = new System.Windows.Forms.Label();
			this.labelTmK8 = new System.Windows.Forms.Label();
			this.labelTmK7 = new System.Windows.Forms.Label();
			this.labelTmK6 = new System.Windows.Forms.Label();
			this.labelTmK5 = new System.Windows.Forms.Label();
			this.labelTmK4 = new System.Windows.Forms.Label();
			this.labelTmK3 = new System.Windows.Forms.Label();
			this.labelTmK2 = new System.Windows.Forms.Label();
			this.labelTmK1 = new System.Windows.Forms.Label();
			this.labelTmHour = new System.Windows.Forms.Label();
			this.textBoxTm8 = new System.Windows.Forms.TextBox();
			this.checkBoxTm8 = new System.Windows.Forms.CheckBox();
			this.textBoxTm7 = new System.Windows.Forms.TextBox();
			this.checkBoxTm7 = new System.Windows.Forms.CheckBox();
			this.textBoxTm6 = new System.Windows.Forms.TextBox();
			this.checkBoxTm6 = new System.Windows.Forms.CheckBox();
			this.textBoxTm5 = new System.Windows.Forms.TextBox();
			this.checkBoxTm5 = new System.Windows.Forms.CheckBox();
			this.textBoxTm4 = new System.Windows.Forms.TextBox();
			this.checkBoxTm4 = new System.Windows.Forms.CheckBox();
			this.textBoxTm3 = new System.Windows.Forms.TextBox();
			this.checkBoxTm3 = new System.Windows.Forms.CheckBox();
			this.textBoxTm2 = new System.Windows.Forms.TextBox();
			this.checkBoxTm2 = new System.Windows.Forms.CheckBox();
			this.textBoxTm1 = new System.Windows.Forms.TextBox();
			this.checkBoxTm1 = new System.Windows.Forms.CheckBox();
			this.comboBoxTm10 = new System.Windows.Forms.ComboBox();
			this.comboBoxTm9 = new System.Windows.Forms.ComboBox();
			this.comboBoxTm8 = new System.Windows.Forms.ComboBox();
			this.comboBoxTm7 = new System.Windows.Forms.ComboBox();
			this.comboBoxTm6 = new System.Windows.Forms.ComboBox();
			this.comboBoxTm5 = new System.Windows.Forms.ComboBox();
			this.comboBoxTm4 = new System.Windows.Forms.ComboBox();
			this.comboBoxTm3 = new System.Windows.Forms.ComboBox();
			this.comboBoxTm2 = new System.Windows.Forms.ComboBox();
			this.comboBoxTm1 = new System.Windows.Forms.ComboBox();
			this.groupBoxWeek = new MyGroupBox();
			this.labelWkGrp = new System.Windows.Forms.Label();
			this.comboBoxWkHoly = new System.Windows.Forms.ComboBox();
			this.comboBoxWk7 = new System.Windows.Forms.ComboBox();
			this.comboBoxWk6 = new System.Windows.Forms.ComboBox();
			this.comboBoxWk5 = new System.Windows.Forms.ComboBox();
			this.comboBoxWk4 = new System.Windows.Forms.ComboBox();
			this.comboBoxWk3 = new System.Windows.Forms.ComboBox();
			this.comboBoxWk2 = new System.Windows.Forms.ComboBox();
			this.comboBoxWk1 = new System.Windows.Forms.ComboBox();
			this.labelWkHoly = new System.Windows.Forms.Label();
			this.labelWk7 = new System.Windows.Forms.Label();
			this.labelWk6 = new System.Windows.Forms.Label();
			this.labelWk5 = new System.Windows.Forms.Label();
			this.labelWk4 = new System.Windows.Forms.Label();
			this.labelWk3 = new System.Windows.Forms.Label();
			this.labelWk2 = new System.Windows.Forms.Label();
			this.labelWk1 = new System.Windows.Forms.Label();
			this.tabEffect = new System.Windows.Forms.TabPage();
			this.groupBoxViewBgColor = new System.Windows.Forms.GroupBox();
			this.comboBoxBG = new System.Windows.Forms.ComboBox();
			this.panelBgCol = new System.Windows.Forms.Panel();
			this.labelBGCol = new System.Windows.Forms.Label();
			this.buttonBGColSel = new System.Windows.Forms.Button();
			this.labelBGColSel = new System.Windows.Forms.Label();
			this.groupBoxEffect = new System.Windows.Forms.GroupBox();
			this.chkBoxEffEmboss = new System.Windows.Forms.CheckBox();
			this.checkBoxEffSepia = new System.Windows.Forms.CheckBox();
			this.chkBoxEffSmooth = new System.Windows.Forms.CheckBox();
			this.chkBoxEffSharp = new System.Windows.Forms.CheckBox();
			this.checkBoxEffGray = new System.Windows.Forms.CheckBox();
			this.pictBoxEffSepia = new System.Windows.Forms.PictureBox();
			this.pictBoxEffGray = new System.Windows.Forms.PictureBox();
			this.pictBoxEffSmooth = new System.Windows.Forms.PictureBox();
			this.pictBoxEffSharp = new System.Windows.Forms.PictureBox();
			this.pictBoxEffEmboss = new System.Windows.Forms.PictureBox();
			this.groupBoxEffCol = new System.Windows.Forms.GroupBox();
			this.panelEffFillCol = new System.Windows.Forms.Panel();
			this.checkBoxEffFill = new System.Windows.Forms.CheckBox();
			this.textBoxEffFillAlpha = new System.Windows.Forms.TextBox();
			this.labelEffFillAlpha = new System.Windows.Forms.Label();
			this.buttonEffFillCol = new System.Windows.Forms.Button();
			this.groupBoxView = new System.Windows.Forms.GroupBox();
			this.pictBoxV2Round = new System.Windows.Forms.PictureBox();
			this.pictBoxV2Film = new System.Windows.Forms.PictureBox();
			this.pictBoxV2Photo = new System.Windows.Forms.PictureBox();
			this.pictBoxViewRound = new System.Windows.Forms.PictureBox();
			this.pictBoxViewFilm = new System.Windows.Forms.PictureBox();
			this.pictBoxViewTile = new System.Windows.Forms.PictureBox();
			this.pictBoxViewCenter = new System.Windows.Forms.PictureBox();
			this.chkBoxViewCenter = new System.Windows.Forms.CheckBox();
			this.chkBoxViewTile = new System.Windows.Forms.CheckBox();
			this.chkBoxV2roundFade = new System.Windows.Forms.CheckBox();
			this.chkBoxV2Film = new System.Windows.Forms.CheckBox();
			this.chkBoxV2Photo = new System.Windows.Forms.CheckBox();
			this.chkBoxViewRoundFade = new System.Windows.Forms.CheckBox();
			this.chkBoxViewFilm = new System.Windows.Forms.CheckBox();
			this.checkBoxViewRnd = new System.Windows.Forms.CheckBox();
			this.tabCalendar = new System.Windows.Forms.TabPage();
			this.groupBoxMemo = new System.Windows.Forms.GroupBox();
			this.checkBoxMemo = new System.Windows.Forms.CheckBox();
			this.textBoxMemo = new System.Windows.Forms.TextBox();
			this.labelMemo = new System.Windows.Forms.Label();
			this.buttonMemoOpen = new System.Windows.Forms.Button();
			this.buttonMemo = new System.Windows.Forms.Button();
			this.groupBoxCal = new System.Windows.Forms.GroupBox();
			this.buttonCalDef = new System.Windows.Forms.Button();
			this.panelCalTodayFrame = new System.Windows.Forms.Panel();
			this.panelCalToday = new System.Windows.Forms.Panel();
			this.panelCalOther = new System.Windows.Forms.Panel();
			this.buttonCalFont = new System.Windows.Forms.Button();
			this.panelCalHoly = new System.Windows.Forms.Panel();
			this.buttonCalPosSel = new System.Windows.Forms.Button();
			this.panelCalSat = new System.Windows.Forms.Panel();
			this.panelCalShadow = new System.Windows.Forms.Panel();
			this.panelCalFontCol = new System.Windows.Forms.Panel();
			this.checkBoxCal = new System.Windows.Forms.CheckBox();
			this.buttonCalTodayFrame = new System.Windows.Forms.Button();
			this.buttonCalToday = new System.Windows.Forms.Button();
			this.buttonCalOther = new System.Windows.Forms.Button();
			this.buttonCalHoly = new System.Windows.Forms.Button();
			this.labelCalPos = new System.Windows.Forms.Label();
			this.textBoxCalPos = new System.Windows.Forms.TextBox();
			this.buttonCalSat = new System.Windows.Forms.Button();
			this.labelCalFont = new System.Windows.Forms.Label();
			this.buttonCalShadow = new System.Windows.Forms.Button();
			this.textBoxCalFont = new System.Windows.Forms.TextBox();
			this.buttonCalFontCol = new System.Windows.Forms.Button();
			this.labelCalShadow = new System.Windows.Forms.Label();
			this.labelCalFontCol = new System.Windows.Forms.Label();
			this.labelCalTodayFrame = new System.Windows.Forms.Label();
			this.labelCalToday = new System.Windows.Forms.Label();
			this.labelCalSat = new System.Windows.Forms.Label();
			this.labelCalOther = new System.Windows.Forms.Label();
			this.labelCalHoly = new System.Windows.Forms.Label();
			this.tabConfig2 = new System.Windows.Forms.TabPage();
			this.groupBoxSavePath = new System.Windows.Forms.GroupBox();
			this.buttonSavePath = new System.Windows.Forms.Button();
			this.groupBoxNewMethods = new System.Windows.Forms.GroupBox();
			this.checkBoxDrawWorkingArea = new System.Windows.Forms.CheckBox();
			this.textBoxStopBusy = new System.Windows.Forms.TextBox();
			this.labelStopBusy = new System.Windows.Forms.Label();
			this.checkBoxStopBusy = new System.Windows.Forms.CheckBox();
			this.comboBoxInterpolate = new System.Windows.Forms.ComboBox();
			this.labelInterpolate = new System.Windows.Forms.Label();
			this.checkBoxChgBmpInEffect = new System.Windows.Forms.CheckBox();
			this.groupBoxExtPict = new System.Windows.Forms.GroupBox();
			this.buttonExtPict = new System.Windows.Forms.Button();
			this.labelExtPict = new System.Windows.Forms.Label();
			this.groupBoxExtMovie = new System.Windows.Forms.GroupBox();
			this.buttonExtMovie1 = new System.Windows.Forms.Button();
			this.checkBoxExtMovie = new System.Windows.Forms.CheckBox();
			this.labelExtMovie1 = new System.Windows.Forms.Label();
			this.groupBoxFindFile = new System.Windows.Forms.GroupBox();
			this.textBoxFindMaxDepth = new System.Windows.Forms.TextBox();
			this.labelFindMaxDepth2 = new System.Windows.Forms.Label();
			this.labelFindMaxDepth = new System.Windows.Forms.Label();
			this.checkBoxFindSubDir = new System.Windows.Forms.CheckBox();
			this.groupBoxUninst = new System.Windows.Forms.GroupBox();
			this.buttonDelReg = new System.Windows.Forms.Button();
			this.groupBoxEtc = new System.Windows.Forms.GroupBox();
			this.checkChgWhenStart = new System.Windows.Forms.CheckBox();
			this.buttonStatup = new System.Windows.Forms.Button();
			this.checkBoxMinimizeStart = new System.Windows.Forms.CheckBox();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.timerFlgToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.exitXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.chgNowNToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.minimizeMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pictFileListSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.pictFileListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.usageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.logTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.noneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.showWindowVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.chgNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.exitEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabWPList.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.contextMenuWpGrpNames.SuspendLayout();
			this.contextMenuListWP.SuspendLayout();
			this.tabConfig1.SuspendLayout();
			this.groupBoxTimer.SuspendLayout();
			this.groupBox1Group.SuspendLayout();
			this.groupBoxHour.SuspendLayout();
			this.groupBoxWeek.SuspendLayout();
			this.tabEffect.SuspendLayout();
			this.groupBoxViewBgColor.SuspendLayout();
			this.groupBoxEffect.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxEffSepia)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxEffGray)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxEffSmooth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxEffSharp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxEffEmboss)).BeginInit();
			this.groupBoxEffCol.SuspendLayout();
			this.groupBoxView.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxV2Round)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxV2Film)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxV2Photo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxViewRound)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxViewFilm)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxViewTile)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxViewCenter)).BeginInit();
			this.tabCalendar.SuspendLayout();
			this.groupBoxMemo.SuspendLayout();
			this.groupBoxCal.SuspendLayout();
			this.tabConfig2.SuspendLayout();
			this.groupBoxSavePath.SuspendLayout();
			this.groupBoxNewMethods.SuspendLayout();
			this.groupBoxExtPict.SuspendLayout();
			this.groupBoxExtMovie.SuspendLayout();
			this.groupBoxFindFile.SuspendLayout();
			this.groupBoxUninst.SuspendLayout();
			this.groupBoxEtc.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.tabControl1);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(632, 422);
			this.toolStripContainer1.LeftToolStripPanelVisible = false;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.RightToolStripPanelVisible = false;
			this.toolStripContainer1.Size = new System.Drawing.Size(632, 446);
			this.toolStripContainer1.TabIndex = 0;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabWPList);
			this.tabControl1.Controls.Add(this.tabConfig1);
			this.tabControl1.Controls.Add(this.tabEffect);
			this.tabControl1.Controls.Add(this.tabCalendar);
			this.tabControl1.Controls.Add(this.tabConfig2);
			this.tabControl1.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tabControl1.Location = new System.Drawing.Point(0, 3);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.Padding = new System.Drawing.Point(8, 3);
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.ShowToolTips = true;
			this.tabControl1.Size = new System.Drawing.Size(632, 422);
			this.tabControl1.TabIndex = 0;
			// 
			// tabWPList
			// 
			this.tabWPList.BackColor = System.Drawing.SystemColors.Window;
			this.tabWPList.Controls.Add(this.splitContainer1);
			this.tabWPList.Location = new System.Drawing.Point(4, 24);
			this.tabWPList.Name = "tabWPList";
			this.tabWPList.Padding = new System.Windows.Forms.Padding(3);
			this.tabWPList.Size = new System.Drawing.Size(624, 394);
			this.tabWPList.TabIndex = 1;
			this.tabWPList.Text = "壁紙リスト";
			this.tabWPList.ToolTipText = "壁紙リストを編集します";
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer1.BackColor = System.Drawing.SystemColors.Window;
			this.splitContainer1.Location = new System.Drawing.Point(3, 3);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.btnWpGrpNew);
			this.splitContainer1.Panel1.Controls.Add(this.listBoxWpGrp);
			this.splitContainer1.Panel1.Controls.Add(this.labelWpGrp);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.btnWpListFolderAdd);
			this.splitContainer1.Panel2.Controls.Add(this.btnWpListAdd);
			this.splitContainer1.Panel2.Controls.Add(this.listBoxWp);
			this.splitContainer1.Panel2.Controls.Add(this.textBoxWpgrp);
			this.splitContainer1.Panel2.Controls.Add(this.labelWplist);
			this.splitContainer1.Size = new System.Drawing.Size(618, 388);
			this.splitContainer1.SplitterDistance = 162;
			this.splitContainer1.TabIndex = 0;
			// 
			// btnWpGrpNew
			// 
			this.btnWpGrpNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnWpGrpNew.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.btnWpGrpNew.Location = new System.Drawing.Point(80, 13);
			this.btnWpGrpNew.Name = "btnWpGrpNew";
			this.btnWpGrpNew.Size = new System.Drawing.Size(79, 23);
			this.btnWpGrpNew.TabIndex = 0;
			this.btnWpGrpNew.Text = "新規";
			this.toolTip1.SetToolTip(this.btnWpGrpNew, "新しくグループを作成します");
			this.btnWpGrpNew.UseVisualStyleBackColor = false;
			this.btnWpGrpNew.Click += new System.EventHandler(this.btnWpGrpNew_Click);
			// 
			// listBoxWpGrp
			// 
			this.listBoxWpGrp.AllowDrop = true;
			this.listBoxWpGrp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listBoxWpGrp.ContextMenuStrip = this.contextMenuWpGrpNames;
			this.listBoxWpGrp.FormattingEnabled = true;
			this.listBoxWpGrp.ItemHeight = 15;
			this.listBoxWpGrp.Location = new System.Drawing.Point(3, 42);
			this.listBoxWpGrp.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.listBoxWpGrp.Name = "listBoxWpGrp";
			this.listBoxWpGrp.Size = new System.Drawing.Size(159, 319);
			this.listBoxWpGrp.TabIndex = 1;
			this.listBoxWpGrp.SelectedIndexChanged += new System.EventHandler(this.listBoxWpGrp_SelectedIndexChanged);
			this.listBoxWpGrp.DragDrop += new System.Windows.Forms.DragEventHandler(this.listBoxWpGrp_DragDrop);
			this.listBoxWpGrp.DragEnter += new System.Windows.Forms.DragEventHandler(this.listBoxWpGrp_DragEnter);
			this.listBoxWpGrp.DragOver += new System.Windows.Forms.DragEventHandler(this.listBoxWpGrp_DragOver);
			this.listBoxWpGrp.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.listBoxWpGrp_QueryContinueDrag);
			this.listBoxWpGrp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBoxWpGrp_MouseDown);
			this.listBoxWpGrp.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBoxWpGrp_MouseMove);
			this.listBoxWpGrp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxWpGrp_MouseUp);
			// 
			// contextMenuWpGrpNames
			// 
			this.contextMenuWpGrpNames.BackColor = System.Drawing.SystemColors.Menu;
			this.contextMenuWpGrpNames.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moveUpToolStripMenuItem,
            this.moveDownToolStripMenuItem,
            this.moveTopToolStripMenuItem,
            this.moveBottomToolStripMenuItem,
            this.toolStripSeparator7,
            this.deleteToolStripMenuItem1});
			this.contextMenuWpGrpNames.Name = "contextMenuWpGrpNames";
			this.contextMenuWpGrpNames.Size = new System.Drawing.Size(114, 120);
			// 
			// moveUpToolStripMenuItem
			// 
			this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
			this.moveUpToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
			this.moveUpToolStripMenuItem.Text = "１つ上へ";
			this.moveUpToolStripMenuItem.Click += new System.EventHandler(this.moveUpToolStripMenuItem_Click);
			// 
			// moveDownToolStripMenuItem
			// 
			this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
			this.moveDownToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
			this.moveDownToolStripMenuItem.Text = "１つ下へ";
			this.moveDownToolStripMenuItem.Click += new System.EventHandler(this.moveDownToolStripMenuItem_Click);
			// 
			// moveTopToolStripMenuItem
			// 
			this.moveTopToolStripMenuItem.Name = "moveTopToolStripMenuItem";
			this.moveTopToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
			this.moveTopToolStripMenuItem.Text = "最上へ";
			this.moveTopToolStripMenuItem.Click += new System.EventHandler(this.moveTopToolStripMenuItem_Click);
			// 
			// moveBottomToolStripMenuItem
			// 
			this.moveBottomToolStripMenuItem.Name = "moveBottomToolStripMenuItem";
			this.moveBottomToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
			this.moveBottomToolStripMenuItem.Text = "最下へ";
			this.moveBottomToolStripMenuItem.Click += new System.EventHandler(this.moveBottomToolStripMenuItem_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(110, 6);
			// 
			// deleteToolStripMenuItem1
			// 
			this.deleteToolStripMenuItem1.Name = "deleteToolStripMenuItem1";
			this.deleteToolStripMenuItem1.Size = new System.Drawing.Size(113, 22);
			this.deleteToolStripMenuItem1.Text = "削除する";
			this.deleteToolStripMenuItem1.Click += new System.EventHandler(this.deleteToolStripMenuItem1_Click);
			// 
			// labelWpGrp
			// 
			this.labelWpGrp.AutoSize = true;
			this.labelWpGrp.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelWpGrp.Location = new System.Drawing.Point(5, 17);
			this.labelWpGrp.Name = "labelWpGrp";
			this.labelWpGrp.Size = new System.Drawing.Size(54, 15);
			this.labelWpGrp.TabIndex = 2;
			this.labelWpGrp.Text = "グループ";
			// 
			// btnWpListFolderAdd
			// 
			this.btnWpListFolderAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnWpListFolderAdd.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.btnWpListFolderAdd.Location = new System.Drawing.Point(251, 13);
			this.btnWpListFolderAdd.Name = "btnWpListFolderAdd";
			this.btnWpListFolderAdd.Size = new System.Drawing.Size(96, 23);
			this.btnWpListFolderAdd.TabIndex = 4;
			this.btnWpListFolderAdd.Text = "フォルダ追加";
			this.toolTip1.SetToolTip(this.btnWpListFolderAdd, "フォルダを選び、現在のグループリストに追加します");
			this.btnWpListFolderAdd.UseVisualStyleBackColor = false;
			this.btnWpListFolderAdd.Click += new System.EventHandler(this.btnWpListFolderAdd_Click);
			// 
			// btnWpListAdd
			// 
			this.btnWpListAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnWpListAdd.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.btnWpListAdd.Location = new System.Drawing.Point(353, 13);
			this.btnWpListAdd.Name = "btnWpListAdd";
			this.btnWpListAdd.Size = new System.Drawing.Size(94, 23);
			this.btnWpListAdd.TabIndex = 5;
			this.btnWpListAdd.Text = "画像追加";
			this.toolTip1.SetToolTip(this.btnWpListAdd, "画像ファイルを選び、現在のグループリストに追加します");
			this.btnWpListAdd.UseVisualStyleBackColor = false;
			this.btnWpListAdd.Click += new System.EventHandler(this.btnWpListAdd_Click);
			// 
			// listBoxWp
			// 
			this.listBoxWp.AllowDrop = true;
			this.listBoxWp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listBoxWp.ContextMenuStrip = this.contextMenuListWP;
			this.listBoxWp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listBoxWp.FormattingEnabled = true;
			this.listBoxWp.HorizontalScrollbar = true;
			this.listBoxWp.ItemHeight = 15;
			this.listBoxWp.Location = new System.Drawing.Point(0, 42);
			this.listBoxWp.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.listBoxWp.Name = "listBoxWp";
			this.listBoxWp.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBoxWp.Size = new System.Drawing.Size(449, 319);
			this.listBoxWp.TabIndex = 6;
			this.toolTip1.SetToolTip(this.listBoxWp, "ここにフォルダやファイルをドラッグ＆ドロップすることで追加できます。");
			this.listBoxWp.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxWp_DrawItem);
			this.listBoxWp.SelectedIndexChanged += new System.EventHandler(this.listBoxWp_SelectedIndexChanged);
			this.listBoxWp.DragDrop += new System.Windows.Forms.DragEventHandler(this.listBoxWp_DragDrop);
			this.listBoxWp.DragEnter += new System.Windows.Forms.DragEventHandler(this.listBoxWp_DragEnter);
			this.listBoxWp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBoxWp_MouseDown);
			this.listBoxWp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxWp_MouseUp);
			// 
			// contextMenuListWP
			// 
			this.contextMenuListWP.BackColor = System.Drawing.SystemColors.Menu;
			this.contextMenuListWP.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.clearSelectToolStripMenuItem,
            this.toolStripSeparator3,
            this.copyToolStripMenuItem,
            this.cutToolStripMenuItem,
            this.toolStripSeparator8,
            this.pasteToolStripMenuItem,
            this.pasteHereToolStripMenuItem,
            this.toolStripSeparator4,
            this.deleteToolStripMenuItem});
			this.contextMenuListWP.Name = "contextMenuListWP";
			this.contextMenuListWP.Size = new System.Drawing.Size(161, 176);
			this.contextMenuListWP.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuListWP_Opening);
			// 
			// selectAllToolStripMenuItem
			// 
			this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
			this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.selectAllToolStripMenuItem.Text = "全て選択(&A)";
			this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
			// 
			// clearSelectToolStripMenuItem
			// 
			this.clearSelectToolStripMenuItem.Name = "clearSelectToolStripMenuItem";
			this.clearSelectToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.clearSelectToolStripMenuItem.Text = "全て選択しない(&N)";
			this.clearSelectToolStripMenuItem.Click += new System.EventHandler(this.clearSelectToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(157, 6);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.copyToolStripMenuItem.Text = "コピー(&C)";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// cutToolStripMenuItem
			// 
			this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
			this.cutToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.cutToolStripMenuItem.Text = "カット(&X)";
			this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(157, 6);
			// 
			// pasteToolStripMenuItem
			// 
			this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
			this.pasteToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.pasteToolStripMenuItem.Text = "貼り付け(&V)";
			this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
			// 
			// pasteHereToolStripMenuItem
			// 
			this.pasteHereToolStripMenuItem.Name = "pasteHereToolStripMenuItem";
			this.pasteHereToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.pasteHereToolStripMenuItem.Text = "ここに貼り付け";
			this.pasteHereToolStripMenuItem.Click += new System.EventHandler(this.pasteHereToolStripMenuItem_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(157, 6);
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.deleteToolStripMenuItem.Text = "削除";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// textBoxWpgrp
			// 
			this.textBoxWpgrp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxWpgrp.BackColor = System.Drawing.SystemColors.Window;
			this.textBoxWpgrp.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxWpgrp.Location = new System.Drawing.Point(63, 17);
			this.textBoxWpgrp.Name = "textBoxWpgrp";
			this.textBoxWpgrp.ReadOnly = true;
			this.textBoxWpgrp.Size = new System.Drawing.Size(182, 15);
			this.textBoxWpgrp.TabIndex = 3;
			// 
			// labelWplist
			// 
			this.labelWplist.AutoSize = true;
			this.labelWplist.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelWplist.Location = new System.Drawing.Point(16, 17);
			this.labelWplist.Name = "labelWplist";
			this.labelWplist.Size = new System.Drawing.Size(38, 15);
			this.labelWplist.TabIndex = 2;
			this.labelWplist.Text = "リスト";
			// 
			// tabConfig1
			// 
			this.tabConfig1.AutoScroll = true;
			this.tabConfig1.BackColor = System.Drawing.SystemColors.Window;
			this.tabConfig1.Controls.Add(this.groupBoxTimer);
			this.tabConfig1.Controls.Add(this.groupBox1Group);
			this.tabConfig1.Controls.Add(this.groupBoxHour);
			this.tabConfig1.Controls.Add(this.groupBoxWeek);
			this.tabConfig1.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tabConfig1.Location = new System.Drawing.Point(4, 24);
			this.tabConfig1.Name = "tabConfig1";
			this.tabConfig1.Padding = new System.Windows.Forms.Padding(3);
			this.tabConfig1.Size = new System.Drawing.Size(624, 394);
			this.tabConfig1.TabIndex = 0;
			this.tabConfig1.Text = "タイマー設定";
			this.tabConfig1.ToolTipText = "タイマーや時間ごとの選び方などを設定します。";
			this.tabConfig1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabConfig1_MouseDown);
			// 
			// groupBoxTimer
			// 
			this.groupBoxTimer.BackColor = System.Drawing.SystemColors.Window;
			this.groupBoxTimer.Controls.Add(this.comboBoxWpOrder);
			this.groupBoxTimer.Controls.Add(this.labelWpOrder);
			this.groupBoxTimer.Controls.Add(this.comboBoxSelwp);
			this.groupBoxTimer.Controls.Add(this.labelSelwp);
			this.groupBoxTimer.Controls.Add(this.labelTimerTm);
			this.groupBoxTimer.Controls.Add(this.textBoxTimer);
			this.groupBoxTimer.Controls.Add(this.checkBoxTimer);
			this.groupBoxTimer.Location = new System.Drawing.Point(8, 0);
			this.groupBoxTimer.Name = "groupBoxTimer";
			this.groupBoxTimer.Size = new System.Drawing.Size(524, 73);
			this.groupBoxTimer.TabIndex = 1;
			this.groupBoxTimer.TabStop = false;
			// 
			// comboBoxWpOrder
			// 
			this.comboBoxWpOrder.FormattingEnabled = true;
			this.comboBoxWpOrder.Location = new System.Drawing.Point(362, 42);
			this.comboBoxWpOrder.Name = "comboBoxWpOrder";
			this.comboBoxWpOrder.Size = new System.Drawing.Size(138, 23);
			this.comboBoxWpOrder.TabIndex = 5;
			this.comboBoxWpOrder.SelectedIndexChanged += new System.EventHandler(this.comboBoxWpOrder_SelectedIndexChanged);
			// 
			// labelWpOrder
			// 
			this.labelWpOrder.AutoSize = true;
			this.labelWpOrder.Location = new System.Drawing.Point(277, 45);
			this.labelWpOrder.Name = "labelWpOrder";
			this.labelWpOrder.Size = new System.Drawing.Size(79, 15);
			this.labelWpOrder.TabIndex = 4;
			this.labelWpOrder.Text = "画像の順序";
			// 
			// comboBoxSelwp
			// 
			this.comboBoxSelwp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSelwp.FormattingEnabled = true;
			this.comboBoxSelwp.Location = new System.Drawing.Point(117, 42);
			this.comboBoxSelwp.Name = "comboBoxSelwp";
			this.comboBoxSelwp.Size = new System.Drawing.Size(138, 23);
			this.comboBoxSelwp.TabIndex = 2;
			this.toolTip1.SetToolTip(this.comboBoxSelwp, "画像の選択方法を選びます");
			this.comboBoxSelwp.SelectedIndexChanged += new System.EventHandler(this.comboBoxSelwp_SelectedIndexChanged);
			// 
			// labelSelwp
			// 
			this.labelSelwp.AutoSize = true;
			this.labelSelwp.BackColor = System.Drawing.Color.Transparent;
			this.labelSelwp.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelSelwp.Location = new System.Drawing.Point(2, 45);
			this.labelSelwp.Name = "labelSelwp";
			this.labelSelwp.Size = new System.Drawing.Size(108, 15);
			this.labelSelwp.TabIndex = 0;
			this.labelSelwp.Text = "グループの選び方";
			// 
			// labelTimerTm
			// 
			this.labelTimerTm.AutoSize = true;
			this.labelTimerTm.BackColor = System.Drawing.Color.Transparent;
			this.labelTimerTm.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelTimerTm.Location = new System.Drawing.Point(216, 16);
			this.labelTimerTm.Name = "labelTimerTm";
			this.labelTimerTm.Size = new System.Drawing.Size(43, 15);
			this.labelTimerTm.TabIndex = 3;
			this.labelTimerTm.Text = "分ごと";
			// 
			// textBoxTimer
			// 
			this.textBoxTimer.Location = new System.Drawing.Point(117, 13);
			this.textBoxTimer.Name = "textBoxTimer";
			this.textBoxTimer.Size = new System.Drawing.Size(93, 22);
			this.textBoxTimer.TabIndex = 2;
			this.toolTip1.SetToolTip(this.textBoxTimer, "画像を変更するタイマー時間を指定します");
			this.textBoxTimer.TextChanged += new System.EventHandler(this.textBoxTimer_TextChanged);
			this.textBoxTimer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxTimer_KeyDown);
			this.textBoxTimer.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTimer_KeyPress);
			this.textBoxTimer.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxTimer_KeyUp);
			this.textBoxTimer.Leave += new System.EventHandler(this.textBoxTimer_Leave);
			// 
			// checkBoxTimer
			// 
			this.checkBoxTimer.AutoSize = true;
			this.checkBoxTimer.ForeColor = System.Drawing.SystemColors.WindowText;
			this.checkBoxTimer.Location = new System.Drawing.Point(27, 15);
			this.checkBoxTimer.Name = "checkBoxTimer";
			this.checkBoxTimer.Size = new System.Drawing.Size(70, 19);
			this.checkBoxTimer.TabIndex = 1;
			this.checkBoxTimer.Text = "タイマー";
			this.checkBoxTimer.UseVisualStyleBackColor = true;
			this.checkBoxTimer.CheckedChanged += new System.EventHandler(this.checkBoxTimer_CheckedChanged);
			// 
			// groupBox1Group
			// 
			this.groupBox1Group.BackColor = System.Drawing.SystemColors.Window;
			this.groupBox1Group.BorderColor = System.Drawing.Color.LightGray;
			this.groupBox1Group.Controls.Add(this.label1Groupname);
			this.groupBox1Group.Controls.Add(this.comboBoxSel1);
			this.groupBox1Group.InnerColor = System.Drawing.Color.Empty;
			this.groupBox1Group.Location = new System.Drawing.Point(8, 79);
			this.groupBox1Group.Name = "groupBox1Group";
			this.groupBox1Group.Size = new System.Drawing.Size(271, 47);
			this.groupBox1Group.TabIndex = 2;
			this.groupBox1Group.TabStop = false;
			this.groupBox1Group.Text = "１グループを指定 ";
			// 
			// label1Groupname
			// 
			this.label1Groupname.AutoSize = true;
			this.label1Groupname.BackColor = System.Drawing.Color.Transparent;
			this.label1Groupname.Location = new System.Drawing.Point(2, 21);
			this.label1Groupname.Name = "label1Groupname";
			this.label1Groupname.Size = new System.Drawing.Size(69, 15);
			this.label1Groupname.TabIndex = 1;
			this.label1Groupname.Text = "グループ名";
			// 
			// comboBoxSel1
			// 
			this.comboBoxSel1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSel1.FormattingEnabled = true;
			this.comboBoxSel1.Location = new System.Drawing.Point(73, 18);
			this.comboBoxSel1.Name = "comboBoxSel1";
			this.comboBoxSel1.Size = new System.Drawing.Size(184, 23);
			this.comboBoxSel1.TabIndex = 0;
			this.toolTip1.SetToolTip(this.comboBoxSel1, "グループ名を選びます。\r\n選択方法が「１グループから選ぶ」の場合、\r\n該当するグループの画像リストが利用されます。");
			this.comboBoxSel1.SelectedIndexChanged += new System.EventHandler(this.comboBoxSel1_SelectedIndexChanged);
			// 
			// groupBoxHour
			// 
			this.groupBoxHour.BackColor = System.Drawing.SystemColors.Window;
			this.groupBoxHour.BorderColor = System.Drawing.Color.LightGray;
			this.groupBoxHour.Controls.Add(this.labelTmGrpname);
			this.groupBoxHour.Controls.Add(this.textBoxTm10);
			this.groupBoxHour.Controls.Add(this.checkBoxTm10);
			this.groupBoxHour.Controls.Add(this.textBoxTm9);
			this.groupBoxHour.Controls.Add(this.checkBoxTm9);
			this.groupBoxHour.Controls.Add(this.labelTmK10);
			this.groupBoxHour.Controls.Add(this.labelTmK9);
			this.groupBoxHour.Controls.Add(this.labelTmK8);
			this.groupBoxHour.Controls.Add(this.labelTmK7);
			this.groupBoxHour.Controls.Add(this.labelTmK6);
			this.groupBoxHour.Controls.Add(this.labelTmK5);
			this.groupBoxHour.Controls.Add(this.labelTmK4);
			this.groupBoxHour.Controls.Add(this.labelTmK3);
			this.groupBoxHour.Controls.Add(this.labelTmK2);
			this.groupBoxHour.Controls.Add(this.labelTmK1);
			this.groupBoxHour.Controls.Add(this.labelTmHour);
			this.groupBoxHour.Controls.Add(this.textBoxTm8);
			this.groupBoxHour.Controls.Add(this.checkBoxTm8);
			this.groupBoxHour.Controls.Add(this.textBoxTm7);
			this.groupBoxHour.Controls.Add(this.checkBoxTm7);
			this.groupBoxHour.Controls.Add(this.textBoxTm6);
			this.groupBoxHour.Controls.Add(this.checkBoxTm6);
			this.groupBoxHour.Controls.Add(this.textBoxTm5);
			this.groupBoxHour.Controls.Add(this.checkBoxTm5);
			this.groupBoxHour.Controls.Add(this.textBoxTm4);
			this.groupBoxHour.Controls.Add(this.checkBoxTm4);
			this.groupBoxHour.Controls.Add(this.textBoxTm3);
			this.groupBoxHour.Controls.Add(this.checkBoxTm3);
			this.groupBoxHour.Controls.Add(this.textBoxTm2);
			this.groupBoxHour.Controls.Add(this.checkBoxTm2);
			this.groupBoxHour.Controls.Add(this.textBoxTm1);
			this.groupBoxHour.Controls.Add(this.checkBoxTm1);
			this.groupBoxHour.Controls.Add(this.comboBoxTm10);
			this.groupBoxHour.Controls.Add(this.comboBoxTm9);
			this.groupBoxHour.Controls.Add(this.comboBoxTm8);
			this.groupBoxHour.Controls.Add(this.comboBoxTm7);
			this.groupBoxHour.Controls.Add(this.comboBoxTm6);
			this.groupBoxHour.Controls.Add(this.comboBoxTm5);
			this.groupBoxHour.Controls.Add(this.comboBoxTm4);
			this.groupBoxHour.Controls.Add(this.comboBoxTm3);
			this.groupBoxHour.Controls.Add(this.comboBoxTm2);
			this.groupBoxHour.Controls.Add(this.comboBoxTm1);
			this.groupBoxHour.InnerColor = System.Drawing.Color.Empty;
			this.groupBoxHour.Location = new System.Drawing.Point(288, 79);
			this.groupBoxHour.Name = "groupBoxHour";
			this.groupBoxHour.Size = new System.Drawing.Size(333, 302);
			this.groupBoxHour.TabIndex = 4;
			this.groupBoxHour.TabStop = false;
			this.groupBoxHour.Text = " 時間帯別 ";
			this.toolTip1.SetToolTip(this.groupBoxHour, "選択方法が「時間帯別」の時に利用されます。");
			// 
			// labelTmGrpname
			// 
			this.labelTmGrpname.AutoSize = true;
			this.labelTmGrpname.BackColor = System.Drawing.Color.Transparent;
			this.labelTmGrpname.Location = new System.Drawing.Point(175, 13);
			this.labelTmGrpname.Name = "labelTmGrpname";
			this.labelTmGrpname.Size = new System.Drawing.Size(69, 15);
			this.labelTmGrpname.TabIndex = 31;
			this.labelTmGrpname.Text = "グループ名";
			// 
			// textBoxTm10
			// 
			this.textBoxTm10.Location = new System.Drawing.Point(33, 265);
			this.textBoxTm10.Name = "textBoxTm10";
			this.textBoxTm10.Size = new System.Drawing.Size(60, 22);
			this.textBoxTm10.TabIndex = 29;
			this.textBoxTm10.TextChanged += new System.EventHandler(this.textBoxTm10_TextChanged);
			this.textBoxTm10.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxTm10_KeyDown);
			this.textBoxTm10.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTm10_KeyPress);
			this.textBoxTm10.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxTm10_KeyUp);
			this.textBoxTm10.Leave += new System.EventHandler(this.textBoxTm10_Leave);
			// 
			// checkBoxTm10
			// 
			this.checkBoxTm10.AutoSize = true;
			this.checkBoxTm10.Location = new System.Drawing.Point(12, 269);
			this.checkBoxTm10.Name = "checkBoxTm10";
			this.checkBoxTm10.Size = new System.Drawing.Size(15, 14);
			this.checkBoxTm10.TabIndex = 28;
			this.checkBoxTm10.UseVisualStyleBackColor = true;
			this.checkBoxTm10.CheckedChanged += new System.EventHandler(this.checkBoxTm10_CheckedChanged);
			// 
			// textBoxTm9
			// 
			this.textBoxTm9.Location = new System.Drawing.Point(33, 239);
			this.textBoxTm9.Name = "textBoxTm9";
			this.textBoxTm9.Size = new System.Drawing.Size(60, 22);
			this.textBoxTm9.TabIndex = 26;
			this.textBoxTm9.TextChanged += new System.EventHandler(this.textBoxTm9_TextChanged);
			this.textBoxTm9.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxTm9_KeyDown);
			this.textBoxTm9.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTm9_KeyPress);
			this.textBoxTm9.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxTm9_KeyUp);
			this.textBoxTm9.Leave += new System.EventHandler(this.textBoxTm9_Leave);
			// 
			// checkBoxTm9
			// 
			this.checkBoxTm9.AutoSize = true;
			this.checkBoxTm9.Location = new System.Drawing.Point(12, 243);
			this.checkBoxTm9.Name = "checkBoxTm9";
			this.checkBoxTm9.Size = new System.Drawing.Size(15, 14);
			this.checkBoxTm9.TabIndex = 25;
			this.checkBoxTm9.UseVisualStyleBackColor = true;
			this.checkBoxTm9.CheckedChanged += new System.EventHandler(this.checkBoxTm9_CheckedChanged);
			// 
			// labelTmK10
			// 
			this.labelTmK10.AutoSize = true;
			this.labelTmK10.BackColor = System.Drawing.Color.Transparent;
			this.labelTmK10.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelTmK10.Location = new System.Drawing.Point(99, 268);
			this.labelTmK10.Name = "labelTmK10";
			this.labelTmK10.Size = new System.Drawing.Size(22, 15);
			this.labelTmK10.TabIndex = 4;
			this.labelTmK10.Text = "～";
			// 
			// labelTmK9
			// 
			this.labelTmK9.AutoSize = true;
			this.labelTmK9.BackColor = System.Drawing.Color.Transparent;
			this.labelTmK9.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelTmK9.Location = new System.Drawing.Point(99, 242);
			this.labelTmK9.Name = "labelTmK9";
			this.labelTmK9.Size = new System.Drawing.Size(22, 15);
			this.labelTmK9.TabIndex = 4;
			this.labelTmK9.Text = "～";
			// 
			// labelTmK8
			// 
			this.labelTmK8.AutoSize = true;
			this.labelTmK8.BackColor = System.Drawing.Color.Transparent;
			this.labelTmK8.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelTmK8.Location = new System.Drawing.Point(99, 216);
			this.labelTmK8.Name = "labelTmK8";
			this.labelTmK8.Size = new System.Drawing.Size(22, 15);
			this.labelTmK8.TabIndex = 4;
			this.labelTmK8.Text = "～";
			// 
			// labelTmK7
			// 
			this.labelTmK7.AutoSize = true;
			this.labelTmK7.BackColor = System.Drawing.Color.Transparent;
			this.labelTmK7.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelTmK7.Location = new System.Drawing.Point(99, 190);
			this.labelTmK7.Name = "labelTmK7";
			this.labelTmK7.Size = new System.Drawing.Size(22, 15);
			this.labelTmK7.TabIndex = 4;
			this.labelTmK7.Text = "～";
			// 
			// labelTmK6
			// 
			this.labelTmK6.AutoSize = true;
			this.labelTmK6.BackColor = System.Drawing.Color.Transparent;
			this.labelTmK6.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelTmK6.Location = new System.Drawing.Point(99, 164);
			this.labelTmK6.Name = "labelTmK6";
			this.labelTmK6.Size = new System.Drawing.Size(22, 15);
			this.labelTmK6.TabIndex = 4;
			this.labelTmK6.Text = "～";
			// 
			// labelTmK5
			// 
			this.labelTmK5.AutoSize = true;
			this.labelTmK5.BackColor = System.Drawing.Color.Transparent;
			this.labelTmK5.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelTmK5.Location = new System.Drawing.Point(99, 138);
			this.labelTmK5.Name = "labelTmK5";
			this.labelTmK5.Size = new System.Drawing.Size(22, 15);
			this.labelTmK5.TabIndex = 4;
			this.labelTmK5.Text = "～";
			// 
			// labelTmK4
			// 
			this.labelTmK4.AutoSize = true;
			this.labelTmK4.BackColor = System.Drawing.Color.Transparent;
			this.labelTmK4.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelTmK4.Location = new System.Drawing.Point(99, 112);
			this.labelTmK4.Name = "labelTmK4";
			this.labelTmK4.Size = new System.Drawing.Size(22, 15);
			this.labelTmK4.TabIndex = 4;
			this.labelTmK4.Text = "～";
			// 
			// labelTmK3
			// 
			this.labelTmK3.AutoSize = true;
			this.labelTmK3.BackColor = System.Drawing.Color.Transparent;
			this.labelTmK3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelTmK3.Location = new System.Drawing.Point(99, 86);
			this.labelTmK3.Name = "labelTmK3";
			this.labelTmK3.Size = new System.Drawing.Size(22, 15);
			this.labelTmK3.TabIndex = 4;
			this.labelTmK3.Text = "～";
			// 
			// labelTmK2
			// 
			this.labelTmK2.AutoSize = true;
			this.labelTmK2.BackColor = System.Drawing.Color.Transparent;
			this.labelTmK2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelTmK2.Location = new System.Drawing.Point(99, 60);
			this.labelTmK2.Name = "labelTmK2";
			this.labelTmK2.Size = new System.Drawing.Size(22, 15);
			this.labelTmK2.TabIndex = 4;
			this.labelTmK2.Text = "～";
			// 
			// labelTmK1
			// 
			this.labelTmK1.AutoSize = true;
			this.labelTmK1.BackColor = System.Drawing.Color.Transparent;
			this.labelTmK1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelTmK1.Location = new System.Drawing.Point(99, 34);
			this.labelTmK1.Name = "labelTmK1";
			this.labelTmK1.Size = new System.Drawing.Size(22, 15);
			this.labelTmK1.TabIndex = 0;
			this.labelTmK1.Text = "～";
			// 
			// labelTmHour
			// 
			this.labelTmHour.AutoSize = true;
			this.labelTmHour.BackColor = System.Drawing.Color.Transparent;
			this.labelTmHour.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelTmHour.Location = new System.Drawing.Point(73, 15);
			this.labelTmHour.Name = "labelTmHour";
			this.labelTmHour.Size = new System.Drawing.Size(22, 15);
			this.labelTmHour.TabIndex = 4;
			this.labelTmHour.Text = "時";
			// 
			// textBoxTm8
			// 
			this.textBoxTm8.Location = new System.Drawing.Point(33, 213);
			this.textBoxTm8.Name = "textBoxTm8";
			this.textBoxTm8.Size = new System.Drawing.Size(60, 22);
			this.textBoxTm8.TabIndex = 23;
			this.textBoxTm8.TextChanged += new System.EventHandler(this.textBoxTm8_TextChanged);
			this.textBoxTm8.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxTm8_KeyDown);
			this.textBoxTm8.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTm8_KeyPress);
			this.textBoxTm8.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxTm8_KeyUp);
			this.textBoxTm8.Leave += new System.EventHandler(this.textBoxTm8_Leave);
			// 
			// checkBoxTm8
			// 
			this.checkBoxTm8.AutoSize = true;
			this.checkBoxTm8.Location = new System.Drawing.Point(12, 217);
			this.checkBoxTm8.Name = "checkBoxTm8";
			this.checkBoxTm8.Size = new System.Drawing.Size(15, 14);
			this.checkBoxTm8.TabIndex = 22;
			this.checkBoxTm8.UseVisualStyleBackColor = true;
			this.checkBoxTm8.CheckedChanged += new System.EventHandler(this.checkBoxTm8_CheckedChanged);
			// 
			// textBoxTm7
			// 
			this.textBoxTm7.Location = new System.Drawing.Point(33, 187);
			this.textBoxTm7.Name = "textBoxTm7";
			this.textBoxTm7.Size = new System.Drawing.Size(60, 22);
			this.textBoxTm7.TabIndex = 20;
			this.textBoxTm7.TextChanged += new System.EventHandler(this.textBoxTm7_TextChanged);
			this.textBoxTm7.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxTm7_KeyDown);
			this.textBoxTm7.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTm7_KeyPress);
			this.textBoxTm7.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxTm7_KeyUp);
			this.textBoxTm7.Leave += new System.EventHandler(this.textBoxTm7_Leave);
			// 
			// checkBoxTm7
			// 
			this.checkBoxTm7.AutoSize = true;
			this.checkBoxTm7.Location = new System.Drawing.Point(12, 191);
			this.checkBoxTm7.Name = "checkBoxTm7";
			this.checkBoxTm7.Size = new System.Drawing.Size(15, 14);
			this.checkBoxTm7.TabIndex = 19;
			this.checkBoxTm7.UseVisualStyleBackColor = true;
			this.checkBoxTm7.CheckedChanged += new System.EventHandler(this.checkBoxTm7_CheckedChanged);
			// 
			// textBoxTm6
			// 
			this.textBoxTm6.Location = new System.Drawing.Point(33, 161);
			this.textBoxTm6.Name = "textBoxTm6";
			this.textBoxTm6.Size = new System.Drawing.Size(60, 22);
			this.textBoxTm6.TabIndex = 17;
			this.textBoxTm6.TextChanged += new System.EventHandler(this.textBoxTm6_TextChanged);
			this.textBoxTm6.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxTm6_KeyDown);
			this.textBoxTm6.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTm6_KeyPress);
			this.textBoxTm6.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxTm6_KeyUp);
			this.textBoxTm6.Leave += new System.EventHandler(this.textBoxTm6_Leave);
			// 
			// checkBoxTm6
			// 
			this.checkBoxTm6.AutoSize = true;
			this.checkBoxTm6.Location = new System.Drawing.Point(12, 165);
			this.checkBoxTm6.Name = "checkBoxTm6";
			this.checkBoxTm6.Size = new System.Drawing.Size(15, 14);
			this.checkBoxTm6.TabIndex = 16;
			this.checkBoxTm6.UseVisualStyleBackColor = true;
			this.checkBoxTm6.CheckedChanged += new System.EventHandler(this.checkBoxTm6_CheckedChanged);
			// 
			// textBoxTm5
			// 
			this.textBoxTm5.Location = new System.Drawing.Point(33, 135);
			this.textBoxTm5.Name = "textBoxTm5";
			this.textBoxTm5.Size = new System.Drawing.Size(60, 22);
			this.textBoxTm5.TabIndex = 14;
			this.textBoxTm5.TextChanged += new System.EventHandler(this.textBoxTm5_TextChanged);
			this.textBoxTm5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxTm5_KeyDown);
			this.textBoxTm5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTm5_KeyPress);
			this.textBoxTm5.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxTm5_KeyUp);
			this.textBoxTm5.Leave += new System.EventHandler(this.textBoxTm5_Leave);
			// 
			// checkBoxTm5
			// 
			this.checkBoxTm5.AutoSize = true;
			this.checkBoxTm5.Location = new System.Drawing.Point(12, 139);
			this.checkBoxTm5.Name = "checkBoxTm5";
			this.checkBoxTm5.Size = new System.Drawing.Size(15, 14);
			this.checkBoxTm5.TabIndex = 13;
			this.checkBoxTm5.UseVisualStyleBackColor = true;
			this.checkBoxTm5.CheckedChanged += new System.EventHandler(this.checkBoxTm5_CheckedChanged);
			// 
			// textBoxTm4
			// 
			this.textBoxTm4.Location = new System.Drawing.Point(33, 109);
			this.textBoxTm4.Name = "textBoxTm4";
			this.textBoxTm4.Size = new System.Drawing.Size(60, 22);
			this.textBoxTm4.TabIndex = 11;
			this.textBoxTm4.TextChanged += new System.EventHandler(this.textBoxTm4_TextChanged);
			this.textBoxTm4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxTm4_KeyDown);
			this.textBoxTm4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTm4_KeyPress);
			this.textBoxTm4.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxTm4_KeyUp);
			this.textBoxTm4.Leave += new System.EventHandler(this.textBoxTm4_Leave);
			// 
			// checkBoxTm4
			// 
			this.checkBoxTm4.AutoSize = true;
			this.checkBoxTm4.Location = new System.Drawing.Point(12, 113);
			this.checkBoxTm4.Name = "checkBoxTm4";
			this.checkBoxTm4.Size = new System.Drawing.Size(15, 14);
			this.checkBoxTm4.TabIndex = 10;
			this.checkBoxTm4.UseVisualStyleBackColor = true;
			this.checkBoxTm4.CheckedChanged += new System.EventHandler(this.checkBoxTm4_CheckedChanged);
			// 
			// textBoxTm3
			// 
			this.textBoxTm3.Location = new System.Drawing.Point(33, 83);
			this.textBoxTm3.Name = "textBoxTm3";
			this.textBoxTm3.Size = new System.Drawing.Size(60, 22);
			this.textBoxTm3.TabIndex = 8;
			this.textBoxTm3.TextChanged += new System.EventHandler(this.textBoxTm3_TextChanged);
			this.textBoxTm3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxTm3_KeyDown);
			this.textBoxTm3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTm3_KeyPress);
			this.textBoxTm3.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxTm3_KeyUp);
			this.textBoxTm3.Leave += new System.EventHandler(this.textBoxTm3_Leave);
			// 
			// checkBoxTm3
			// 
			this.checkBoxTm3.AutoSize = true;
			this.checkBoxTm3.Location = new System.Drawing.Point(12, 87);
			this.checkBoxTm3.Name = "checkBoxTm3";
			this.checkBoxTm3.Size = new System.Drawing.Size(15, 14);
			this.checkBoxTm3.TabIndex = 7;
			this.checkBoxTm3.UseVisualStyleBackColor = true;
			this.checkBoxTm3.CheckedChanged += new System.EventHandler(this.checkBoxTm3_CheckedChanged);
			// 
			// textBoxTm2
			// 
			this.textBoxTm2.Location = new System.Drawing.Point(33, 57);
			this.textBoxTm2.Name = "textBoxTm2";
			this.textBoxTm2.Size = new System.Drawing.Size(60, 22);
			this.textBoxTm2.TabIndex = 5;
			this.textBoxTm2.TextChanged += new System.EventHandler(this.textBoxTm2_TextChanged);
			this.textBoxTm2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxTm2_KeyDown);
			this.textBoxTm2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTm2_KeyPress);
			this.textBoxTm2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxTm2_KeyUp);
			this.textBoxTm2.Leave += new System.EventHandler(this.textBoxTm2_Leave);
			// 
			// checkBoxTm2
			// 
			this.checkBoxTm2.AutoSize = true;
			this.checkBoxTm2.Location = new System.Drawing.Point(12, 61);
			this.checkBoxTm2.Name = "checkBoxTm2";
			this.checkBoxTm2.Size = new System.Drawing.Size(15, 14);
			this.checkBoxTm2.TabIndex = 4;
			this.checkBoxTm2.UseVisualStyleBackColor = true;
			this.checkBoxTm2.CheckedChanged += new System.EventHandler(this.checkBoxTm2_CheckedChanged);
			// 
			// textBoxTm1
			// 
			this.textBoxTm1.Location = new System.Drawing.Point(33, 31);
			this.textBoxTm1.Name = "textBoxTm1";
			this.textBoxTm1.Size = new System.Drawing.Size(60, 22);
			this.textBoxTm1.TabIndex = 2;
			this.textBoxTm1.TextChanged += new System.EventHandler(this.textBoxTm1_TextChanged);
			this.textBoxTm1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxTm1_KeyDown);
			this.textBoxTm1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTm1_KeyPress);
			this.textBoxTm1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxTm1_KeyUp);
			this.textBoxTm1.Leave += new System.EventHandler(this.textBoxTm1_Leave);
			// 
			// checkBoxTm1
			// 
			this.checkBoxTm1.AutoSize = true;
			this.checkBoxTm1.Location = new System.Drawing.Point(12, 35);
			this.checkBoxTm1.Name = "checkBoxTm1";
			this.checkBoxTm1.Size = new System.Drawing.Size(15, 14);
			this.checkBoxTm1.TabIndex = 1;
			this.checkBoxTm1.UseVisualStyleBackColor = true;
			this.checkBoxTm1.CheckedChanged += new System.EventHandler(this.checkBoxTm1_CheckedChanged);
			// 
			// comboBoxTm10
			// 
			this.comboBoxTm10.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTm10.FormattingEnabled = true;
			this.comboBoxTm10.Location = new System.Drawing.Point(127, 265);
			this.comboBoxTm10.Name = "comboBoxTm10";
			this.comboBoxTm10.Size = new System.Drawing.Size(184, 23);
			this.comboBoxTm10.TabIndex = 30;
			this.comboBoxTm10.SelectedIndexChanged += new System.EventHandler(this.comboBoxTm10_SelectedIndexChanged);
			// 
			// comboBoxTm9
			// 
			this.comboBoxTm9.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTm9.FormattingEnabled = true;
			this.comboBoxTm9.Location = new System.Drawing.Point(127, 239);
			this.comboBoxTm9.Name = "comboBoxTm9";
			this.comboBoxTm9.Size = new System.Drawing.Size(184, 23);
			this.comboBoxTm9.TabIndex = 27;
			this.comboBoxTm9.SelectedIndexChanged += new System.EventHandler(this.comboBoxTm9_SelectedIndexChanged);
			// 
			// comboBoxTm8
			// 
			this.comboBoxTm8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTm8.FormattingEnabled = true;
			this.comboBoxTm8.Location = new System.Drawing.Point(127, 213);
			this.comboBoxTm8.Name = "comboBoxTm8";
			this.comboBoxTm8.Size = new System.Drawing.Size(184, 23);
			this.comboBoxTm8.TabIndex = 24;
			this.comboBoxTm8.SelectedIndexChanged += new System.EventHandler(this.comboBoxTm8_SelectedIndexChanged);
			// 
			// comboBoxTm7
			// 
			this.comboBoxTm7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTm7.FormattingEnabled = true;
			this.comboBoxTm7.Location = new System.Drawing.Point(127, 187);
			this.comboBoxTm7.Name = "comboBoxTm7";
			this.comboBoxTm7.Size = new System.Drawing.Size(184, 23);
			this.comboBoxTm7.TabIndex = 21;
			this.comboBoxTm7.SelectedIndexChanged += new System.EventHandler(this.comboBoxTm7_SelectedIndexChanged);
			// 
			// comboBoxTm6
			// 
			this.comboBoxTm6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTm6.FormattingEnabled = true;
			this.comboBoxTm6.Location = new System.Drawing.Point(127, 161);
			this.comboBoxTm6.Name = "comboBoxTm6";
			this.comboBoxTm6.Size = new System.Drawing.Size(184, 23);
			this.comboBoxTm6.TabIndex = 18;
			this.comboBoxTm6.SelectedIndexChanged += new System.EventHandler(this.comboBoxTm6_SelectedIndexChanged);
			// 
			// comboBoxTm5
			// 
			this.comboBoxTm5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTm5.FormattingEnabled = true;
			this.comboBoxTm5.Location = new System.Drawing.Point(127, 135);
			this.comboBoxTm5.Name = "comboBoxTm5";
			this.comboBoxTm5.Size = new System.Drawing.Size(184, 23);
			this.comboBoxTm5.TabIndex = 15;
			this.comboBoxTm5.SelectedIndexChanged += new System.EventHandler(this.comboBoxTm5_SelectedIndexChanged);
			// 
			// comboBoxTm4
			// 
			this.comboBoxTm4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTm4.FormattingEnabled = true;
			this.comboBoxTm4.Location = new System.Drawing.Point(127, 109);
			this.comboBoxTm4.Name = "comboBoxTm4";
			this.comboBoxTm4.Size = new System.Drawing.Size(184, 23);
			this.comboBoxTm4.TabIndex = 12;
			this.comboBoxTm4.SelectedIndexChanged += new System.EventHandler(this.comboBoxTm4_SelectedIndexChanged);
			// 
			// comboBoxTm3
			// 
			this.comboBoxTm3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTm3.FormattingEnabled = true;
			this.comboBoxTm3.Location = new System.Drawing.Point(127, 83);
			this.comboBoxTm3.Name = "comboBoxTm3";
			this.comboBoxTm3.Size = new System.Drawing.Size(184, 23);
			this.comboBoxTm3.TabIndex = 9;
			this.comboBoxTm3.SelectedIndexChanged += new System.EventHandler(this.comboBoxTm3_SelectedIndexChanged);
			// 
			// comboBoxTm2
			// 
			this.comboBoxTm2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTm2.FormattingEnabled = true;
			this.comboBoxTm2.Location = new System.Drawing.Point(127, 57);
			this.comboBoxTm2.Name = "comboBoxTm2";
			this.comboBoxTm2.Size = new System.Drawing.Size(184, 23);
			this.comboBoxTm2.TabIndex = 6;
			this.comboBoxTm2.SelectedIndexChanged += new System.EventHandler(this.comboBoxTm2_SelectedIndexChanged);
			// 
			// comboBoxTm1
			// 
			this.comboBoxTm1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTm1.FormattingEnabled = true;
			this.comboBoxTm1.Location = new System.Drawing.Point(127, 31);
			this.comboBoxTm1.Name = "comboBoxTm1";
			this.comboBoxTm1.Size = new System.Drawing.Size(184, 23);
			this.comboBoxTm1.TabIndex = 3;
			this.comboBoxTm1.SelectedIndexChanged += new System.EventHandler(this.comboBoxTm1_SelectedIndexChanged);
			// 
			// groupBoxWeek
			// 
			this.groupBoxWeek.BackColor = System.Drawing.SystemColors.Window;
			this.groupBoxWeek.BorderColor = System.Drawing.Color.LightGray;
			this.groupBoxWeek.Controls.Add(this.labelWkGrp);
			this.groupBoxWeek.Controls.Add(this.comboBoxWkHoly);
			this.groupBoxWeek.Controls.Add(this.comboBoxWk7);
			this.groupBoxWeek.Controls.Add(this.comboBoxWk6);
			this.groupBoxWeek.Controls.Add(this.comboBoxWk5);
			this.groupBoxWeek.Controls.Add(this.comboBoxWk4);
			this.groupBoxWeek.Controls.Add(this.comboBoxWk3);
			this.groupBoxWeek.Controls.Add(this.comboBoxWk2);
			this.groupBoxWeek.Controls.Add(this.comboBoxWk1);
			this.groupBoxWeek.Controls.Add(this.labelWkHoly);
			this.groupBoxWeek.Controls.Add(this.labelWk7);
			this.groupBoxWeek.Controls.Add(this.labelWk6);
			this.groupBoxWeek.Controls.Add(this.labelWk5);
			this.groupBoxWeek.Controls.Add(this.labelWk4);
			this.groupBoxWeek.Controls.Add(this.labelWk3);
			this.groupBoxWeek.Controls.Add(this.labelWk2);
			this.groupBoxWeek.Controls.Add(this.labelWk1);
			this.groupBoxWeek.InnerColor = System.Drawing.Color.Empty;
			this.groupBoxWeek.Location = new System.Drawing.Point(8, 132);
			this.groupBoxWeek.Name = "groupBoxWeek";
			this.groupBoxWeek.Size = new System.Drawing.Size(269, 249);
			this.groupBoxWeek.TabIndex = 3;
			this.groupBoxWeek.TabStop = false;
			this.groupBoxWeek.Text = "曜日別 ";
			this.toolTip1.SetToolTip(this.groupBoxWeek, "選択方法が「曜日別」の時に利用されます。");
			// 
			// labelWkGrp
			// 
			this.labelWkGrp.AutoSize = true;
			this.labelWkGrp.BackColor = System.Drawing.Color.Transparent;
			this.labelWkGrp.Location = new System.Drawing.Point(114, 14);
			this.labelWkGrp.Name = "labelWkGrp";
			this.labelWkGrp.Size = new System.Drawing.Size(69, 15);
			this.labelWkGrp.TabIndex = 9;
			this.labelWkGrp.Text = "グループ名";
			// 
			// comboBoxWkHoly
			// 
			this.comboBoxWkHoly.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWkHoly.FormattingEnabled = true;
			this.comboBoxWkHoly.Location = new System.Drawing.Point(71, 216);
			this.comboBoxWkHoly.Name = "comboBoxWkHoly";
			this.comboBoxWkHoly.Size = new System.Drawing.Size(184, 23);
			this.comboBoxWkHoly.TabIndex = 8;
			this.comboBoxWkHoly.SelectedIndexChanged += new System.EventHandler(this.comboBoxWkHoly_SelectedIndexChanged);
			// 
			// comboBoxWk7
			// 
			this.comboBoxWk7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWk7.FormattingEnabled = true;
			this.comboBoxWk7.Location = new System.Drawing.Point(71, 190);
			this.comboBoxWk7.Name = "comboBoxWk7";
			this.comboBoxWk7.Size = new System.Drawing.Size(184, 23);
			this.comboBoxWk7.TabIndex = 7;
			this.comboBoxWk7.SelectedIndexChanged += new System.EventHandler(this.comboBoxWk7_SelectedIndexChanged);
			// 
			// comboBoxWk6
			// 
			this.comboBoxWk6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWk6.FormattingEnabled = true;
			this.comboBoxWk6.Location = new System.Drawing.Point(71, 164);
			this.comboBoxWk6.Name = "comboBoxWk6";
			this.comboBoxWk6.Size = new System.Drawing.Size(184, 23);
			this.comboBoxWk6.TabIndex = 6;
			this.comboBoxWk6.SelectedIndexChanged += new System.EventHandler(this.comboBoxWk6_SelectedIndexChanged);
			// 
			// comboBoxWk5
			// 
			this.comboBoxWk5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWk5.FormattingEnabled = true;
			this.comboBoxWk5.Location = new System.Drawing.Point(71, 138);
			this.comboBoxWk5.Name = "comboBoxWk5";
			this.comboBoxWk5.Size = new System.Drawing.Size(184, 23);
			this.comboBoxWk5.TabIndex = 5;
			this.comboBoxWk5.SelectedIndexChanged += new System.EventHandler(this.comboBoxWk5_SelectedIndexChanged);
			// 
			// comboBoxWk4
			// 
			this.comboBoxWk4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWk4.FormattingEnabled = true;
			this.comboBoxWk4.Location = new System.Drawing.Point(71, 112);
			this.comboBoxWk4.Name = "comboBoxWk4";
			this.comboBoxWk4.Size = new System.Drawing.Size(184, 23);
			this.comboBoxWk4.TabIndex = 4;
			this.comboBoxWk4.SelectedIndexChanged += new System.EventHandler(this.comboBoxWk4_SelectedIndexChanged);
			// 
			// comboBoxWk3
			// 
			this.comboBoxWk3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWk3.FormattingEnabled = true;
			this.comboBoxWk3.Location = new System.Drawing.Point(71, 86);
			this.comboBoxWk3.Name = "comboBoxWk3";
			this.comboBoxWk3.Size = new System.Drawing.Size(184, 23);
			this.comboBoxWk3.TabIndex = 3;
			this.comboBoxWk3.SelectedIndexChanged += new System.EventHandler(this.comboBoxWk3_SelectedIndexChanged);
			// 
			// comboBoxWk2
			// 
			this.comboBoxWk2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWk2.FormattingEnabled = true;
			this.comboBoxWk2.Location = new System.Drawing.Point(71, 60);
			this.comboBoxWk2.Name = "comboBoxWk2";
			this.comboBoxWk2.Size = new System.Drawing.Size(184, 23);
			this.comboBoxWk2.TabIndex = 2;
			this.comboBoxWk2.SelectedIndexChanged += new System.EventHandler(this.comboBoxWk2_SelectedIndexChanged);
			// 
			// comboBoxWk1
			// 
			this.comboBoxWk1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWk1.FormattingEnabled = true;
			this.comboBoxWk1.Location = new System.Drawing.Point(71, 34);
			this.comboBoxWk1.Name = "comboBoxWk1";
			this.comboBoxWk1.Size = new System.Drawing.Size(184, 23);
			this.comboBoxWk1.TabIndex = 1;
			this.comboBoxWk1.SelectedIndexChanged += new System.EventHandler(this.comboBoxWk1_SelectedIndexChanged);
			// 
			// labelWkHoly
			// 
			this.labelWkHoly.AutoSize = true;
			this.labelWkHoly.BackColor = System.Drawing.Color.Transparent;
			this.labelWkHoly.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelWkHoly.Location = new System.Drawing.Point(14, 219);
			this.labelWkHoly.Name = "labelWkHoly";
			this.labelWkHoly.Size = new System.Drawing.Size(37, 15);
			this.labelWkHoly.TabIndex = 0;
			this.labelWkHoly.Text = "祝日";
			// 
			// labelWk7
			// 
			this.labelWk7.AutoSize = true;
			this.labelWk7.BackColor = System.Drawing.Color.Transparent;
			this.labelWk7.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelWk7.Location = new System.Drawing.Point(14, 193);
			this.labelWk7.Name = "labelWk7";
			this.labelWk7.Size = new System.Drawing.Size(37, 15);
			this.labelWk7.TabIndex = 0;
			this.labelWk7.Text = "土曜";
			// 
			// labelWk6
			// 
			this.labelWk6.AutoSize = true;
			this.labelWk6.BackColor = System.Drawing.Color.Transparent;
			this.labelWk6.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelWk6.Location = new System.Drawing.Point(14, 168);
			this.labelWk6.Name = "labelWk6";
			this.labelWk6.Size = new System.Drawing.Size(37, 15);
			this.labelWk6.TabIndex = 0;
			this.labelWk6.Text = "金曜";
			// 
			// labelWk5
			// 
			this.labelWk5.AutoSize = true;
			this.labelWk5.BackColor = System.Drawing.Color.Transparent;
			this.labelWk5.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelWk5.Location = new System.Drawing.Point(14, 141);
			this.labelWk5.Name = "labelWk5";
			this.labelWk5.Size = new System.Drawing.Size(37, 15);
			this.labelWk5.TabIndex = 0;
			this.labelWk5.Text = "木曜";
			// 
			// labelWk4
			// 
			this.labelWk4.AutoSize = true;
			this.labelWk4.BackColor = System.Drawing.Color.Transparent;
			this.labelWk4.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelWk4.Location = new System.Drawing.Point(14, 115);
			this.labelWk4.Name = "labelWk4";
			this.labelWk4.Size = new System.Drawing.Size(37, 15);
			this.labelWk4.TabIndex = 0;
			this.labelWk4.Text = "水曜";
			// 
			// labelWk3
			// 
			this.labelWk3.AutoSize = true;
			this.labelWk3.BackColor = System.Drawing.Color.Transparent;
			this.labelWk3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelWk3.Location = new System.Drawing.Point(14, 89);
			this.labelWk3.Name = "labelWk3";
			this.labelWk3.Size = new System.Drawing.Size(37, 15);
			this.labelWk3.TabIndex = 0;
			this.labelWk3.Text = "火曜";
			// 
			// labelWk2
			// 
			this.labelWk2.AutoSize = true;
			this.labelWk2.BackColor = System.Drawing.Color.Transparent;
			this.labelWk2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelWk2.Location = new System.Drawing.Point(14, 63);
			this.labelWk2.Name = "labelWk2";
			this.labelWk2.Size = new System.Drawing.Size(37, 15);
			this.labelWk2.TabIndex = 0;
			this.labelWk2.Text = "月曜";
			// 
			// labelWk1
			// 
			this.labelWk1.AutoSize = true;
			this.labelWk1.BackColor = System.Drawing.Color.Transparent;
			this.labelWk1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelWk1.Location = new System.Drawing.Point(14, 37);
			this.labelWk1.Name = "labelWk1";
			this.labelWk1.Size = new System.Drawing.Size(37, 15);
			this.labelWk1.TabIndex = 0;
			this.labelWk1.Text = "日曜";
			// 
			// tabEffect
			// 
			this.tabEffect.AutoScroll = true;
			this.tabEffect.BackColor = System.Drawing.SystemColors.Window;
			this.tabEffect.Controls.Add(this.groupBoxViewBgColor);
			this.tabEffect.Controls.Add(this.groupBoxEffect);
			this.tabEffect.Controls.Add(this.groupBoxEffCol);
			this.tabEffect.Controls.Add(this.groupBoxView);
			this.tabEffect.Controls.Add(this.checkBoxViewRnd);
			this.tabEffect.Location = new System.Drawing.Point(4, 24);
			this.tabEffect.Name = "tabEffect";
			this.tabEffect.Size = new System.Drawing.Size(624, 394);
			this.tabEffect.TabIndex = 2;
			this.tabEffect.Text = "表示エフェクト";
			this.tabEffect.ToolTipText = "壁紙の表示方法を選択します。";
			this.tabEffect.Click += new System.EventHandler(this.tabEffect_Click);
			// 
			// groupBoxViewBgColor
			// 
			this.groupBoxViewBgColor.Controls.Add(this.comboBoxBG);
			this.groupBoxViewBgColor.Controls.Add(this.panelBgCol);
			this.groupBoxViewBgColor.Controls.Add(this.labelBGCol);
			this.groupBoxViewBgColor.Controls.Add(this.buttonBGColSel);
			this.groupBoxViewBgColor.Controls.Add(this.labelBGColSel);
			this.groupBoxViewBgColor.Location = new System.Drawing.Point(8, 3);
			this.groupBoxViewBgColor.Name = "groupBoxViewBgColor";
			this.groupBoxViewBgColor.Size = new System.Drawing.Size(408, 47);
			this.groupBoxViewBgColor.TabIndex = 1;
			this.groupBoxViewBgColor.TabStop = false;
			// 
			// comboBoxBG
			// 
			this.comboBoxBG.FormattingEnabled = true;
			this.comboBoxBG.Items.AddRange(new object[] {
            "デスクトップの背景色",
            "色を指定する"});
			this.comboBoxBG.Location = new System.Drawing.Point(64, 15);
			this.comboBoxBG.Name = "comboBoxBG";
			this.comboBoxBG.Size = new System.Drawing.Size(156, 23);
			this.comboBoxBG.TabIndex = 1;
			this.comboBoxBG.SelectedIndexChanged += new System.EventHandler(this.comboBoxBG_SelectedIndexChanged);
			// 
			// panelBgCol
			// 
			this.panelBgCol.BackColor = System.Drawing.Color.Black;
			this.panelBgCol.Location = new System.Drawing.Point(284, 14);
			this.panelBgCol.Name = "panelBgCol";
			this.panelBgCol.Size = new System.Drawing.Size(24, 24);
			this.panelBgCol.TabIndex = 0;
			// 
			// labelBGCol
			// 
			this.labelBGCol.AutoSize = true;
			this.labelBGCol.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelBGCol.Location = new System.Drawing.Point(6, 18);
			this.labelBGCol.Name = "labelBGCol";
			this.labelBGCol.Size = new System.Drawing.Size(52, 15);
			this.labelBGCol.TabIndex = 1;
			this.labelBGCol.Text = "背景色";
			// 
			// buttonBGColSel
			// 
			this.buttonBGColSel.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonBGColSel.Location = new System.Drawing.Point(314, 15);
			this.buttonBGColSel.Name = "buttonBGColSel";
			this.buttonBGColSel.Size = new System.Drawing.Size(47, 23);
			this.buttonBGColSel.TabIndex = 2;
			this.buttonBGColSel.Text = "色";
			this.buttonBGColSel.UseVisualStyleBackColor = false;
			this.buttonBGColSel.Click += new System.EventHandler(this.buttonBGColSel_Click);
			// 
			// labelBGColSel
			// 
			this.labelBGColSel.AutoSize = true;
			this.labelBGColSel.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelBGColSel.Location = new System.Drawing.Point(226, 18);
			this.labelBGColSel.Name = "labelBGColSel";
			this.labelBGColSel.Size = new System.Drawing.Size(52, 15);
			this.labelBGColSel.TabIndex = 0;
			this.labelBGColSel.Text = "色指定";
			// 
			// groupBoxEffect
			// 
			this.groupBoxEffect.Controls.Add(this.chkBoxEffEmboss);
			this.groupBoxEffect.Controls.Add(this.checkBoxEffSepia);
			this.groupBoxEffect.Controls.Add(this.chkBoxEffSmooth);
			this.groupBoxEffect.Controls.Add(this.chkBoxEffSharp);
			this.groupBoxEffect.Controls.Add(this.checkBoxEffGray);
			this.groupBoxEffect.Controls.Add(this.pictBoxEffSepia);
			this.groupBoxEffect.Controls.Add(this.pictBoxEffGray);
			this.groupBoxEffect.Controls.Add(this.pictBoxEffSmooth);
			this.groupBoxEffect.Controls.Add(this.pictBoxEffSharp);
			this.groupBoxEffect.Controls.Add(this.pictBoxEffEmboss);
			this.groupBoxEffect.Location = new System.Drawing.Point(251, 58);
			this.groupBoxEffect.Name = "groupBoxEffect";
			this.groupBoxEffect.Size = new System.Drawing.Size(207, 156);
			this.groupBoxEffect.TabIndex = 3;
			this.groupBoxEffect.TabStop = false;
			this.groupBoxEffect.Text = "エフェクト";
			// 
			// chkBoxEffEmboss
			// 
			this.chkBoxEffEmboss.AutoSize = true;
			this.chkBoxEffEmboss.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkBoxEffEmboss.Location = new System.Drawing.Point(20, 74);
			this.chkBoxEffEmboss.Name = "chkBoxEffEmboss";
			this.chkBoxEffEmboss.Size = new System.Drawing.Size(71, 19);
			this.chkBoxEffEmboss.TabIndex = 3;
			this.chkBoxEffEmboss.Text = "エンボス";
			this.chkBoxEffEmboss.UseVisualStyleBackColor = true;
			this.chkBoxEffEmboss.CheckedChanged += new System.EventHandler(this.chkBoxEffEmboss_CheckedChanged);
			// 
			// checkBoxEffSepia
			// 
			this.checkBoxEffSepia.AutoSize = true;
			this.checkBoxEffSepia.ForeColor = System.Drawing.SystemColors.WindowText;
			this.checkBoxEffSepia.Location = new System.Drawing.Point(20, 124);
			this.checkBoxEffSepia.Name = "checkBoxEffSepia";
			this.checkBoxEffSepia.Size = new System.Drawing.Size(75, 19);
			this.checkBoxEffSepia.TabIndex = 5;
			this.checkBoxEffSepia.Text = "セピア調";
			this.checkBoxEffSepia.UseVisualStyleBackColor = true;
			this.checkBoxEffSepia.CheckedChanged += new System.EventHandler(this.checkBoxEffSepia_CheckedChanged);
			// 
			// chkBoxEffSmooth
			// 
			this.chkBoxEffSmooth.AutoSize = true;
			this.chkBoxEffSmooth.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkBoxEffSmooth.Location = new System.Drawing.Point(20, 24);
			this.chkBoxEffSmooth.Name = "chkBoxEffSmooth";
			this.chkBoxEffSmooth.Size = new System.Drawing.Size(62, 19);
			this.chkBoxEffSmooth.TabIndex = 1;
			this.chkBoxEffSmooth.Text = "ぼかし";
			this.chkBoxEffSmooth.UseVisualStyleBackColor = true;
			this.chkBoxEffSmooth.CheckedChanged += new System.EventHandler(this.chkBoxEffSmooth_CheckedChanged);
			// 
			// chkBoxEffSharp
			// 
			this.chkBoxEffSharp.AutoSize = true;
			this.chkBoxEffSharp.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkBoxEffSharp.Location = new System.Drawing.Point(20, 49);
			this.chkBoxEffSharp.Name = "chkBoxEffSharp";
			this.chkBoxEffSharp.Size = new System.Drawing.Size(71, 19);
			this.chkBoxEffSharp.TabIndex = 2;
			this.chkBoxEffSharp.Text = "シャープ";
			this.chkBoxEffSharp.UseVisualStyleBackColor = true;
			this.chkBoxEffSharp.CheckedChanged += new System.EventHandler(this.chkBoxEffSharp_CheckedChanged);
			// 
			// checkBoxEffGray
			// 
			this.checkBoxEffGray.AutoSize = true;
			this.checkBoxEffGray.ForeColor = System.Drawing.SystemColors.WindowText;
			this.checkBoxEffGray.Location = new System.Drawing.Point(20, 99);
			this.checkBoxEffGray.Name = "checkBoxEffGray";
			this.checkBoxEffGray.Size = new System.Drawing.Size(56, 19);
			this.checkBoxEffGray.TabIndex = 4;
			this.checkBoxEffGray.Text = "白黒";
			this.checkBoxEffGray.UseVisualStyleBackColor = true;
			this.checkBoxEffGray.CheckedChanged += new System.EventHandler(this.checkBoxEffGray_CheckedChanged);
			// 
			// pictBoxEffSepia
			// 
			this.pictBoxEffSepia.Image = ((System.Drawing.Image)(resources.GetObject("pictBoxEffSepia.Image")));
			this.pictBoxEffSepia.Location = new System.Drawing.Point(141, 120);
			this.pictBoxEffSepia.Margin = new System.Windows.Forms.Padding(0);
			this.pictBoxEffSepia.Name = "pictBoxEffSepia";
			this.pictBoxEffSepia.Size = new System.Drawing.Size(40, 24);
			this.pictBoxEffSepia.TabIndex = 13;
			this.pictBoxEffSepia.TabStop = false;
			// 
			// pictBoxEffGray
			// 
			this.pictBoxEffGray.Image = ((System.Drawing.Image)(resources.GetObject("pictBoxEffGray.Image")));
			this.pictBoxEffGray.Location = new System.Drawing.Point(141, 95);
			this.pictBoxEffGray.Margin = new System.Windows.Forms.Padding(0);
			this.pictBoxEffGray.Name = "pictBoxEffGray";
			this.pictBoxEffGray.Size = new System.Drawing.Size(40, 24);
			this.pictBoxEffGray.TabIndex = 13;
			this.pictBoxEffGray.TabStop = false;
			// 
			// pictBoxEffSmooth
			// 
			this.pictBoxEffSmooth.Image = ((System.Drawing.Image)(resources.GetObject("pictBoxEffSmooth.Image")));
			this.pictBoxEffSmooth.Location = new System.Drawing.Point(141, 20);
			this.pictBoxEffSmooth.Margin = new System.Windows.Forms.Padding(0);
			this.pictBoxEffSmooth.Name = "pictBoxEffSmooth";
			this.pictBoxEffSmooth.Size = new System.Drawing.Size(40, 24);
			this.pictBoxEffSmooth.TabIndex = 13;
			this.pictBoxEffSmooth.TabStop = false;
			// 
			// pictBoxEffSharp
			// 
			this.pictBoxEffSharp.Image = ((System.Drawing.Image)(resources.GetObject("pictBoxEffSharp.Image")));
			this.pictBoxEffSharp.Location = new System.Drawing.Point(141, 45);
			this.pictBoxEffSharp.Margin = new System.Windows.Forms.Padding(0);
			this.pictBoxEffSharp.Name = "pictBoxEffSharp";
			this.pictBoxEffSharp.Size = new System.Drawing.Size(40, 24);
			this.pictBoxEffSharp.TabIndex = 13;
			this.pictBoxEffSharp.TabStop = false;
			// 
			// pictBoxEffEmboss
			// 
			this.pictBoxEffEmboss.Image = ((System.Drawing.Image)(resources.GetObject("pictBoxEffEmboss.Image")));
			this.pictBoxEffEmboss.Location = new System.Drawing.Point(141, 70);
			this.pictBoxEffEmboss.Margin = new System.Windows.Forms.Padding(0);
			this.pictBoxEffEmboss.Name = "pictBoxEffEmboss";
			this.pictBoxEffEmboss.Size = new System.Drawing.Size(40, 24);
			this.pictBoxEffEmboss.TabIndex = 13;
			this.pictBoxEffEmboss.TabStop = false;
			// 
			// groupBoxEffCol
			// 
			this.groupBoxEffCol.Controls.Add(this.panelEffFillCol);
			this.groupBoxEffCol.Controls.Add(this.checkBoxEffFill);
			this.groupBoxEffCol.Controls.Add(this.textBoxEffFillAlpha);
			this.groupBoxEffCol.Controls.Add(this.labelEffFillAlpha);
			this.groupBoxEffCol.Controls.Add(this.buttonEffFillCol);
			this.groupBoxEffCol.Location = new System.Drawing.Point(231, 298);
			this.groupBoxEffCol.Name = "groupBoxEffCol";
			this.groupBoxEffCol.Size = new System.Drawing.Size(385, 53);
			this.groupBoxEffCol.TabIndex = 5;
			this.groupBoxEffCol.TabStop = false;
			// 
			// panelEffFillCol
			// 
			this.panelEffFillCol.BackColor = System.Drawing.Color.Black;
			this.panelEffFillCol.Location = new System.Drawing.Point(161, 19);
			this.panelEffFillCol.Name = "panelEffFillCol";
			this.panelEffFillCol.Size = new System.Drawing.Size(24, 24);
			this.panelEffFillCol.TabIndex = 0;
			// 
			// checkBoxEffFill
			// 
			this.checkBoxEffFill.AutoSize = true;
			this.checkBoxEffFill.ForeColor = System.Drawing.SystemColors.WindowText;
			this.checkBoxEffFill.Location = new System.Drawing.Point(15, 21);
			this.checkBoxEffFill.Name = "checkBoxEffFill";
			this.checkBoxEffFill.Size = new System.Drawing.Size(129, 19);
			this.checkBoxEffFill.TabIndex = 0;
			this.checkBoxEffFill.Text = "色をかさねて調節";
			this.checkBoxEffFill.UseVisualStyleBackColor = true;
			this.checkBoxEffFill.CheckedChanged += new System.EventHandler(this.checkBoxEffFill_CheckedChanged);
			// 
			// textBoxEffFillAlpha
			// 
			this.textBoxEffFillAlpha.Location = new System.Drawing.Point(319, 20);
			this.textBoxEffFillAlpha.Name = "textBoxEffFillAlpha";
			this.textBoxEffFillAlpha.Size = new System.Drawing.Size(45, 22);
			this.textBoxEffFillAlpha.TabIndex = 2;
			this.textBoxEffFillAlpha.TextChanged += new System.EventHandler(this.textBoxEffFillAlpha_TextChanged);
			this.textBoxEffFillAlpha.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxEffFillAlpha_KeyDown);
			this.textBoxEffFillAlpha.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxEffFillAlpha_KeyPress);
			this.textBoxEffFillAlpha.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxEffFillAlpha_KeyUp);
			this.textBoxEffFillAlpha.Leave += new System.EventHandler(this.textBoxEffFillAlpha_Leave);
			// 
			// labelEffFillAlpha
			// 
			this.labelEffFillAlpha.AutoSize = true;
			this.labelEffFillAlpha.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelEffFillAlpha.Location = new System.Drawing.Point(246, 23);
			this.labelEffFillAlpha.Name = "labelEffFillAlpha";
			this.labelEffFillAlpha.Size = new System.Drawing.Size(67, 15);
			this.labelEffFillAlpha.TabIndex = 0;
			this.labelEffFillAlpha.Text = "不透明度";
			// 
			// buttonEffFillCol
			// 
			this.buttonEffFillCol.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonEffFillCol.Location = new System.Drawing.Point(191, 19);
			this.buttonEffFillCol.Name = "buttonEffFillCol";
			this.buttonEffFillCol.Size = new System.Drawing.Size(49, 23);
			this.buttonEffFillCol.TabIndex = 1;
			this.buttonEffFillCol.Text = "色";
			this.buttonEffFillCol.UseVisualStyleBackColor = false;
			this.buttonEffFillCol.Click += new System.EventHandler(this.buttonEffFillCol_Click);
			// 
			// groupBoxView
			// 
			this.groupBoxView.Controls.Add(this.pictBoxV2Round);
			this.groupBoxView.Controls.Add(this.pictBoxV2Film);
			this.groupBoxView.Controls.Add(this.pictBoxV2Photo);
			this.groupBoxView.Controls.Add(this.pictBoxViewRound);
			this.groupBoxView.Controls.Add(this.pictBoxViewFilm);
			this.groupBoxView.Controls.Add(this.pictBoxViewTile);
			this.groupBoxView.Controls.Add(this.pictBoxViewCenter);
			this.groupBoxView.Controls.Add(this.chkBoxViewCenter);
			this.groupBoxView.Controls.Add(this.chkBoxViewTile);
			this.groupBoxView.Controls.Add(this.chkBoxV2roundFade);
			this.groupBoxView.Controls.Add(this.chkBoxV2Film);
			this.groupBoxView.Controls.Add(this.chkBoxV2Photo);
			this.groupBoxView.Controls.Add(this.chkBoxViewRoundFade);
			this.groupBoxView.Controls.Add(this.chkBoxViewFilm);
			this.groupBoxView.Location = new System.Drawing.Point(8, 58);
			this.groupBoxView.Name = "groupBoxView";
			this.groupBoxView.Size = new System.Drawing.Size(229, 234);
			this.groupBoxView.TabIndex = 2;
			this.groupBoxView.TabStop = false;
			this.groupBoxView.Text = "表示方法";
			// 
			// pictBoxV2Round
			// 
			this.pictBoxV2Round.Image = ((System.Drawing.Image)(resources.GetObject("pictBoxV2Round.Image")));
			this.pictBoxV2Round.Location = new System.Drawing.Point(180, 182);
			this.pictBoxV2Round.Margin = new System.Windows.Forms.Padding(0);
			this.pictBoxV2Round.Name = "pictBoxV2Round";
			this.pictBoxV2Round.Size = new System.Drawing.Size(40, 24);
			this.pictBoxV2Round.TabIndex = 13;
			this.pictBoxV2Round.TabStop = false;
			// 
			// pictBoxV2Film
			// 
			this.pictBoxV2Film.Image = ((System.Drawing.Image)(resources.GetObject("pictBoxV2Film.Image")));
			this.pictBoxV2Film.Location = new System.Drawing.Point(180, 157);
			this.pictBoxV2Film.Margin = new System.Windows.Forms.Padding(0);
			this.pictBoxV2Film.Name = "pictBoxV2Film";
			this.pictBoxV2Film.Size = new System.Drawing.Size(40, 24);
			this.pictBoxV2Film.TabIndex = 13;
			this.pictBoxV2Film.TabStop = false;
			// 
			// pictBoxV2Photo
			// 
			this.pictBoxV2Photo.Image = ((System.Drawing.Image)(resources.GetObject("pictBoxV2Photo.Image")));
			this.pictBoxV2Photo.Location = new System.Drawing.Point(180, 132);
			this.pictBoxV2Photo.Margin = new System.Windows.Forms.Padding(0);
			this.pictBoxV2Photo.Name = "pictBoxV2Photo";
			this.pictBoxV2Photo.Size = new System.Drawing.Size(40, 24);
			this.pictBoxV2Photo.TabIndex = 13;
			this.pictBoxV2Photo.TabStop = false;
			// 
			// pictBoxViewRound
			// 
			this.pictBoxViewRound.Image = ((System.Drawing.Image)(resources.GetObject("pictBoxViewRound.Image")));
			this.pictBoxViewRound.Location = new System.Drawing.Point(180, 94);
			this.pictBoxViewRound.Margin = new System.Windows.Forms.Padding(0);
			this.pictBoxViewRound.Name = "pictBoxViewRound";
			this.pictBoxViewRound.Size = new System.Drawing.Size(40, 24);
			this.pictBoxViewRound.TabIndex = 13;
			this.pictBoxViewRound.TabStop = false;
			// 
			// pictBoxViewFilm
			// 
			this.pictBoxViewFilm.Image = ((System.Drawing.Image)(resources.GetObject("pictBoxViewFilm.Image")));
			this.pictBoxViewFilm.Location = new System.Drawing.Point(180, 69);
			this.pictBoxViewFilm.Margin = new System.Windows.Forms.Padding(0);
			this.pictBoxViewFilm.Name = "pictBoxViewFilm";
			this.pictBoxViewFilm.Size = new System.Drawing.Size(40, 24);
			this.pictBoxViewFilm.TabIndex = 13;
			this.pictBoxViewFilm.TabStop = false;
			// 
			// pictBoxViewTile
			// 
			this.pictBoxViewTile.Image = ((System.Drawing.Image)(resources.GetObject("pictBoxViewTile.Image")));
			this.pictBoxViewTile.Location = new System.Drawing.Point(180, 44);
			this.pictBoxViewTile.Margin = new System.Windows.Forms.Padding(0);
			this.pictBoxViewTile.Name = "pictBoxViewTile";
			this.pictBoxViewTile.Size = new System.Drawing.Size(40, 24);
			this.pictBoxViewTile.TabIndex = 13;
			this.pictBoxViewTile.TabStop = false;
			// 
			// pictBoxViewCenter
			// 
			this.pictBoxViewCenter.Image = ((System.Drawing.Image)(resources.GetObject("pictBoxViewCenter.Image")));
			this.pictBoxViewCenter.Location = new System.Drawing.Point(180, 19);
			this.pictBoxViewCenter.Margin = new System.Windows.Forms.Padding(0);
			this.pictBoxViewCenter.Name = "pictBoxViewCenter";
			this.pictBoxViewCenter.Size = new System.Drawing.Size(40, 24);
			this.pictBoxViewCenter.TabIndex = 13;
			this.pictBoxViewCenter.TabStop = false;
			// 
			// chkBoxViewCenter
			// 
			this.chkBoxViewCenter.AutoSize = true;
			this.chkBoxViewCenter.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkBoxViewCenter.Location = new System.Drawing.Point(15, 24);
			this.chkBoxViewCenter.Name = "chkBoxViewCenter";
			this.chkBoxViewCenter.Size = new System.Drawing.Size(98, 19);
			this.chkBoxViewCenter.TabIndex = 0;
			this.chkBoxViewCenter.Text = "中央に表示";
			this.chkBoxViewCenter.UseVisualStyleBackColor = true;
			this.chkBoxViewCenter.CheckedChanged += new System.EventHandler(this.chkBoxViewCenter_CheckedChanged);
			// 
			// chkBoxViewTile
			// 
			this.chkBoxViewTile.AutoSize = true;
			this.chkBoxViewTile.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkBoxViewTile.Location = new System.Drawing.Point(15, 49);
			this.chkBoxViewTile.Name = "chkBoxViewTile";
			this.chkBoxViewTile.Size = new System.Drawing.Size(95, 19);
			this.chkBoxViewTile.TabIndex = 1;
			this.chkBoxViewTile.Text = "並べて表示";
			this.chkBoxViewTile.UseVisualStyleBackColor = true;
			this.chkBoxViewTile.CheckedChanged += new System.EventHandler(this.chkBoxViewTile_CheckedChanged);
			// 
			// chkBoxV2roundFade
			// 
			this.chkBoxV2roundFade.AutoSize = true;
			this.chkBoxV2roundFade.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkBoxV2roundFade.Location = new System.Drawing.Point(16, 187);
			this.chkBoxV2roundFade.Name = "chkBoxV2roundFade";
			this.chkBoxV2roundFade.Size = new System.Drawing.Size(159, 19);
			this.chkBoxV2roundFade.TabIndex = 12;
			this.chkBoxV2roundFade.Text = "角丸フェードで散らせる";
			this.chkBoxV2roundFade.UseVisualStyleBackColor = true;
			this.chkBoxV2roundFade.CheckedChanged += new System.EventHandler(this.chkBoxV2roundFade_CheckedChanged);
			// 
			// chkBoxV2Film
			// 
			this.chkBoxV2Film.AutoSize = true;
			this.chkBoxV2Film.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkBoxV2Film.Location = new System.Drawing.Point(16, 162);
			this.chkBoxV2Film.Name = "chkBoxV2Film";
			this.chkBoxV2Film.Size = new System.Drawing.Size(128, 19);
			this.chkBoxV2Film.TabIndex = 11;
			this.chkBoxV2Film.Text = "フィルムを散らせる";
			this.chkBoxV2Film.UseVisualStyleBackColor = true;
			this.chkBoxV2Film.CheckedChanged += new System.EventHandler(this.chkBoxV2Film_CheckedChanged);
			// 
			// chkBoxV2Photo
			// 
			this.chkBoxV2Photo.AutoSize = true;
			this.chkBoxV2Photo.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkBoxV2Photo.Location = new System.Drawing.Point(16, 137);
			this.chkBoxV2Photo.Name = "chkBoxV2Photo";
			this.chkBoxV2Photo.Size = new System.Drawing.Size(117, 19);
			this.chkBoxV2Photo.TabIndex = 10;
			this.chkBoxV2Photo.Text = "写真で散らせる";
			this.chkBoxV2Photo.UseVisualStyleBackColor = true;
			this.chkBoxV2Photo.CheckedChanged += new System.EventHandler(this.chkBoxV2Photo_CheckedChanged);
			// 
			// chkBoxViewRoundFade
			// 
			this.chkBoxViewRoundFade.AutoSize = true;
			this.chkBoxViewRoundFade.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkBoxViewRoundFade.Location = new System.Drawing.Point(15, 99);
			this.chkBoxViewRoundFade.Name = "chkBoxViewRoundFade";
			this.chkBoxViewRoundFade.Size = new System.Drawing.Size(140, 19);
			this.chkBoxViewRoundFade.TabIndex = 3;
			this.chkBoxViewRoundFade.Text = "角丸フェードで表示";
			this.chkBoxViewRoundFade.UseVisualStyleBackColor = true;
			this.chkBoxViewRoundFade.CheckedChanged += new System.EventHandler(this.chkBoxViewRoundFade_CheckedChanged);
			// 
			// chkBoxViewFilm
			// 
			this.chkBoxViewFilm.AutoSize = true;
			this.chkBoxViewFilm.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkBoxViewFilm.Location = new System.Drawing.Point(15, 74);
			this.chkBoxViewFilm.Name = "chkBoxViewFilm";
			this.chkBoxViewFilm.Size = new System.Drawing.Size(125, 19);
			this.chkBoxViewFilm.TabIndex = 2;
			this.chkBoxViewFilm.Text = "フィルム状に表示";
			this.chkBoxViewFilm.UseVisualStyleBackColor = true;
			this.chkBoxViewFilm.CheckedChanged += new System.EventHandler(this.chkBoxViewFilm_CheckedChanged);
			// 
			// checkBoxViewRnd
			// 
			this.checkBoxViewRnd.AutoSize = true;
			this.checkBoxViewRnd.ForeColor = System.Drawing.SystemColors.WindowText;
			this.checkBoxViewRnd.Location = new System.Drawing.Point(23, 320);
			this.checkBoxViewRnd.Name = "checkBoxViewRnd";
			this.checkBoxViewRnd.Size = new System.Drawing.Size(150, 19);
			this.checkBoxViewRnd.TabIndex = 4;
			this.checkBoxViewRnd.Text = "方法をランダムに選ぶ";
			this.checkBoxViewRnd.UseVisualStyleBackColor = true;
			this.checkBoxViewRnd.CheckedChanged += new System.EventHandler(this.checkBoxViewRnd_CheckedChanged);
			// 
			// tabCalendar
			// 
			this.tabCalendar.AutoScroll = true;
			this.tabCalendar.BackColor = System.Drawing.SystemColors.Window;
			this.tabCalendar.Controls.Add(this.groupBoxMemo);
			this.tabCalendar.Controls.Add(this.groupBoxCal);
			this.tabCalendar.Location = new System.Drawing.Point(4, 24);
			this.tabCalendar.Name = "tabCalendar";
			this.tabCalendar.Size = new System.Drawing.Size(624, 394);
			this.tabCalendar.TabIndex = 3;
			this.tabCalendar.Text = "カレンダー";
			this.tabCalendar.ToolTipText = "カレンダーの表示方法を設定します。";
			// 
			// groupBoxMemo
			// 
			this.groupBoxMemo.Controls.Add(this.checkBoxMemo);
			this.groupBoxMemo.Controls.Add(this.textBoxMemo);
			this.groupBoxMemo.Controls.Add(this.labelMemo);
			this.groupBoxMemo.Controls.Add(this.buttonMemoOpen);
			this.groupBoxMemo.Controls.Add(this.buttonMemo);
			this.groupBoxMemo.Enabled = false;
			this.groupBoxMemo.Location = new System.Drawing.Point(8, 264);
			this.groupBoxMemo.Name = "groupBoxMemo";
			this.groupBoxMemo.Size = new System.Drawing.Size(305, 105);
			this.groupBoxMemo.TabIndex = 1;
			this.groupBoxMemo.TabStop = false;
			this.groupBoxMemo.Visible = false;
			// 
			// checkBoxMemo
			// 
			this.checkBoxMemo.AutoSize = true;
			this.checkBoxMemo.ForeColor = System.Drawing.SystemColors.WindowText;
			this.checkBoxMemo.Location = new System.Drawing.Point(9, 21);
			this.checkBoxMemo.Name = "checkBoxMemo";
			this.checkBoxMemo.Size = new System.Drawing.Size(88, 19);
			this.checkBoxMemo.TabIndex = 0;
			this.checkBoxMemo.Text = "メモを表示";
			this.checkBoxMemo.UseVisualStyleBackColor = true;
			// 
			// textBoxMemo
			// 
			this.textBoxMemo.Location = new System.Drawing.Point(9, 65);
			this.textBoxMemo.Name = "textBoxMemo";
			this.textBoxMemo.ReadOnly = true;
			this.textBoxMemo.Size = new System.Drawing.Size(234, 22);
			this.textBoxMemo.TabIndex = 3;
			// 
			// labelMemo
			// 
			this.labelMemo.AutoSize = true;
			this.labelMemo.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelMemo.Location = new System.Drawing.Point(6, 44);
			this.labelMemo.Name = "labelMemo";
			this.labelMemo.Size = new System.Drawing.Size(70, 15);
			this.labelMemo.TabIndex = 1;
			this.labelMemo.Text = "メモファイル";
			// 
			// buttonMemoOpen
			// 
			this.buttonMemoOpen.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonMemoOpen.Location = new System.Drawing.Point(126, 21);
			this.buttonMemoOpen.Name = "buttonMemoOpen";
			this.buttonMemoOpen.Size = new System.Drawing.Size(91, 23);
			this.buttonMemoOpen.TabIndex = 1;
			this.buttonMemoOpen.Text = "メモを開く";
			this.buttonMemoOpen.UseVisualStyleBackColor = false;
			// 
			// buttonMemo
			// 
			this.buttonMemo.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonMemo.Location = new System.Drawing.Point(249, 65);
			this.buttonMemo.Name = "buttonMemo";
			this.buttonMemo.Size = new System.Drawing.Size(51, 23);
			this.buttonMemo.TabIndex = 2;
			this.buttonMemo.Text = "選択";
			this.buttonMemo.UseVisualStyleBackColor = false;
			// 
			// groupBoxCal
			// 
			this.groupBoxCal.Controls.Add(this.buttonCalDef);
			this.groupBoxCal.Controls.Add(this.panelCalTodayFrame);
			this.groupBoxCal.Controls.Add(this.panelCalToday);
			this.groupBoxCal.Controls.Add(this.panelCalOther);
			this.groupBoxCal.Controls.Add(this.buttonCalFont);
			this.groupBoxCal.Controls.Add(this.panelCalHoly);
			this.groupBoxCal.Controls.Add(this.buttonCalPosSel);
			this.groupBoxCal.Controls.Add(this.panelCalSat);
			this.groupBoxCal.Controls.Add(this.panelCalShadow);
			this.groupBoxCal.Controls.Add(this.panelCalFontCol);
			this.groupBoxCal.Controls.Add(this.checkBoxCal);
			this.groupBoxCal.Controls.Add(this.buttonCalTodayFrame);
			this.groupBoxCal.Controls.Add(this.buttonCalToday);
			this.groupBoxCal.Controls.Add(this.buttonCalOther);
			this.groupBoxCal.Controls.Add(this.buttonCalHoly);
			this.groupBoxCal.Controls.Add(this.labelCalPos);
			this.groupBoxCal.Controls.Add(this.textBoxCalPos);
			this.groupBoxCal.Controls.Add(this.buttonCalSat);
			this.groupBoxCal.Controls.Add(this.labelCalFont);
			this.groupBoxCal.Controls.Add(this.buttonCalShadow);
			this.groupBoxCal.Controls.Add(this.textBoxCalFont);
			this.groupBoxCal.Controls.Add(this.buttonCalFontCol);
			this.groupBoxCal.Controls.Add(this.labelCalShadow);
			this.groupBoxCal.Controls.Add(this.labelCalFontCol);
			this.groupBoxCal.Controls.Add(this.labelCalTodayFrame);
			this.groupBoxCal.Controls.Add(this.labelCalToday);
			this.groupBoxCal.Controls.Add(this.labelCalSat);
			this.groupBoxCal.Controls.Add(this.labelCalOther);
			this.groupBoxCal.Controls.Add(this.labelCalHoly);
			this.groupBoxCal.Location = new System.Drawing.Point(8, 3);
			this.groupBoxCal.Name = "groupBoxCal";
			this.groupBoxCal.Size = new System.Drawing.Size(454, 240);
			this.groupBoxCal.TabIndex = 0;
			this.groupBoxCal.TabStop = false;
			// 
			// buttonCalDef
			// 
			this.buttonCalDef.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonCalDef.Location = new System.Drawing.Point(266, 205);
			this.buttonCalDef.Name = "buttonCalDef";
			this.buttonCalDef.Size = new System.Drawing.Size(120, 23);
			this.buttonCalDef.TabIndex = 12;
			this.buttonCalDef.Text = "休日の定義";
			this.buttonCalDef.UseVisualStyleBackColor = false;
			this.buttonCalDef.Click += new System.EventHandler(this.buttonCalDef_Click);
			// 
			// panelCalTodayFrame
			// 
			this.panelCalTodayFrame.BackColor = System.Drawing.Color.Black;
			this.panelCalTodayFrame.Location = new System.Drawing.Point(305, 176);
			this.panelCalTodayFrame.Name = "panelCalTodayFrame";
			this.panelCalTodayFrame.Size = new System.Drawing.Size(24, 24);
			this.panelCalTodayFrame.TabIndex = 4;
			// 
			// panelCalToday
			// 
			this.panelCalToday.BackColor = System.Drawing.Color.Black;
			this.panelCalToday.Location = new System.Drawing.Point(305, 144);
			this.panelCalToday.Name = "panelCalToday";
			this.panelCalToday.Size = new System.Drawing.Size(24, 24);
			this.panelCalToday.TabIndex = 4;
			// 
			// panelCalOther
			// 
			this.panelCalOther.BackColor = System.Drawing.Color.Black;
			this.panelCalOther.Location = new System.Drawing.Point(305, 113);
			this.panelCalOther.Name = "panelCalOther";
			this.panelCalOther.Size = new System.Drawing.Size(24, 24);
			this.panelCalOther.TabIndex = 4;
			// 
			// buttonCalFont
			// 
			this.buttonCalFont.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonCalFont.Location = new System.Drawing.Point(335, 76);
			this.buttonCalFont.Name = "buttonCalFont";
			this.buttonCalFont.Size = new System.Drawing.Size(51, 23);
			this.buttonCalFont.TabIndex = 3;
			this.buttonCalFont.Text = "選択";
			this.buttonCalFont.UseVisualStyleBackColor = false;
			this.buttonCalFont.Click += new System.EventHandler(this.buttonCalFont_Click);
			// 
			// panelCalHoly
			// 
			this.panelCalHoly.BackColor = System.Drawing.Color.Black;
			this.panelCalHoly.Location = new System.Drawing.Point(93, 202);
			this.panelCalHoly.Name = "panelCalHoly";
			this.panelCalHoly.Size = new System.Drawing.Size(24, 24);
			this.panelCalHoly.TabIndex = 4;
			// 
			// buttonCalPosSel
			// 
			this.buttonCalPosSel.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonCalPosSel.Location = new System.Drawing.Point(335, 45);
			this.buttonCalPosSel.Name = "buttonCalPosSel";
			this.buttonCalPosSel.Size = new System.Drawing.Size(51, 23);
			this.buttonCalPosSel.TabIndex = 1;
			this.buttonCalPosSel.Text = "選択";
			this.buttonCalPosSel.UseVisualStyleBackColor = false;
			this.buttonCalPosSel.Click += new System.EventHandler(this.buttonCalPosSel_Click);
			// 
			// panelCalSat
			// 
			this.panelCalSat.BackColor = System.Drawing.Color.Black;
			this.panelCalSat.Location = new System.Drawing.Point(93, 170);
			this.panelCalSat.Name = "panelCalSat";
			this.panelCalSat.Size = new System.Drawing.Size(24, 24);
			this.panelCalSat.TabIndex = 4;
			// 
			// panelCalShadow
			// 
			this.panelCalShadow.BackColor = System.Drawing.Color.Black;
			this.panelCalShadow.Location = new System.Drawing.Point(93, 139);
			this.panelCalShadow.Name = "panelCalShadow";
			this.panelCalShadow.Size = new System.Drawing.Size(24, 24);
			this.panelCalShadow.TabIndex = 4;
			// 
			// panelCalFontCol
			// 
			this.panelCalFontCol.BackColor = System.Drawing.Color.Black;
			this.panelCalFontCol.Location = new System.Drawing.Point(93, 109);
			this.panelCalFontCol.Name = "panelCalFontCol";
			this.panelCalFontCol.Size = new System.Drawing.Size(24, 24);
			this.panelCalFontCol.TabIndex = 4;
			// 
			// checkBoxCal
			// 
			this.checkBoxCal.AutoSize = true;
			this.checkBoxCal.ForeColor = System.Drawing.SystemColors.WindowText;
			this.checkBoxCal.Location = new System.Drawing.Point(9, 20);
			this.checkBoxCal.Name = "checkBoxCal";
			this.checkBoxCal.Size = new System.Drawing.Size(82, 19);
			this.checkBoxCal.TabIndex = 0;
			this.checkBoxCal.Text = "カレンダー";
			this.checkBoxCal.UseVisualStyleBackColor = true;
			this.checkBoxCal.CheckedChanged += new System.EventHandler(this.checkBoxCal_CheckedChanged);
			// 
			// buttonCalTodayFrame
			// 
			this.buttonCalTodayFrame.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonCalTodayFrame.Location = new System.Drawing.Point(335, 176);
			this.buttonCalTodayFrame.Name = "buttonCalTodayFrame";
			this.buttonCalTodayFrame.Size = new System.Drawing.Size(51, 23);
			this.buttonCalTodayFrame.TabIndex = 11;
			this.buttonCalTodayFrame.Text = "色";
			this.buttonCalTodayFrame.UseVisualStyleBackColor = false;
			this.buttonCalTodayFrame.Click += new System.EventHandler(this.buttonCalTodayFrame_Click);
			// 
			// buttonCalToday
			// 
			this.buttonCalToday.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonCalToday.Location = new System.Drawing.Point(335, 144);
			this.buttonCalToday.Name = "buttonCalToday";
			this.buttonCalToday.Size = new System.Drawing.Size(51, 23);
			this.buttonCalToday.TabIndex = 10;
			this.buttonCalToday.Text = "色";
			this.buttonCalToday.UseVisualStyleBackColor = false;
			this.buttonCalToday.Click += new System.EventHandler(this.buttonCalToday_Click);
			// 
			// buttonCalOther
			// 
			this.buttonCalOther.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonCalOther.Location = new System.Drawing.Point(335, 113);
			this.buttonCalOther.Name = "buttonCalOther";
			this.buttonCalOther.Size = new System.Drawing.Size(51, 23);
			this.buttonCalOther.TabIndex = 9;
			this.buttonCalOther.Text = "色";
			this.buttonCalOther.UseVisualStyleBackColor = false;
			this.buttonCalOther.Click += new System.EventHandler(this.buttonCalOther_Click);
			// 
			// buttonCalHoly
			// 
			this.buttonCalHoly.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonCalHoly.Location = new System.Drawing.Point(123, 204);
			this.buttonCalHoly.Name = "buttonCalHoly";
			this.buttonCalHoly.Size = new System.Drawing.Size(51, 23);
			this.buttonCalHoly.TabIndex = 8;
			this.buttonCalHoly.Text = "色";
			this.buttonCalHoly.UseVisualStyleBackColor = false;
			this.buttonCalHoly.Click += new System.EventHandler(this.buttonCalHoly_Click);
			// 
			// labelCalPos
			// 
			this.labelCalPos.AutoSize = true;
			this.labelCalPos.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelCalPos.Location = new System.Drawing.Point(39, 50);
			this.labelCalPos.Name = "labelCalPos";
			this.labelCalPos.Size = new System.Drawing.Size(37, 15);
			this.labelCalPos.TabIndex = 1;
			this.labelCalPos.Text = "位置";
			// 
			// textBoxCalPos
			// 
			this.textBoxCalPos.Location = new System.Drawing.Point(93, 46);
			this.textBoxCalPos.Name = "textBoxCalPos";
			this.textBoxCalPos.ReadOnly = true;
			this.textBoxCalPos.Size = new System.Drawing.Size(236, 22);
			this.textBoxCalPos.TabIndex = 2;
			// 
			// buttonCalSat
			// 
			this.buttonCalSat.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonCalSat.Location = new System.Drawing.Point(123, 172);
			this.buttonCalSat.Name = "buttonCalSat";
			this.buttonCalSat.Size = new System.Drawing.Size(51, 23);
			this.buttonCalSat.TabIndex = 7;
			this.buttonCalSat.Text = "色";
			this.buttonCalSat.UseVisualStyleBackColor = false;
			this.buttonCalSat.Click += new System.EventHandler(this.buttonCalSat_Click);
			// 
			// labelCalFont
			// 
			this.labelCalFont.AutoSize = true;
			this.labelCalFont.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelCalFont.Location = new System.Drawing.Point(27, 80);
			this.labelCalFont.Name = "labelCalFont";
			this.labelCalFont.Size = new System.Drawing.Size(49, 15);
			this.labelCalFont.TabIndex = 1;
			this.labelCalFont.Text = "フォント";
			// 
			// buttonCalShadow
			// 
			this.buttonCalShadow.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonCalShadow.Location = new System.Drawing.Point(123, 140);
			this.buttonCalShadow.Name = "buttonCalShadow";
			this.buttonCalShadow.Size = new System.Drawing.Size(51, 23);
			this.buttonCalShadow.TabIndex = 6;
			this.buttonCalShadow.Text = "色";
			this.buttonCalShadow.UseVisualStyleBackColor = false;
			this.buttonCalShadow.Click += new System.EventHandler(this.buttonCalShadow_Click);
			// 
			// textBoxCalFont
			// 
			this.textBoxCalFont.Location = new System.Drawing.Point(93, 77);
			this.textBoxCalFont.Name = "textBoxCalFont";
			this.textBoxCalFont.ReadOnly = true;
			this.textBoxCalFont.Size = new System.Drawing.Size(236, 22);
			this.textBoxCalFont.TabIndex = 4;
			// 
			// buttonCalFontCol
			// 
			this.buttonCalFontCol.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonCalFontCol.Location = new System.Drawing.Point(123, 109);
			this.buttonCalFontCol.Name = "buttonCalFontCol";
			this.buttonCalFontCol.Size = new System.Drawing.Size(51, 23);
			this.buttonCalFontCol.TabIndex = 5;
			this.buttonCalFontCol.Text = "色";
			this.buttonCalFontCol.UseVisualStyleBackColor = false;
			this.buttonCalFontCol.Click += new System.EventHandler(this.buttonCalFontCol_Click);
			// 
			// labelCalShadow
			// 
			this.labelCalShadow.AutoSize = true;
			this.labelCalShadow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelCalShadow.Location = new System.Drawing.Point(27, 144);
			this.labelCalShadow.Name = "labelCalShadow";
			this.labelCalShadow.Size = new System.Drawing.Size(49, 15);
			this.labelCalShadow.TabIndex = 1;
			this.labelCalShadow.Text = "影の色";
			// 
			// labelCalFontCol
			// 
			this.labelCalFontCol.AutoSize = true;
			this.labelCalFontCol.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelCalFontCol.Location = new System.Drawing.Point(12, 113);
			this.labelCalFontCol.Name = "labelCalFontCol";
			this.labelCalFontCol.Size = new System.Drawing.Size(64, 15);
			this.labelCalFontCol.TabIndex = 1;
			this.labelCalFontCol.Text = "文字の色";
			// 
			// labelCalTodayFrame
			// 
			this.labelCalTodayFrame.AutoSize = true;
			this.labelCalTodayFrame.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelCalTodayFrame.Location = new System.Drawing.Point(224, 179);
			this.labelCalTodayFrame.Name = "labelCalTodayFrame";
			this.labelCalTodayFrame.Size = new System.Drawing.Size(64, 15);
			this.labelCalTodayFrame.TabIndex = 1;
			this.labelCalTodayFrame.Text = "今日の枠";
			// 
			// labelCalToday
			// 
			this.labelCalToday.AutoSize = true;
			this.labelCalToday.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelCalToday.Location = new System.Drawing.Point(217, 148);
			this.labelCalToday.Name = "labelCalToday";
			this.labelCalToday.Size = new System.Drawing.Size(82, 15);
			this.labelCalToday.TabIndex = 1;
			this.labelCalToday.Text = "今日のマーク";
			// 
			// labelCalSat
			// 
			this.labelCalSat.AutoSize = true;
			this.labelCalSat.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelCalSat.Location = new System.Drawing.Point(12, 176);
			this.labelCalSat.Name = "labelCalSat";
			this.labelCalSat.Size = new System.Drawing.Size(64, 15);
			this.labelCalSat.TabIndex = 1;
			this.labelCalSat.Text = "土曜の色";
			// 
			// labelCalOther
			// 
			this.labelCalOther.AutoSize = true;
			this.labelCalOther.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelCalOther.Location = new System.Drawing.Point(224, 117);
			this.labelCalOther.Name = "labelCalOther";
			this.labelCalOther.Size = new System.Drawing.Size(59, 15);
			this.labelCalOther.TabIndex = 1;
			this.labelCalOther.Text = "ほかの日";
			// 
			// labelCalHoly
			// 
			this.labelCalHoly.AutoSize = true;
			this.labelCalHoly.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelCalHoly.Location = new System.Drawing.Point(12, 208);
			this.labelCalHoly.Name = "labelCalHoly";
			this.labelCalHoly.Size = new System.Drawing.Size(64, 15);
			this.labelCalHoly.TabIndex = 1;
			this.labelCalHoly.Text = "休日の色";
			// 
			// tabConfig2
			// 
			this.tabConfig2.AutoScroll = true;
			this.tabConfig2.BackColor = System.Drawing.SystemColors.Window;
			this.tabConfig2.Controls.Add(this.groupBoxSavePath);
			this.tabConfig2.Controls.Add(this.groupBoxNewMethods);
			this.tabConfig2.Controls.Add(this.groupBoxExtPict);
			this.tabConfig2.Controls.Add(this.groupBoxExtMovie);
			this.tabConfig2.Controls.Add(this.groupBoxFindFile);
			this.tabConfig2.Controls.Add(this.groupBoxUninst);
			this.tabConfig2.Controls.Add(this.groupBoxEtc);
			this.tabConfig2.Location = new System.Drawing.Point(4, 24);
			this.tabConfig2.Name = "tabConfig2";
			this.tabConfig2.Size = new System.Drawing.Size(624, 394);
			this.tabConfig2.TabIndex = 5;
			this.tabConfig2.Text = "起動その他";
			this.tabConfig2.ToolTipText = "起動やそれ以外のパラメータを設定します。";
			// 
			// groupBoxSavePath
			// 
			this.groupBoxSavePath.Controls.Add(this.buttonSavePath);
			this.groupBoxSavePath.Location = new System.Drawing.Point(327, 99);
			this.groupBoxSavePath.Name = "groupBoxSavePath";
			this.groupBoxSavePath.Size = new System.Drawing.Size(275, 64);
			this.groupBoxSavePath.TabIndex = 4;
			this.groupBoxSavePath.TabStop = false;
			this.groupBoxSavePath.Text = "設定ファイル";
			// 
			// buttonSavePath
			// 
			this.buttonSavePath.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonSavePath.Location = new System.Drawing.Point(66, 21);
			this.buttonSavePath.Name = "buttonSavePath";
			this.buttonSavePath.Size = new System.Drawing.Size(143, 28);
			this.buttonSavePath.TabIndex = 0;
			this.buttonSavePath.Text = "保存場所の変更";
			this.buttonSavePath.UseVisualStyleBackColor = false;
			this.buttonSavePath.Click += new System.EventHandler(this.buttonSavePath_Click);
			// 
			// groupBoxNewMethods
			// 
			this.groupBoxNewMethods.Controls.Add(this.checkBoxDrawWorkingArea);
			this.groupBoxNewMethods.Controls.Add(this.textBoxStopBusy);
			this.groupBoxNewMethods.Controls.Add(this.labelStopBusy);
			this.groupBoxNewMethods.Controls.Add(this.checkBoxStopBusy);
			this.groupBoxNewMethods.Controls.Add(this.comboBoxInterpolate);
			this.groupBoxNewMethods.Controls.Add(this.labelInterpolate);
			this.groupBoxNewMethods.Controls.Add(this.checkBoxChgBmpInEffect);
			this.groupBoxNewMethods.Location = new System.Drawing.Point(47, 272);
			this.groupBoxNewMethods.Name = "groupBoxNewMethods";
			this.groupBoxNewMethods.Size = new System.Drawing.Size(569, 111);
			this.groupBoxNewMethods.TabIndex = 5;
			this.groupBoxNewMethods.TabStop = false;
			this.groupBoxNewMethods.Text = "その他の機能";
			// 
			// checkBoxDrawWorkingArea
			// 
			this.checkBoxDrawWorkingArea.AutoSize = true;
			this.checkBoxDrawWorkingArea.Location = new System.Drawing.Point(19, 77);
			this.checkBoxDrawWorkingArea.Name = "checkBoxDrawWorkingArea";
			this.checkBoxDrawWorkingArea.Size = new System.Drawing.Size(255, 19);
			this.checkBoxDrawWorkingArea.TabIndex = 13;
			this.checkBoxDrawWorkingArea.Text = "壁紙がタスクバーに重ならないようにする";
			this.checkBoxDrawWorkingArea.UseVisualStyleBackColor = true;
			this.checkBoxDrawWorkingArea.CheckedChanged += new System.EventHandler(this.checkBoxDrawWorkingArea_CheckedChanged);
			// 
			// textBoxStopBusy
			// 
			this.textBoxStopBusy.Location = new System.Drawing.Point(430, 48);
			this.textBoxStopBusy.Name = "textBoxStopBusy";
			this.textBoxStopBusy.Size = new System.Drawing.Size(59, 22);
			this.textBoxStopBusy.TabIndex = 12;
			this.textBoxStopBusy.TextChanged += new System.EventHandler(this.textBoxStopBusy_TextChanged);
			// 
			// labelStopBusy
			// 
			this.labelStopBusy.AutoSize = true;
			this.labelStopBusy.Location = new System.Drawing.Point(343, 51);
			this.labelStopBusy.Name = "labelStopBusy";
			this.labelStopBusy.Size = new System.Drawing.Size(81, 15);
			this.labelStopBusy.TabIndex = 11;
			this.labelStopBusy.Text = "CPU使用率";
			// 
			// checkBoxStopBusy
			// 
			this.checkBoxStopBusy.AutoSize = true;
			this.checkBoxStopBusy.Location = new System.Drawing.Point(322, 21);
			this.checkBoxStopBusy.Name = "checkBoxStopBusy";
			this.checkBoxStopBusy.Size = new System.Drawing.Size(233, 19);
			this.checkBoxStopBusy.TabIndex = 10;
			this.checkBoxStopBusy.Text = "CPU使用率が高い時は変更しない";
			this.checkBoxStopBusy.UseVisualStyleBackColor = true;
			this.checkBoxStopBusy.CheckedChanged += new System.EventHandler(this.checkBoxStopBusy_CheckedChanged);
			// 
			// comboBoxInterpolate
			// 
			this.comboBoxInterpolate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxInterpolate.FormattingEnabled = true;
			this.comboBoxInterpolate.Location = new System.Drawing.Point(136, 48);
			this.comboBoxInterpolate.Name = "comboBoxInterpolate";
			this.comboBoxInterpolate.Size = new System.Drawing.Size(161, 23);
			this.comboBoxInterpolate.TabIndex = 9;
			this.comboBoxInterpolate.SelectedIndexChanged += new System.EventHandler(this.comboBoxInterpolate_SelectedIndexChanged);
			// 
			// labelInterpolate
			// 
			this.labelInterpolate.AutoSize = true;
			this.labelInterpolate.Location = new System.Drawing.Point(17, 51);
			this.labelInterpolate.Name = "labelInterpolate";
			this.labelInterpolate.Size = new System.Drawing.Size(113, 15);
			this.labelInterpolate.TabIndex = 8;
			this.labelInterpolate.Text = "画像の補間モード";
			// 
			// checkBoxChgBmpInEffect
			// 
			this.checkBoxChgBmpInEffect.AutoSize = true;
			this.checkBoxChgBmpInEffect.Location = new System.Drawing.Point(19, 23);
			this.checkBoxChgBmpInEffect.Name = "checkBoxChgBmpInEffect";
			this.checkBoxChgBmpInEffect.Size = new System.Drawing.Size(239, 19);
			this.checkBoxChgBmpInEffect.TabIndex = 0;
			this.checkBoxChgBmpInEffect.Text = "１つの表示エフェクト内で画像を変更";
			this.checkBoxChgBmpInEffect.UseVisualStyleBackColor = true;
			this.checkBoxChgBmpInEffect.CheckedChanged += new System.EventHandler(this.checkBoxChgBmpInEffect_CheckedChanged);
			// 
			// groupBoxExtPict
			// 
			this.groupBoxExtPict.Controls.Add(this.buttonExtPict);
			this.groupBoxExtPict.Controls.Add(this.labelExtPict);
			this.groupBoxExtPict.Location = new System.Drawing.Point(47, 133);
			this.groupBoxExtPict.Name = "groupBoxExtPict";
			this.groupBoxExtPict.Size = new System.Drawing.Size(264, 59);
			this.groupBoxExtPict.TabIndex = 1;
			this.groupBoxExtPict.TabStop = false;
			this.groupBoxExtPict.Text = "対象ファイルの拡張子";
			// 
			// buttonExtPict
			// 
			this.buttonExtPict.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonExtPict.Location = new System.Drawing.Point(183, 21);
			this.buttonExtPict.Name = "buttonExtPict";
			this.buttonExtPict.Size = new System.Drawing.Size(75, 24);
			this.buttonExtPict.TabIndex = 0;
			this.buttonExtPict.Text = "設定";
			this.buttonExtPict.UseVisualStyleBackColor = false;
			this.buttonExtPict.Click += new System.EventHandler(this.buttonExtPict_Click);
			// 
			// labelExtPict
			// 
			this.labelExtPict.AutoSize = true;
			this.labelExtPict.Location = new System.Drawing.Point(38, 26);
			this.labelExtPict.Name = "labelExtPict";
			this.labelExtPict.Size = new System.Drawing.Size(136, 15);
			this.labelExtPict.TabIndex = 3;
			this.labelExtPict.Text = "画像ファイルの拡張子";
			// 
			// groupBoxExtMovie
			// 
			this.groupBoxExtMovie.Controls.Add(this.buttonExtMovie1);
			this.groupBoxExtMovie.Controls.Add(this.checkBoxExtMovie);
			this.groupBoxExtMovie.Controls.Add(this.labelExtMovie1);
			this.groupBoxExtMovie.Location = new System.Drawing.Point(47, 198);
			this.groupBoxExtMovie.Name = "groupBoxExtMovie";
			this.groupBoxExtMovie.Size = new System.Drawing.Size(264, 59);
			this.groupBoxExtMovie.TabIndex = 2;
			this.groupBoxExtMovie.TabStop = false;
			// 
			// buttonExtMovie1
			// 
			this.buttonExtMovie1.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonExtMovie1.Location = new System.Drawing.Point(183, 29);
			this.buttonExtMovie1.Name = "buttonExtMovie1";
			this.buttonExtMovie1.Size = new System.Drawing.Size(75, 23);
			this.buttonExtMovie1.TabIndex = 1;
			this.buttonExtMovie1.Text = "設定";
			this.buttonExtMovie1.UseVisualStyleBackColor = false;
			this.buttonExtMovie1.Click += new System.EventHandler(this.buttonExtMovie1_Click);
			// 
			// checkBoxExtMovie
			// 
			this.checkBoxExtMovie.AutoSize = true;
			this.checkBoxExtMovie.Location = new System.Drawing.Point(20, 11);
			this.checkBoxExtMovie.Name = "checkBoxExtMovie";
			this.checkBoxExtMovie.Size = new System.Drawing.Size(217, 19);
			this.checkBoxExtMovie.TabIndex = 0;
			this.checkBoxExtMovie.Text = "動画の１シーンを壁紙対象とする";
			this.checkBoxExtMovie.UseVisualStyleBackColor = true;
			this.checkBoxExtMovie.CheckedChanged += new System.EventHandler(this.checkBoxExtMovie_CheckedChanged);
			// 
			// labelExtMovie1
			// 
			this.labelExtMovie1.AutoSize = true;
			this.labelExtMovie1.Location = new System.Drawing.Point(38, 33);
			this.labelExtMovie1.Name = "labelExtMovie1";
			this.labelExtMovie1.Size = new System.Drawing.Size(136, 15);
			this.labelExtMovie1.TabIndex = 0;
			this.labelExtMovie1.Text = "動画ファイルの拡張子";
			// 
			// groupBoxFindFile
			// 
			this.groupBoxFindFile.Controls.Add(this.textBoxFindMaxDepth);
			this.groupBoxFindFile.Controls.Add(this.labelFindMaxDepth2);
			this.groupBoxFindFile.Controls.Add(this.labelFindMaxDepth);
			this.groupBoxFindFile.Controls.Add(this.checkBoxFindSubDir);
			this.groupBoxFindFile.Location = new System.Drawing.Point(327, 17);
			this.groupBoxFindFile.Name = "groupBoxFindFile";
			this.groupBoxFindFile.Size = new System.Drawing.Size(277, 76);
			this.groupBoxFindFile.TabIndex = 3;
			this.groupBoxFindFile.TabStop = false;
			this.groupBoxFindFile.Text = "ファイル検索";
			// 
			// textBoxFindMaxDepth
			// 
			this.textBoxFindMaxDepth.Location = new System.Drawing.Point(150, 44);
			this.textBoxFindMaxDepth.Name = "textBoxFindMaxDepth";
			this.textBoxFindMaxDepth.Size = new System.Drawing.Size(45, 22);
			this.textBoxFindMaxDepth.TabIndex = 1;
			this.textBoxFindMaxDepth.TextChanged += new System.EventHandler(this.textBoxFindMaxDepth_TextChanged);
			// 
			// labelFindMaxDepth2
			// 
			this.labelFindMaxDepth2.AutoSize = true;
			this.labelFindMaxDepth2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelFindMaxDepth2.Location = new System.Drawing.Point(201, 47);
			this.labelFindMaxDepth2.Name = "labelFindMaxDepth2";
			this.labelFindMaxDepth2.Size = new System.Drawing.Size(37, 15);
			this.labelFindMaxDepth2.TabIndex = 1;
			this.labelFindMaxDepth2.Text = "階層";
			// 
			// labelFindMaxDepth
			// 
			this.labelFindMaxDepth.AutoSize = true;
			this.labelFindMaxDepth.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelFindMaxDepth.Location = new System.Drawing.Point(39, 47);
			this.labelFindMaxDepth.Name = "labelFindMaxDepth";
			this.labelFindMaxDepth.Size = new System.Drawing.Size(87, 15);
			this.labelFindMaxDepth.TabIndex = 1;
			this.labelFindMaxDepth.Text = "フォルダの深さ";
			// 
			// checkBoxFindSubDir
			// 
			this.checkBoxFindSubDir.AutoSize = true;
			this.checkBoxFindSubDir.ForeColor = System.Drawing.SystemColors.WindowText;
			this.checkBoxFindSubDir.Location = new System.Drawing.Point(20, 21);
			this.checkBoxFindSubDir.Name = "checkBoxFindSubDir";
			this.checkBoxFindSubDir.Size = new System.Drawing.Size(175, 19);
			this.checkBoxFindSubDir.TabIndex = 0;
			this.checkBoxFindSubDir.Text = "フォルダ下を繰り返し検索";
			this.checkBoxFindSubDir.UseVisualStyleBackColor = true;
			this.checkBoxFindSubDir.CheckedChanged += new System.EventHandler(this.checkBoxFindSubDir_CheckedChanged);
			// 
			// groupBoxUninst
			// 
			this.groupBoxUninst.Controls.Add(this.buttonDelReg);
			this.groupBoxUninst.Location = new System.Drawing.Point(327, 169);
			this.groupBoxUninst.Name = "groupBoxUninst";
			this.groupBoxUninst.Size = new System.Drawing.Size(277, 59);
			this.groupBoxUninst.TabIndex = 6;
			this.groupBoxUninst.TabStop = false;
			this.groupBoxUninst.Text = "アンインストール前に";
			// 
			// buttonDelReg
			// 
			this.buttonDelReg.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonDelReg.Location = new System.Drawing.Point(54, 21);
			this.buttonDelReg.Name = "buttonDelReg";
			this.buttonDelReg.Size = new System.Drawing.Size(184, 32);
			this.buttonDelReg.TabIndex = 1;
			this.buttonDelReg.Text = "設定ファイルを削除";
			this.buttonDelReg.UseVisualStyleBackColor = false;
			this.buttonDelReg.Click += new System.EventHandler(this.buttonDelReg_Click);
			// 
			// groupBoxEtc
			// 
			this.groupBoxEtc.Controls.Add(this.checkChgWhenStart);
			this.groupBoxEtc.Controls.Add(this.buttonStatup);
			this.groupBoxEtc.Controls.Add(this.checkBoxMinimizeStart);
			this.groupBoxEtc.Location = new System.Drawing.Point(47, 17);
			this.groupBoxEtc.Name = "groupBoxEtc";
			this.groupBoxEtc.Size = new System.Drawing.Size(264, 110);
			this.groupBoxEtc.TabIndex = 0;
			this.groupBoxEtc.TabStop = false;
			this.groupBoxEtc.Text = "起動";
			// 
			// checkChgWhenStart
			// 
			this.checkChgWhenStart.AutoSize = true;
			this.checkChgWhenStart.ForeColor = System.Drawing.SystemColors.WindowText;
			this.checkChgWhenStart.Location = new System.Drawing.Point(20, 46);
			this.checkChgWhenStart.Name = "checkChgWhenStart";
			this.checkChgWhenStart.Size = new System.Drawing.Size(154, 19);
			this.checkChgWhenStart.TabIndex = 1;
			this.checkChgWhenStart.Text = "起動時に壁紙を変更";
			this.checkChgWhenStart.UseVisualStyleBackColor = true;
			this.checkChgWhenStart.CheckedChanged += new System.EventHandler(this.checkChgWhenStart_CheckedChanged);
			// 
			// buttonStatup
			// 
			this.buttonStatup.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.buttonStatup.Location = new System.Drawing.Point(20, 71);
			this.buttonStatup.Name = "buttonStatup";
			this.buttonStatup.Size = new System.Drawing.Size(186, 33);
			this.buttonStatup.TabIndex = 2;
			this.buttonStatup.Text = "スタートアップに登録";
			this.buttonStatup.UseVisualStyleBackColor = false;
			this.buttonStatup.Click += new System.EventHandler(this.buttonStatup_Click);
			// 
			// checkBoxMinimizeStart
			// 
			this.checkBoxMinimizeStart.AutoSize = true;
			this.checkBoxMinimizeStart.ForeColor = System.Drawing.SystemColors.WindowText;
			this.checkBoxMinimizeStart.Location = new System.Drawing.Point(20, 21);
			this.checkBoxMinimizeStart.Name = "checkBoxMinimizeStart";
			this.checkBoxMinimizeStart.Size = new System.Drawing.Size(128, 19);
			this.checkBoxMinimizeStart.TabIndex = 0;
			this.checkBoxMinimizeStart.Text = "起動時に最小化";
			this.checkBoxMinimizeStart.UseVisualStyleBackColor = true;
			this.checkBoxMinimizeStart.CheckedChanged += new System.EventHandler(this.checkBoxMinimizeStart_CheckedChanged);
			// 
			// menuStrip1
			// 
			this.menuStrip1.BackColor = System.Drawing.SystemColors.Menu;
			this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.menuStrip1.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileFToolStripMenuItem,
            this.viewVToolStripMenuItem,
            this.helpHToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.menuStrip1.Size = new System.Drawing.Size(632, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileFToolStripMenuItem
			// 
			this.fileFToolStripMenuItem.BackColor = System.Drawing.SystemColors.Menu;
			this.fileFToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFileToolStripMenuItem,
            this.addFolderToolStripMenuItem,
            this.timerFlgToolStripMenuItem,
            this.toolStripSeparator5,
            this.exitXToolStripMenuItem});
			this.fileFToolStripMenuItem.Name = "fileFToolStripMenuItem";
			this.fileFToolStripMenuItem.Size = new System.Drawing.Size(79, 20);
			this.fileFToolStripMenuItem.Text = "ファイル(&F)";
			this.fileFToolStripMenuItem.DropDownOpening += new System.EventHandler(this.fileFToolStripMenuItem_DropDownOpening);
			// 
			// addFileToolStripMenuItem
			// 
			this.addFileToolStripMenuItem.BackColor = System.Drawing.SystemColors.Menu;
			this.addFileToolStripMenuItem.Name = "addFileToolStripMenuItem";
			this.addFileToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
			this.addFileToolStripMenuItem.Text = "画像追加(&O)";
			this.addFileToolStripMenuItem.Click += new System.EventHandler(this.addFileToolStripMenuItem_Click);
			// 
			// addFolderToolStripMenuItem
			// 
			this.addFolderToolStripMenuItem.BackColor = System.Drawing.SystemColors.Menu;
			this.addFolderToolStripMenuItem.Name = "addFolderToolStripMenuItem";
			this.addFolderToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
			this.addFolderToolStripMenuItem.Text = "フォルダ追加(&F)";
			this.addFolderToolStripMenuItem.Click += new System.EventHandler(this.addFolderToolStripMenuItem_Click);
			// 
			// timerFlgToolStripMenuItem
			// 
			this.timerFlgToolStripMenuItem.BackColor = System.Drawing.SystemColors.Menu;
			this.timerFlgToolStripMenuItem.Name = "timerFlgToolStripMenuItem";
			this.timerFlgToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
			this.timerFlgToolStripMenuItem.Text = "タイマー(&T)";
			this.timerFlgToolStripMenuItem.Click += new System.EventHandler(this.timerFlgToolStripMenuItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.BackColor = System.Drawing.SystemColors.Menu;
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(162, 6);
			// 
			// exitXToolStripMenuItem
			// 
			this.exitXToolStripMenuItem.BackColor = System.Drawing.SystemColors.Menu;
			this.exitXToolStripMenuItem.Name = "exitXToolStripMenuItem";
			this.exitXToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
			this.exitXToolStripMenuItem.Text = "終了(&X)";
			this.exitXToolStripMenuItem.Click += new System.EventHandler(this.exitXToolStripMenuItem_Click);
			// 
			// viewVToolStripMenuItem
			// 
			this.viewVToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chgNowNToolStripMenuItem,
            this.minimizeMToolStripMenuItem,
            this.pictFileListSeparator,
            this.pictFileListToolStripMenuItem});
			this.viewVToolStripMenuItem.Name = "viewVToolStripMenuItem";
			this.viewVToolStripMenuItem.Size = new System.Drawing.Size(68, 20);
			this.viewVToolStripMenuItem.Text = "表示(&V)";
			this.viewVToolStripMenuItem.DropDownOpening += new System.EventHandler(this.viewVToolStripMenuItem_DropDownOpening);
			// 
			// chgNowNToolStripMenuItem
			// 
			this.chgNowNToolStripMenuItem.BackColor = System.Drawing.SystemColors.Menu;
			this.chgNowNToolStripMenuItem.Name = "chgNowNToolStripMenuItem";
			this.chgNowNToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
			this.chgNowNToolStripMenuItem.Text = "壁紙変更(&N)";
			this.chgNowNToolStripMenuItem.Click += new System.EventHandler(this.chgNowNToolStripMenuItem_Click);
			// 
			// minimizeMToolStripMenuItem
			// 
			this.minimizeMToolStripMenuItem.BackColor = System.Drawing.SystemColors.Menu;
			this.minimizeMToolStripMenuItem.Name = "minimizeMToolStripMenuItem";
			this.minimizeMToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
			this.minimizeMToolStripMenuItem.Text = "最小化(&M)";
			this.minimizeMToolStripMenuItem.Click += new System.EventHandler(this.minimizeMToolStripMenuItem_Click);
			// 
			// pictFileListSeparator
			// 
			this.pictFileListSeparator.BackColor = System.Drawing.SystemColors.Menu;
			this.pictFileListSeparator.Name = "pictFileListSeparator";
			this.pictFileListSeparator.Size = new System.Drawing.Size(191, 6);
			// 
			// pictFileListToolStripMenuItem
			// 
			this.pictFileListToolStripMenuItem.BackColor = System.Drawing.SystemColors.Menu;
			this.pictFileListToolStripMenuItem.Name = "pictFileListToolStripMenuItem";
			this.pictFileListToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
			this.pictFileListToolStripMenuItem.Text = "画像ファイル一覧(&L)";
			this.pictFileListToolStripMenuItem.Click += new System.EventHandler(this.pictFileListToolStripMenuItem_Click);
			// 
			// helpHToolStripMenuItem
			// 
			this.helpHToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.usageToolStripMenuItem,
            this.toolStripSeparator6,
            this.logTextToolStripMenuItem});
			this.helpHToolStripMenuItem.Name = "helpHToolStripMenuItem";
			this.helpHToolStripMenuItem.Size = new System.Drawing.Size(74, 20);
			this.helpHToolStripMenuItem.Text = "ヘルプ(&H)";
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.BackColor = System.Drawing.SystemColors.Menu;
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.aboutToolStripMenuItem.Text = "バージョン情報(&V)";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// usageToolStripMenuItem
			// 
			this.usageToolStripMenuItem.Name = "usageToolStripMenuItem";
			this.usageToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.usageToolStripMenuItem.Text = "使い方(&H)";
			this.usageToolStripMenuItem.Click += new System.EventHandler(this.usageToolStripMenuItem_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(176, 6);
			// 
			// logTextToolStripMenuItem
			// 
			this.logTextToolStripMenuItem.Name = "logTextToolStripMenuItem";
			this.logTextToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.logTextToolStripMenuItem.Text = "壁紙ログ(&L)";
			this.logTextToolStripMenuItem.Click += new System.EventHandler(this.logTextToolStripMenuItem_Click);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "壁紙チェンジャー";
			this.notifyIcon1.Click += new System.EventHandler(this.notifyIcon1_Click);
			this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.BackColor = System.Drawing.SystemColors.Menu;
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noneToolStripMenuItem,
            this.toolStripSeparator2,
            this.showWindowVToolStripMenuItem,
            this.chgNowToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitEToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(156, 104);
			// 
			// noneToolStripMenuItem
			// 
			this.noneToolStripMenuItem.Name = "noneToolStripMenuItem";
			this.noneToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.noneToolStripMenuItem.Text = "壁紙チェンジャー";
			this.noneToolStripMenuItem.ToolTipText = "とくに何もしません";
			this.noneToolStripMenuItem.Click += new System.EventHandler(this.noneToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(152, 6);
			// 
			// showWindowVToolStripMenuItem
			// 
			this.showWindowVToolStripMenuItem.Name = "showWindowVToolStripMenuItem";
			this.showWindowVToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.showWindowVToolStripMenuItem.Text = "ウインドウ表示(&V)";
			this.showWindowVToolStripMenuItem.Click += new System.EventHandler(this.showWindowVToolStripMenuItem_Click);
			// 
			// chgNowToolStripMenuItem
			// 
			this.chgNowToolStripMenuItem.Name = "chgNowToolStripMenuItem";
			this.chgNowToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.chgNowToolStripMenuItem.Text = "壁紙変更(&N)";
			this.chgNowToolStripMenuItem.Click += new System.EventHandler(this.chgNowToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(152, 6);
			// 
			// exitEToolStripMenuItem
			// 
			this.exitEToolStripMenuItem.Name = "exitEToolStripMenuItem";
			this.exitEToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.exitEToolStripMenuItem.Text = "終了(&X)";
			this.exitEToolStripMenuItem.Click += new System.EventHandler(this.exitEToolStripMenuItem_Click);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(632, 446);
			this.Controls.Add(this.toolStripContainer1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "Form1";
			this.Text = "壁紙チェンジャー";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.tabControl1.ResumeLayout(false);
			this.tabWPList.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			this.contextMenuWpGrpNames.ResumeLayout(false);
			this.contextMenuListWP.ResumeLayout(false);
			this.tabConfig1.ResumeLayout(false);
			this.groupBoxTimer.ResumeLayout(false);
			this.groupBoxTimer.PerformLayout();
			this.groupBox1Group.ResumeLayout(false);
			this.groupBox1Group.PerformLayout();
			this.groupBoxHour.ResumeLayout(false);
			this.groupBoxHour.PerformLayout();
			this.groupBoxWeek.ResumeLayout(false);
			this.groupBoxWeek.PerformLayout();
			this.tabEffect.ResumeLayout(false);
			this.tabEffect.PerformLayout();
			this.groupBoxViewBgColor.ResumeLayout(false);
			this.groupBoxViewBgColor.PerformLayout();
			this.groupBoxEffect.ResumeLayout(false);
			this.groupBoxEffect.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxEffSepia)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxEffGray)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxEffSmooth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxEffSharp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxEffEmboss)).EndInit();
			this.groupBoxEffCol.ResumeLayout(false);
			this.groupBoxEffCol.PerformLayout();
			this.groupBoxView.ResumeLayout(false);
			this.groupBoxView.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxV2Round)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxV2Film)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxV2Photo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxViewRound)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxViewFilm)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxViewTile)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxViewCenter)).EndInit();
			this.tabCalendar.ResumeLayout(false);
			this.groupBoxMemo.ResumeLayout(false);
			this.groupBoxMemo.PerformLayout();
			this.groupBoxCal.ResumeLayout(false);
			this.groupBoxCal.PerformLayout();
			this.tabConfig2.ResumeLayout(false);
			this.groupBoxSavePath.ResumeLayout(false);
			this.groupBoxNewMethods.ResumeLayout(false);
			this.groupBoxNewMethods.PerformLayout();
			this.groupBoxExtPict.ResumeLayout(false);
			this.groupBoxExtPict.PerformLayout();
			this.groupBoxExtMovie.ResumeLayout(false);
			this.groupBoxExtMovie.PerformLayout();
			this.groupBoxFindFile.ResumeLayout(false);
			this.groupBoxFindFile.PerformLayout();
			this.groupBoxUninst.ResumeLayout(false);
			this.groupBoxEtc.ResumeLayout(false);
			this.groupBoxEtc.PerformLayout();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
