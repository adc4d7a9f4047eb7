/*
 * Holds helper types for Form1's wallpaper lists, plus a dialog for editing file extensions and a
 * serializable screen record. In SelFileExts, callers first fill the dialog with AddExt,
 * SetDescDictionary and AddDefaultElem, then show it. On Load, the dialog shows the default button
 * only when defaults exist and rebuilds the ListView from mList. Each ListView item keeps its Elem
 * in Tag, so checkbox changes, additions and removals act directly on the list that ResultList
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.ComponentModel;
using DexterLib;
using IxsaNix.Properties;
using IWshRuntimeLibrary;

namespace IxsaNix
{
    public partial class Form1 : Form
    {
    /// <summary>
    /// Forwards to MessageBox.Show with an owner window, using OK as the default button set.
    /// </summary>
    private class MsgBox
    {
    public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons btn = MessageBoxButtons.OK)
    {
    return MessageBox.Show(owner, text, caption, btn);
    }
    }
    /// <summary>
    /// Shown in a ListBox through ToString, which gives FileName; Index stays -1 until code assigns
    /// it.
    /// </summary>
    private class listBoxWpItem
    {
    public static int STATE_NORMAL = 0;
    public static int STATE_COPY = 1;
    public static int STATE_CUT = 2;
    public string FileName;
    public int State;
    public int Index = -1;
    public listBoxWpItem(string str)
    {
    FileName = str;
    }
    public override string ToString()
    {
    return FileName;
    }
    }
    /// <summary>
    /// Stat holds STAT_COPY (0) or STAT_CUT (1); these are not the values of listBoxWpItem's
    /// STATE_COPY (1) and STATE_CUT (2), so converting between them needs explicit mapping.
    /// </summary>
    private class clipWpFiles
    {
    public static int STAT_COPY = 0;
    public static int STAT_CUT = 1;
    public List<listBoxWpItem> Items = new List<listBoxWpItem>();
    public int Stat;
    public string GrpName;
    public clipWpFiles(int stat, string groupname)
    {
    Stat = stat;
    GrpName = groupname;
    }
    }
    private class WpGrpDragItem
    {
    public ListBox mSrcList;
    public string mData;
    public int mIndex;
    public WpGrpDragItem()
    {
    }
    }
    /// <summary>
    /// Bit values match the WinForms drag KeyState flags, so a test such as (keyState &amp;
    /// (int)KeyState.CtrlKey) != 0 finds Ctrl held during a drag.
    /// </summary>
    private enum KeyState
    {
    LButton = 1,
    RButton = 2,
    ShiftKey = 4,
    CtrlKey = 8,
    MButton = 0x10,
    AltKey = 0x20,
    }
    private delegate int DoChangWPDelegate(int mode);
    private delegate void DoChangeWallPaperDelegate(IWPFileLister wplister, WallParams prms, bool use_threadchangewp);
    }
    public class SelFileExts : Form
    {
    System.ComponentModel.IContainer components = null;
    Label labelTitle;
    Button buttonOK;
    Button buttonCancel;
    ListView listView1;
    ColumnHeader columnFileExt;
    ColumnHeader columnDesc;
    Button buttonAdd;
    Button buttonRemove;
    Button buttonDefault;
    /// <summary>
    /// 使用されているリソースに後処理を実行します。
    /// </summary>
    /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows フォーム デザイナで生成されたコード

    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    void InitializeComponent()
    {
    ListViewItem listViewItem1 = new ListViewItem(new string[] {
            ".mp4",
            "MP4形式の動画ファイル"}, -1);
    this.labelTitle = new Label();
    this.buttonOK = new Button();
    this.buttonCancel = new Button();
    this.listView1 = new ListView();
    this.columnFileExt = new ColumnHeader();
    this.columnDesc = new ColumnHeader();
    this.buttonAdd = new Button();
    this.buttonRemove = new Button();
    this.buttonDefault = new Button();
    this.SuspendLayout();
    // 
    // labelTitle
    // 
    this.labelTitle.AutoSize = true;
    this.labelTitle.Location = new Point(14, 10);
    this.labelTitle.Name = "labelTitle";
    this.labelTitle.Size = new Size(83, 13);
    this.labelTitle.TabIndex = 0;
    this.labelTitle.Text = "拡張子の選択";
    // 
    // buttonOK
    // 
    this.buttonOK.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
    this.buttonOK.Location = new Point(274, 319);
    this.buttonOK.Name = "buttonOK";
    this.buttonOK.Size = new Size(87, 25);
    this.buttonOK.TabIndex = 1;
    this.buttonOK.Text = "OK";
    this.buttonOK.UseVisualStyleBackColor = true;
    this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
    // 
    // buttonCancel
    // 
    this.buttonCancel.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
    this.buttonCancel.Location = new Point(369, 319);
    this.buttonCancel.Name = "buttonCancel";
    this.buttonCancel.Size = new Size(87, 25);
    this.buttonCancel.TabIndex = 0;
    this.buttonCancel.Text = "キャンセル";
    this.buttonCancel.UseVisualStyleBackColor = true;
    this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
    // 
    // listView1
    // 
    this.listView1.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom

                | AnchorStyles.Left | AnchorStyles.Right);
    this.listView1.CheckBoxes = true;
    this.listView1.Columns.AddRange(new ColumnHeader[] {
            this.columnFileExt,
            this.columnDesc});
    this.listView1.FullRowSelect = true;
    this.listView1.GridLines = true;
    this.listView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
    this.listView1.HideSelection = false;
    listViewItem1.StateImageIndex = 0;
    this.listView1.Items.AddRange(new ListViewItem[] {
            listViewItem1});
    this.listView1.Location = new Point(14, 38);
    this.listView1.MultiSelect = false;
    this.listView1.Name = "listView1";
    this.listView1.Size = new Size(319, 263);
    this.listView1.TabIndex = 2;
    this.listView1.UseCompatibleStateImageBehavior = false;
    this.listView1.View = View.Details;
    this.listView1.ItemChecked += new ItemCheckedEventHandler(this.listView1_ItemChecked);
    // 
    // columnFileExt
    // 
    this.columnFileExt.Text = "ファイル拡張子";
    this.columnFileExt.Width = 105;
    // 
    // columnDesc
    // 
    this.columnDesc.Text = "説明";
    this.columnDesc.Width = 168;
    // 
    // buttonAdd
    // 
    this.buttonAdd.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
    this.buttonAdd.Location = new Point(352, 38);
    this.buttonAdd.Name = "buttonAdd";
    this.buttonAdd.Size = new Size(87, 25);
    this.buttonAdd.TabIndex = 3;
    this.buttonAdd.Text = "追加";
    this.buttonAdd.UseVisualStyleBackColor = true;
    this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
    // 
    // buttonRemove
    // 
    this.buttonRemove.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
    this.buttonRemove.Location = new Point(352, 69);
    this.buttonRemove.Name = "buttonRemove";
    this.buttonRemove.Size = new Size(87, 25);
    this.buttonRemove.TabIndex = 4;
    this.buttonRemove.Text = "削除";
    this.buttonRemove.UseVisualStyleBackColor = true;
    this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
    // 
    // buttonDefault
    // 
    this.buttonDefault.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
    this.buttonDefault.Location = new Point(341, 186);
    this.buttonDefault.Name = "buttonDefault";
    this.buttonDefault.Size = new Size(115, 25);
    this.buttonDefault.TabIndex = 5;
    this.buttonDefault.Text = "デフォルト追加";
    this.buttonDefault.UseVisualStyleBackColor = true;
    this.buttonDefault.Visible = false;
    this.buttonDefault.Click += new EventHandler(this.buttonDefault_Click);
    // 
    // SelFileExts
    // 
    this.AutoScaleDimensions = new SizeF(7F, 13F);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.ClientSize = new Size(470, 356);
    this.Controls.Add(this.buttonDefault);
    this.Controls.Add(this.buttonRemove);
    this.Controls.Add(this.buttonAdd);
    this.Controls.Add(this.listView1);
    this.Controls.Add(this.buttonCancel);
    this.Controls.Add(this.buttonOK);
    this.Controls.Add(this.labelTitle);
    this.Font = new Font("MS UI Gothic", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
    this.Name = "SelFileExts";
    this.ShowIcon = false;
    this.Text = "ファイル拡張子";
    this.Load += new EventHandler(this.SelFileExts_Load);
    this.ResumeLayout(false);
    this.PerformLayout();

    }
    /// <summary>
    /// Setting DialogResult before Close is what lets ShowDialog return OK to the caller.
    /// </summary>
    void buttonOK_Click(object sender, EventArgs e)
    {
    this.DialogResult = System.Windows.Forms.DialogResult.OK;
    this.Close();
    }
    #endregion
    /// <summary>
    /// Keeps the map by reference; buttonAdd_Click and buttonDefault_Click look in it only when a
    /// description is empty.
    /// </summary>
    public void SetDescDictionary(ElemMap descmap)
    {
    mDescDictionaly = descmap;
    }
    /// <summary>
    /// Must be called before the dialog is shown, because Load decides whether the default button
    /// is visible from this list's count.
    /// </summary>
    public void AddDefaultElem(Elem elm)
    {
    if (mDefaultList == null)
    {
    mDefaultList = new ElemList();
    }
    mDefaultList.Add(elm);
    }
    /// <summary>
    /// Linear, case-sensitive match; AddExt stores extensions lowercased, so callers lowercase ext
    /// first or a match is missed.
    /// </summary>
    Elem FindElem(string ext)
    {
    if (ext == null)
    {
    return null;
    }
    int num = mList.Count;
    for (int i = 0; i < num; i++)
    {
    if (ext == mList[i].ext)
    {
    return mList[i];
    }
    }
    return null;
    }

    public ElemList ResultList
    {
    get
    {
    return mList;
    }
    }
    ElemList mList = new ElemList();

    public class Elem
    {
    /// <summary>
    /// Null ext or desc becomes an empty string, so cmpElem can call CompareTo on both fields
    /// without a null check.
    /// </summary>
    public Elem(string ext, bool enable = true, string desc = "")
    {
    if (ext == null)
    {
    ext = "";
    }
    if (desc == null)
    {
    desc = "";
    }
    this.ext = ext;
    this.desc = desc;
    this.enable = enable;
    }

    public string ext;
    public string desc;
    public bool enable;
    }
    public class ElemMap : Dictionary<string, Elem>
    {
    /// <summary>
    /// Ignores null or empty ext; Dictionary.Add throws on a duplicate key, and keys keep their
    /// case while lookups use lowercased text.
    /// </summary>
    public void AddExt(string ext, bool enable, string desc)
    {
    if (ext == null || ext == "")
    {
    return;
    }
    Elem elm = new Elem(ext, enable, desc);
    this.Add(elm.ext, elm);
    }
    }
    public class ElemList : List<Elem>
    { 
    }
    /// <summary>
    /// When true, AddExt only appends and skips the sort and ListView rebuild.
    /// </summary>
    Boolean mFlgUpdate;
    public SelFileExts()
    {
    InitializeComponent();
    }

    public string Desc
    {
    get
    {
    return labelTitle.Text;
    }
    set
    {
    labelTitle.Text = value;
    }
    }
    ElemMap mDescDictionaly;
    ElemList mDefaultList;

    private void SelFileExts_Load(object sender, EventArgs e)
    {
    if (mDefaultList != null && mDefaultList.Count > 0)
    {
    buttonDefault.Visible = true;
    }
    else
    {
    buttonDefault.Visible = false;
    }
    resetListView();
    }
    private void buttonCancel_Click(object sender, EventArgs e)
    {
    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.Close();
    }

    void addListViewItem(Elem elm)
    {
    System.Windows.Forms.ListViewItem lvi = new ListViewItem();

    lvi.Text = elm.ext;
    lvi.Checked = elm.enable;
    lvi.Tag = elm;
    lvi.SubItems.Add(elm.desc);
    listView1.Items.Add(lvi);
    }


    /// <summary>
    /// Rebuilds every row from mList, so the view order always follows mList's current order.
    /// </summary>
    void resetListView()
    {
    listView1.Items.Clear();
    listView1.BeginUpdate();
    foreach (Elem elm in mList)
    {
    addListViewItem(elm);
    }
    listView1.EndUpdate();
    }


    /// <summary>
    /// Orders by ext, then by desc; for example ".avi" comes before ".mp4", and two ".mp4" entries
    /// are ordered by description.
    /// </summary>
    static int cmpElem(Elem s, Elem t)
    {
    int ret;

    ret = s.ext.CompareTo(t.ext);
    if (ret != 0)
    {
    return ret;
    }
    ret = s.desc.CompareTo(t.desc);
    if (ret != 0)
    {
    return ret;
    }
    return 0;
    }


    /// <summary>
    /// Lowercases ext (".MP4" becomes ".mp4") and appends it without a duplicate check; the
    /// dialog's own callers run FindElem first.
    /// </summary>
    public void AddExt(string ext, bool enable = true, string desc = "")
    {
    if (ext == null || ext == "")
    {
    return;
    }
    if (desc == null)
    {
    desc = "";
    }
    ext = ext.ToLower();

    Elem elm = new Elem(ext, enable, desc);
    mList.Add(elm);

    if (!mFlgUpdate)
    {
    mList.Sort(cmpElem);
    resetListView();
    }
    }


    /// <summary>
    /// Selects the first row whose text matches, then focuses the list so that selection shows.
    /// </summary>
    void SelectExt(string ext)
    {
    int num = listView1.Items.Count;
    for (int i = 0; i < num; i++)
    {
    if (listView1.Items[i].Text == ext)
    {
    listView1.Items[i].Selected = true;
    listView1.Select();
    return;
    }
    }
    }


    /// <summary>
    /// Writes the checkbox state back into the Elem held in Tag, so ResultList reflects it without
    /// a separate save step.
    /// </summary>
    private void listView1_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
    if (e.Item.Tag != null)
    {
    Elem elm = (Elem)e.Item.Tag;
    if (elm != null)
    {
    elm.enable = e.Item.Checked;
    }
    }
    }
    /// <summary>
    /// Shows the add dialog and lowercases the extension. It fills an empty description from the
    /// map, adds the extension only if absent, and then selects it in either case.
    /// </summary>
    private void buttonAdd_Click(object sender, EventArgs e)
    {
    using (SelFileExtsAdd addDlg = new SelFileExtsAdd())
    {
    addDlg.StartPosition = FormStartPosition.CenterParent;
    if (addDlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
    {
    string ext = addDlg.ExtName;
    if (ext == null || ext == "")
    {
    return;
    }
    ext = ext.ToLower();

    string desc = addDlg.Desc;
    if (desc == null || desc == "")
    {
    if (mDescDictionaly != null)
    {
    if (mDescDictionaly.ContainsKey(ext))
    {
    desc = mDescDictionaly[ext].desc;
    }
    }
    }

    if (FindElem(ext) == null)
    {
    AddExt(ext, true, desc);
    }
    SelectExt(ext);
    }
    }
    }
    /// <summary>
    /// Uses the project's own OK/Cancel box centered on the parent, and returns its result.
    /// </summary>
    DialogResult MsgOkCancel(Form parent, string text, string caption)
    {
    using (MsgBoxOkCancel mbox = new MsgBoxOkCancel())
    {
    mbox.StartPosition = FormStartPosition.CenterParent;
    mbox.Text = caption;
    mbox.Desc = text;
    return (mbox.ShowDialog(parent));
    }
    }
    /// <summary>
    /// Asks for confirmation listing the selected names, then removes each row and its Elem from
    /// mList.
    /// </summary>
    private void buttonRemove_Click(object sender, EventArgs e)
    {
    if (listView1.SelectedIndices.Count > 0)
    {
    string names = " ";
    foreach (ListViewItem lvitem in listView1.SelectedItems)
    {
    names += lvitem.Text + " ";
    }
    string msg = String.Format(Resources.extFormDelMsgFmt, names);
    if (MsgOkCancel(this, msg, Resources.extFormDelCaption) == DialogResult.OK)
    {
    // Walks indices from last to first, because removing a row shifts the rows after it. With rows
    // 1 and 3 selected, removing 3 first leaves index 1 valid.
    for (int i = listView1.SelectedIndices.Count - 1; i >= 0; i--)
    {
    int idx = listView1.SelectedIndices[i];
    ListViewItem lvitem = listView1.Items[idx];
    if (lvitem.Tag != null)
    {
    Elem elm = (Elem)lvitem.Tag;
    if (elm != null)
    {
    mList.Remove(elm);
    elm = null;
    }
    }
    listView1.Items.RemoveAt(idx);
    }
    }
    }
    }
    /// <summary>
    /// Adds each default whose extension is not yet listed, filling an empty description from the
    /// map; extensions already present keep their current state.
    /// </summary>
    private void buttonDefault_Click(object sender, EventArgs e)
    {
    if (mDefaultList != null)
    {
    string ex;
    bool en;
    string ds;
    foreach (Elem t in mDefaultList)
    {
    ex = t.ext;
    en = t.enable;
    ds = t.desc;
    if (FindElem(ex) == null)
    {
    if (ds == null || ds == "")
    {
    if (mDescDictionaly != null)
    {
    if (mDescDictionaly.ContainsKey(ex))
    {
    ds = mDescDictionaly[ex].desc;
    }
    }
    }
    AddExt(ex, en, ds);
    }
    }
    }
    }
    }
    /// <summary>
    /// Marked Serializable so it can be saved as a record of one display; Set copies all four
    /// fields from another instance.
    /// </summary>
    [Serializable]
    public class ScreenInfo
    {
    /// <summary>ディスプレイ装置のデバイス名</summary>
    public string DeviceName;
    /// <summary>ディスプレイ装置の領域 [pixel]</summary>
    public Rectangle Bounds;
    /// <summary>ディスプレイ装置のワーキングエリア領域 [pixel]</summary>
    public Rectangle WorkingArea;
    public int IndexScreen;
    public ScreenInfo() { }
    public ScreenInfo(string name, Rectangle rect, Rectangle work, int index)
    {
    DeviceName = name;
    Bounds = rect;
    WorkingArea = work;
    IndexScreen = index;
    }
    public void Set(ScreenInfo ori)
    {
    DeviceName = ori.DeviceName;
    Bounds = ori.Bounds;
    WorkingArea = ori.WorkingArea;
    IndexScreen = ori.IndexScreen;
    }
    }
}
