/*
 * Keeps the wallpaper changer's settings in memory, tracks whether they were edited, and reads and
 * writes them as DataSet XML files. LoadConfigTimer fills the main settings (timer, group names,
 * calendar colors, view flags, file extensions) from one file. It must run before LoadConfigWpList
 * and LoadConfigWpListIndexState, because those two walk the group names it registers. Each
 * group's path list lives in its own file, and index states live in a third file. Setters raise a
 * shared edit flag that the loaders clear when they finish, so freshly loaded data reads as
 * unedited, and SelectWpListByMethod uses the settings to pick the active wallpaper list by
 * weekday, hour or a fixed group.
 */
using System;
using System.IO;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;

using System.Text;

using System.Runtime.InteropServices;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Microsoft.Win32;



namespace IxsaNix
{
    /// <summary>
    /// Owns the group collection, the wall parameters and the per-weekday and per-hour group
    /// choices. Most setters route through SetConfigEdited, so callers can ask IsConfigEdited
    /// before deciding to save.
    /// </summary>
    class Config
    {
	    ///////////////////////////////////////////
	    /// enumerator
	    ///

	    public enum SelwpCodeType{
		    /// <summary>
		    /// SelectWpListByMethod compares SelwpCode with these values; any code other than 1 or
		    /// 2 takes the single-group branch, so 0 and unknown codes behave alike.
		    /// </summary>
		    Selwp_Default=0,
		    Selwp_Week=1,
		    Selwp_Time=2
	    }


#region REG
	    ////////////////////////////////////////////
	    /// registory constat

	    private const string ConfigEncodingName = "UTF-8";


	    //===============================================
	    // in class propaty
	    //===============================================
	    private bool mflgEditConfig = false; 

	    /// <summary>
	    /// Persisted as the "TimerFlg" row of the Timer table; its setter marks the config edited
	    /// only on a real change.
	    /// </summary>
	    private bool mTimerFlg = false;
	    /// <summary>
	    /// Kept in step with mTimerPeriodStr by the TimerPeriodStr setter, which stores the parsed
	    /// text times 60; the pair starts consistent as "1" and 60.
	    /// </summary>
	    private double mTimerPeriod = 60;
	    private string mTimerPeriodStr = "1";
	    private string mInitDir = null;
	    private int mSelwpCode = 0;
	    private string mSel1Grpname = "";
	    /// <summary>
	    /// Eight slots: indexes 0 to 6 follow DayOfWeek (Sunday is 0), and SelectWpListByMethod
	    /// uses slot 7 on holidays.
	    /// </summary>
	    private string[] mWeekGrpnames = new string[8];
	    /// <summary>
	    /// Ten time-slot entries; the constructor fills every slot, so later loops dereference them
	    /// without null checks.
	    /// </summary>
	    private TmGrpElm[] mTmGrps = new TmGrpElm[10];

	    /// <summary>
	    /// Holds every wallpaper group and its path list; the group-related methods below mostly
	    /// forward to it.
	    /// </summary>
	    private WPGroups mGrps = new WPGroups();
	    // minimum
	    private int mMultiDspMethod = 0;
	    private bool mMinimizeStart = false;
	    private bool mChgWhenStart = false;
	    /// <summary>
	    /// Holds the calendar, view and interpolation settings; its own edit flag also counts
	    /// toward IsConfigEdited.
	    /// </summary>
	    private WallParams mWallParams = new WallParams();
	    /// <summary>
	    /// Subdirectory search defaults to on, with a depth of 5; GetWPFindMaxDepth reports 0 while
	    /// search is off.
	    /// </summary>
	    private bool mFindSubDirectory = true;
	    private int mFindMaxDepth = 5;
	    // extended method [1] see changebmp.inedffect();
	    private bool mStopBusyFlg = false;
	    /// <summary>
	    /// Same value as the fallback that GetRowDouble uses when the stored StopBusyValue does not
	    /// parse.
	    /// </summary>
	    private double mStopBusyValue = 80;
	    private bool mUseHolydayFile = false;
	    /// <summary>
	    /// Starts true, so the first SetupHolydaysIfChanged call builds the holiday table; it is
	    /// raised again whenever the holiday source changes.
	    /// </summary>
	    private bool mChangeHolydayFile = true;
	    //===============================================
	    // access methods  edit check
	    //===============================================

	    public bool IsConfigEdited()
	    {
		    // Edits inside the wall parameters count as config edits even while this class's own
		    // flag is clear.
		    if (mflgEditConfig || mWallParams.IsEdited() ){
			    return true;
		    }
		    if (IsTmGrpsEdited()){
			    // A time-slot edit is latched into the class flag, so the answer stays true even
			    // if the entries are later cleared on their own.
			    mflgEditConfig = true;
			    return true;
		    }
		    return false;
	    }
	    public void SetConfigEdited()
	    {
		    mflgEditConfig = true;
	    }
	    public void ClearConfigEdited()
	    {
		    // All three edit sources must be cleared together; leaving any one set would make
		    // IsConfigEdited report true again.
		    mflgEditConfig = false;
		    mWallParams.ClearEdited();
		    ClearTmGrpsEdited();
	    }
	    public void ClearWpListEdited()
	    {
		    // Only the path lists' change state is reset; the main config flag is untouched.
		    mGrps.ClearWpListEdited();
	    }
	    public void ClearWpListIndexStateEdited()
	    {
		    mGrps.ClearWpListIndexStateEdited();
	    }
	    //===============================================
	    // access methods
	    //===============================================

#endregion REG

#region CONFIG_ACCESS

	    //===============================================
	    // access methods caused by config variables
	    //===============================================

	    public bool TimerFlg {
		    get{return mTimerFlg;}
		    // The flag is raised only on an actual change, so assigning the current value leaves
		    // the config unedited.
		    set { if (mTimerFlg != value) {SetConfigEdited();} mTimerFlg = value;}
	    }
	    public string TimerPeriodStr {
		    get {return mTimerPeriodStr;}
		    // Always marks the config edited, even when the text is unchanged. The period is then
		    // recomputed from the text: for example, "5" gives 300 and "0.5" gives 30.
		    set {SetConfigEdited(); mTimerPeriodStr = value;
			    // Null or empty text is replaced by "1", so the period falls back to 60.
			    if (mTimerPeriodStr==null || mTimerPeriodStr == ""){
				    mTimerPeriodStr = "1";
			    }
			    try{
				    // double.Parse follows the current culture's number format.
				    mTimerPeriod = double.Parse(mTimerPeriodStr)*60;
			    }catch(Exception){
				    // Text that does not parse resets both the text and the number to their
				    // defaults: for example, "abc" becomes "1" and 60.
				    mTimerPeriod = 60;
				    mTimerPeriodStr = "1";
			    }
		    }
	    }
	    /// <summary>
	    /// Read-only; the only way to change it is through TimerPeriodStr, which keeps text and
	    /// number consistent.
	    /// </summary>
	    public double TimePeriodValue {
		    get { return mTimerPeriod; }
	    }
	    public string InitDirectory {
		    get{return mInitDir;}
		    // Unlike most setters here, this one does not mark the config edited.
		    set{mInitDir=value;}
	    }
	    public int SelwpCode {
		    get{return mSelwpCode;}
		    // Marks the config edited even when the code is unchanged.
		    set{mSelwpCode=value;SetConfigEdited();}
	    }
	    public int SelwpOrder {
		    get{return mWallParams.SelwpOrder;}
		    set{
			    // The value lives in the wall parameters; the config is marked edited only on a
			    // real change.
			    if (mWallParams.SelwpOrder != value){
				    mWallParams.SelwpOrder=value; SetConfigEdited();
			    }
		    }
	    }
	    public string Sel1Grpname {
		    get {return mSel1Grpname;}
		    // Null is a valid value here; SelectWpListByMethod treats null or empty as the default
		    // group.
		    set {mSel1Grpname = value; SetConfigEdited();}
	    }
	    public void clearSel1Grpname(string name)
	    {
		    // Goes through the Sel1Grpname setter, so a match both clears the single-group choice
		    // and marks the config edited.
		    if (this.Sel1Grpname == name)
			    this.Sel1Grpname = null;
	    }
	    // tile methods for TimeSelect
	    private bool IsTmGrpsEdited(){
		    // Each slot is dereferenced directly, relying on the constructor having filled all
		    // ten.
		    foreach(TmGrpElm gelm in mTmGrps){
			    if (gelm.FlgEdited){
				    return true;
			    }
		    }
		    return false;
	    }
	    private void ClearTmGrpsEdited(){
		    foreach(TmGrpElm gelm in mTmGrps){
			    gelm.ClearEdited();
		    }
	    }

	    /// <summary>
	    /// Turns a database null into "", so callers always get a non-null string.
	    /// </summary>
	    private string DataRowToString(DataRow row, string name)
	    {
		    if (row.IsNull(name)){
			    return "";
		    }
		    return (string)row[name];
	    }

	    /// <summary>
	    /// Writes each non-null time slot as a row of table "ElmTbl" and returns the whole DataSet
	    /// as one XML string. SaveConfigTimer stores that string as the VALUE of the "TmGrps" row,
	    /// so the XML is nested inside the main config file.
	    /// </summary>
	    private string TmGrps_serializeToString()
	    {
		    DataSet ds = new DataSet("TmGrpElm");
		    DataTable tbl = ds.Tables.Add("ElmTbl");
		    tbl.Columns.Add("Index");
		    tbl.Columns.Add("UseFlg");
		    tbl.Columns.Add("TimeStr");
		    tbl.Columns.Add("Grpname");

		    TmGrpElm elm;
		    DataRow row;
		    for (int i = 0; i < mTmGrps.Length; i++) {
			    elm = mTmGrps[i];
			    if (elm != null){
				    row = tbl.NewRow();
				    // The array position is stored, so TmGrps_deserialize can return each row to
				    // the same slot whatever the row order.
				    row["Index"] = i;
				    row["UseFlg"] = elm.UseFlg;
				    row["TimeStr"] = elm.TimeStr;
				    row["Grpname"] = elm.Grpname;
				    tbl.Rows.Add(row);
			    }
		    }
		    StringWriter str = new StringWriter();
		    ds.WriteXml(str);
		    str.Close();

		    // StringWriter keeps its buffer after Close, so ToString still returns the written
		    // XML.
		    return str.ToString();
	    }
	    /// <summary>
	    /// Reverses TmGrps_serializeToString by overwriting the matching existing slots. A null
	    /// string leaves every slot as it was.
	    /// </summary>
	    private void TmGrps_deserialize(string str)
	    {
		    if (str == null){
			    return;
		    }
		    StringReader reader = new StringReader(str);
		    DataSet ds = new DataSet("TmGrpElm");
		    // Uses the same DTD-prohibiting reader as the config files, because this string comes
		    // from the config file too.
		    ReadXmlSafe(ds, reader);
		    reader.Close();

		    // A missing table, for example from an empty document, changes nothing.
		    DataTable tbl = ds.Tables["ElmTbl"];

		    if (tbl != null && tbl.Rows != null){
			    foreach(DataRow row in tbl.Rows){
				    // "Index"
				    string rowIndex = DataRowToString(row, "Index");
				    string rowUseFlg = DataRowToString(row, "UseFlg");
				    string rowTimeStr = DataRowToString(row, "TimeStr");
				    string rowGrpname = DataRowToString(row, "Grpname");

				    // rowIndex is never null, because DataRowToString returns "" for a missing
				    // value. An empty Index instead fails int.Parse and the row is skipped by the
				    // FormatException handler.
				    if (rowIndex != null){
					    try{
						    int index = int.Parse(rowIndex);
						    // bool.Parse accepts "True" and "False" without regard to case, which
						    // is the text a bool takes when stored in these untyped columns; an
						    // empty UseFlg throws FormatException and skips the row.
						    bool useFlg = bool.Parse(rowUseFlg);
						    // change Element
						    TmGrpElm tmGrp = TmGrp(index);
						    if (tmGrp != null){
							    tmGrp.UseFlg = useFlg;
							    tmGrp.TimeStr = rowTimeStr;
							    tmGrp.Grpname = rowGrpname;
						    }
					    }catch(FormatException){
						    // noretry
					    }
				    }
			    }
		    }
	    }

	    /// <summary>
	    /// Returns null both for an empty slot and for an index outside 0 to 7, and callers treat
	    /// both the same.
	    /// </summary>
	    public string WeekGrpname(int index) {
		    if (index >= 0 && index < mWeekGrpnames.Length){
			    return mWeekGrpnames[index];
		    }
		    return null;
	    }
	    public void clearWeekGrpname(string name)
	    {
		    // Every slot holding the name is cleared, and each match marks the config edited; a
		    // name used for several days clears all of them.
		    for(int n = 0; n < mWeekGrpnames.Length; n++){
			    if (mWeekGrpnames[n] == name){
				    mWeekGrpnames[n] = null;
				    SetConfigEdited();
			    }
		    }
	    }
	    public void SetWeekGrpname(int index, string val) {
		    // An index outside 0 to 7 is ignored without error or edit mark.
		    if (index >= 0 && index < mWeekGrpnames.Length){
			    mWeekGrpnames[index] = val; SetConfigEdited();
		    }
	    }
	    /// <summary>
	    /// Returns null for an index outside 0 to 9; otherwise it returns the live entry, so
	    /// callers edit the slot in place.
	    /// </summary>
	    public TmGrpElm TmGrp(int index) {
		    if (index < 0 || index >= mTmGrps.Length){
			    return null;
		    }
		    // この時点でObjcectをつくっておく
		    // newしないと、デフォルト(空欄のGRP名指定)の状態がセーブされない
		    // ConfigBtnを押さないセーブ処理とかできる
		    if (mTmGrps[index] == null){
			    mTmGrps[index] = new TmGrpElm();
		    }
		    return mTmGrps[index];
	    }
	    public void clearTmGrpGrpname(string name)
	    {
		    for (int n = 0; n < mTmGrps.Length; n++) {
			    // Every match is cleared, and each one marks the config edited.
			    if (mTmGrps[n].Grpname == name) {
				    mTmGrps[n].Grpname = null;
				    SetConfigEdited();
			    }
		    }
	    }
	    // ダイアログを使っていたときに変更したが
	    // アクセスメソッドは残しておく
	    public int MultiDspMethod {
		    // The setter always marks the config edited.
		    get {return mMultiDspMethod;}
		    set {mMultiDspMethod = value; SetConfigEdited();}
	    }
	    public bool MinimizeStart {
		    get{return mMinimizeStart;}
		    set{mMinimizeStart = value; SetConfigEdited();}
	    }
	    public bool ChgWhenStart {
		    get{return mChgWhenStart;}
		    set{mChgWhenStart = value; SetConfigEdited();}
	    }

	    /////////////////////////////////////////
	    // constructor

	    public Config()
	    {
		    // Fills every slot up front, so IsTmGrpsEdited, ClearTmGrpsEdited, clearTmGrpGrpname
		    // and SelectWpListByMethod can dereference each entry.
		    for(int i = 0; i < mTmGrps.Length; i++){
			    if (mTmGrps[i] == null){
				    mTmGrps[i] = new TmGrpElm();
			    }
		    }
	    }

	    public void SetupAfterConfig()
	    {
		    // Makes sure the default group exists; AddIfNewWpGrp marks the config edited when
		    // mGrps returns a non-negative result.
		    AddIfNewWpGrp(WPGroups.defaultGrpName);
	    }


#endregion CONFIG_ACCESS
#region WPLIST_IF

	    // wplist fill described in Form As edited form
	    // if called load after edited form
	    // it causes inconsistensy data

	    // method of mGrps
	    public WPGroups.WPList getCurrentWpList()
	    {
		    // These wrappers forward to mGrps; only those that change the group set or the current
		    // group also mark the config edited.
		    return this.mGrps.getCurrentWpList();
	    }
	    public WPGroups.WPList getWpListByGrpName(string grpname)
	    {
		    return this.mGrps.getWpGrp(grpname);
	    }
	    public string getCurrentWpGrpName()
	    {
		    return this.mGrps.getCurrentWpGrpName();
	    }
	    public void setCurrentWpGrpName(string str)
	    {
		    // The current group is part of the saved config (the "CurWpGrpname" row), hence the
		    // edit mark.
		    this.mGrps.setCurrentWpGrpName(str);
		    this.SetConfigEdited();
	    }
	    public int AddIfNewWpGrp(string name)
	    {
		    int retval = this.mGrps.AddIfNewWpGrp(name);
		    // Only a non-negative result from mGrps marks the config edited.
		    if (retval >= 0){
			    SetConfigEdited();
		    }
		    return retval;
	    }
	    public bool IsWpGrp(string name)
	    {
		    return this.mGrps.IsWpGrp(name);
	    }
	    public string[] GetWpGrpNames()
	    {
		    return this.mGrps.GetWpGrpNames();
	    }
	    public void DeleteWpGrp(string name)
	    {
		    // Removes the group from memory only; its file is removed separately, through
		    // DeleteConfigWpGrp or SaveConfigWpGrp.
		    this.mGrps.DeleteWpGrp(name);
		    this.SetConfigEdited();
	    }
	    public string GetWpGrpName(int index)
	    {
		    return mGrps.GetWpGrpName(index);
	    }
	    public void MoveGroupName(int srcindex, int dstindex)
	    {
		    int retval = this.mGrps.MoveGroupName(srcindex, dstindex);
		    // Only a positive result from mGrps marks the config edited.
		    if (retval > 0){	// move exchange
			    this.SetConfigEdited();
		    }
	    }

	    /// <summary>
	    /// Group names become part of file names of the form basefname.grpname.xml, so each
	    /// character that is invalid in a file name becomes '_': for example, "a/b" becomes "a_b".
	    /// </summary>
	    public string RepairGrpName(string name)
	    {
		    string retstr = name;
		    char[] badchars = Path.GetInvalidFileNameChars();
		    foreach(char c in badchars){
			    retstr = retstr.Replace(c, '_');
		    }
		    return retstr;
	    }

#endregion WPLIST_IF

#region CONFIG_XML_IF

	    /////////////////////////////////////////
	    // serializer as member function
	    
	    private string Font_serializeToString(Font font)
	    {
		    // A null font gives a null VALUE, which Font_deserialize reads back as null.
		    if (font == null){
			    return null;
		    }
		    // font support xml serialize but return string only
		    TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
		    // Uses the Font type converter's text form, the same form that Font_deserialize parses
		    // back.
		    return converter.ConvertToString(font);
	    }
	    private Font Font_deserialize(string str, Font default_font)
	    {
		    // Null or empty text yields null rather than default_font; default_font is returned
		    // only when conversion throws.
		    if (str == "" || str == null){
			    return null;
		    }
		    try{
			    TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
			    return (Font)converter.ConvertFromString(str);
		    }catch(Exception){
			    return default_font;
		    }
	    }
	    /// color serialize
	    private string Color_serializeToString(Color color)
	    {
		    TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));
		    // Uses the Color type converter's text form, which Color_deserialize parses back.
		    return converter.ConvertToString(color);
	    }
	    private Color Color_deserialize(string str, Color default_color)
	    {
		    try{
			    TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));
			    // Any conversion failure, including bad text, returns default_color instead of
			    // throwing.
			    return (Color)converter.ConvertFromString(str);
		    }catch(Exception){
			    return default_color;
		    }
	    }

	    // read xml without resolving dtd or external entities
	    private void ReadXmlSafe(DataSet ds, TextReader reader)
	    {
		    XmlReaderSettings settings = new XmlReaderSettings();
		    // With DTD processing prohibited, a document that contains a DTD raises XmlException
		    // instead of being parsed.
		    settings.DtdProcessing = DtdProcessing.Prohibit;
		    // A null resolver keeps the reader from fetching any external resource.
		    settings.XmlResolver = null;
		    using (XmlReader xmlReader = XmlReader.Create(reader, settings)){
			    // Without a schema, ReadXml infers every column as a string, which is why the
			    // callers cast cell values to string.
			    ds.ReadXml(xmlReader);
		    }
	    }

	    // private member function
	    private int GetRowInt(DataRow row, string name, int val_ifnull)
	    {
		    // A missing value yields val_ifnull, and so does non-numeric text: for example, "x"
		    // with a fallback of 5 returns 5.
		    if (row.IsNull(name)){
			    return val_ifnull;
		    }

		    try{
			    // The cast holds because inferred columns contain strings.
			    string str = (string)row[name];
			    int val = int.Parse(str);
			    return val;
		    }catch(FormatException){
			    return val_ifnull;
		    }
	    }
	    private double GetRowDouble(DataRow row, string name, double val_ifnull)
	    {
		    // Same pattern as GetRowInt: null or unparsable text yields val_ifnull.
		    if (row.IsNull(name)){
			    return val_ifnull;
		    }

		    try{
			    string str = (string)row[name];
			    double val = double.Parse(str);
			    return val;
		    }catch(FormatException){
			    return val_ifnull;
		    }
	    }

	    private bool GetRowBool(DataRow row, string name, bool val_ifnull)
	    {
		    // Same pattern: null or text other than true or false, in any case, yields val_ifnull.
		    if (row.IsNull(name)){
			    return val_ifnull;
		    }

		    try{
			    string str = (string)row[name];
			    bool val = bool.Parse(str);
			    return val;
		    }catch(FormatException){
			    return val_ifnull;
		    }
	    }

	    private string GetRowString(DataRow row, string name, string val_ifnull)
	    {
		    // Only null is replaced; an empty string comes back as "".
		    if (row.IsNull(name)){
			    return val_ifnull;
		    }
		    return (string)row[name];
	    }
	    // config : timer
	    public int LoadConfigTimer(string fname)
	    {
		    // Returns -1 for a missing file and 0 after applying the file; nothing is changed in
		    // either failure case.
		    if (!File.Exists(fname)){
			    return -1;
		    }
		    DataSet data = new DataSet("WPConfig");

		    try{
			    // The file is read as UTF-8, the same encoding SaveConfigTimer writes.
			    using (StreamReader reader = new StreamReader(fname, Encoding.GetEncoding(ConfigEncodingName))){
				    ReadXmlSafe(data, reader);
			    }
		    }catch(Exception ex){
			    // Any read or parse failure is logged and aborts before any setting is applied.
			    MsgBoxLog.ShowLine(MsgBoxLog.Level.Error, "Error {0}", ex.ToString());
			    return -1;
		    }


		    DataTable tbl;
		    // Each table is optional; a table missing from the file leaves its settings at their
		    // current values.
		    tbl = data.Tables["Timer"];

		    if (tbl != null){
			    // configdump
			    foreach(DataRow row in tbl.Rows){
				    // set in row["Name"/"VALUE"]
				    string rowName = (string)row["NAME"];
				    if (rowName == "TimerFlg"){
					    // These setters mark the config edited, but ClearConfigEdited at the end
					    // resets that, so loaded values read as unedited.
					    TimerFlg = GetRowBool(row, "VALUE", false);
				    }else if (rowName == "TimerPeriodStr"){
					    // Going through the property also recomputes TimePeriodValue from the
					    // stored text.
					    TimerPeriodStr = GetRowString(row, "VALUE", "1");
				    }else if (rowName == "SelwpCode"){
					    SelwpCode = GetRowInt(row, "VALUE", 0);
				    }else if (rowName == "SelwpOrder"){
					    SelwpOrder= GetRowInt(row, "VALUE", 0);
				    }else if (rowName == "MinimizeStart"){
					    MinimizeStart = GetRowBool(row, "VALUE", false);
				    }else if (rowName == "ChgWhenStart"){
					    ChgWhenStart = GetRowBool(row, "VALUE", false);
				    }else if (rowName == "WpGrpName"){
					    if (!row.IsNull("VALUE")){
						    string wpgrpname = (string)row["VALUE"];
						    if (wpgrpname != null && wpgrpname != ""){
							    // Registers each saved group name, so that LoadConfigWpList later
							    // finds and reads that group's path file; null or empty names are
							    // skipped.
							    AddIfNewWpGrp(wpgrpname);
						    }
					    }
				    }else if (rowName == "CurWpGrpname"){
					    string str_curwpgrpname = null;
					    if (!row.IsNull("VALUE")){
						    str_curwpgrpname = (string)row["VALUE"];
					    }
					    if (str_curwpgrpname != null && str_curwpgrpname != ""){
						    // Calls mGrps directly, and an empty value falls back to the default
						    // group name.
						    mGrps.setCurrentWpGrpName(str_curwpgrpname);
					    }else{
						    mGrps.setCurrentWpGrpName(WPGroups.defaultGrpName);
					    }
				    }else if (rowName == "Sel1Grpname"){
					    if (row.IsNull("VALUE")){
						    // A missing value clears the single-group choice, so selection falls
						    // back to the default group.
						    this.Sel1Grpname = null;
					    }else{
						    string str_sel1grpname = (string)row["VALUE"];
						    this.Sel1Grpname = str_sel1grpname;
					    }
				    }else if (rowName == "WeekGrpnames"){
					    string str_weekgrpname = null;
					    if (row.IsNull("VALUE")){
						    str_weekgrpname = null;
					    }else{
						    str_weekgrpname = (string)row["VALUE"];
					    }
					    // KEY holds the weekday slot; a missing KEY, or one that is unparsable or
					    // outside 0 to 7, leaves every slot unchanged.
					    if (!row.IsNull("KEY")){
						    int index = GetRowInt(row, "KEY", -1); 
						    if (index >= 0 && index < mWeekGrpnames.Length){
							    mWeekGrpnames[index] = str_weekgrpname;
						    }
					    }
				    }else if (rowName == "TmGrps"){
					    string str_tmgrp = (string)row["VALUE"];
					    // The VALUE holds the nested XML written by TmGrps_serializeToString.
					    this.TmGrps_deserialize(str_tmgrp);
				    }else if (rowName == "InitDir"){
					    if (!row.IsNull("VALUE")){
						    // Assigned to the field, since the InitDirectory setter would not mark
						    // anything edited either.
						    mInitDir = (string)row["VALUE"];
					    }
				    }else if (rowName == "FindSubDirectory"){
					    if (!row.IsNull("VALUE")){
						    mFindSubDirectory = GetRowBool(row, "VALUE", true);
					    }
				    }else if (rowName == "FindMaxDepth"){
					    if (!row.IsNull("VALUE")){
						    // Written to the field directly, so the file cache is not cleared as
						    // SetWPFindMaxDepth would do.
						    mFindMaxDepth= GetRowInt(row, "VALUE", 5);
					    }
				    }else if (rowName == "ExtMethod_ChgBmpInEffect"){
					    if (!row.IsNull("VALUE")){
						    this.mWallParams.ExtMethod_ChgBmpInEffect = GetRowInt(row, "VALUE", 0);
					    }
				    }else if (rowName == "InterpolationMode"){
					    if (!row.IsNull("VALUE")){
						    int val = GetRowInt(row, "VALUE", -1);
						    // Accepts 0 to HighQualityBicubic (7), which excludes
						    // InterpolationMode.Invalid (-1) and any larger number; out-of-range
						    // values keep the current mode.
						    if (val >= 0 && val <= (int)InterpolationMode.HighQualityBicubic){
							    this.mWallParams.SetInterpolationMode((InterpolationMode)val);
						    }
					    }
				    }else if (rowName == "StopBusyFlg"){
					    if (!row.IsNull("VALUE")){
						    mStopBusyFlg= GetRowBool(row, "VALUE", false);
					    }
				    }else if (rowName == "StopBusyValue"){
					    if (!row.IsNull("VALUE")){
						    // Written to the field, bypassing the StopBusyValue setter's change
						    // check.
						    mStopBusyValue= GetRowDouble(row, "VALUE", 80);
					    }
				    }else if (rowName == "UseHolydayFile"){
					    if (!row.IsNull("VALUE")){
						    // Written to the field, so mChangeHolydayFile is not raised; that flag
						    // already starts true before the first SetupHolydaysIfChanged.
						    mUseHolydayFile= GetRowBool(row, "VALUE", false);
					    }
				    }else if (rowName == "DrawToWorkingArea"){
					    if (!row.IsNull("VALUE")){
						    this.mWallParams.DrawToWorkingArea= GetRowBool(row, "VALUE", true);
					    }
				    }
			    }
		    }

		    // config : calendar
		    DataTable tblCalendar;
		    // Calendar display settings; every color row has its own fallback for text that does
		    // not convert.
		    tblCalendar = data.Tables["Calendar"];

		    if (tblCalendar != null){
			    // configdump
			    foreach(DataRow row in tblCalendar.Rows){
				    // set in row["Name"/"VALUE"]
				    string rowName = (string)row["NAME"];
				    if (rowName == "ShowCalendar"){
					    // A missing value shows the calendar, since the fallback here is true.
					    mWallParams.ShowCalenderFlg = GetRowBool(row, "VALUE", true);
				    }else if (rowName == "ColorDay"){
					    if (!row.IsNull("VALUE")){
						    mWallParams.ColorDay = Color_deserialize((string)row["VALUE"]
								 , Color.FromArgb(255, 233, 233, 233));
					    }
				    }else if (rowName == "ColorShadow"){
					    if (!row.IsNull("VALUE")){
						    mWallParams.ColorShadow = Color_deserialize((string)row["VALUE"]
								 , Color.FromArgb(255, 0, 0, 64));
					    }
				    }else if (rowName == "ColorSat"){
					    if (!row.IsNull("VALUE")){
						    mWallParams.ColorSat = Color_deserialize((string)row["VALUE"]
								 , Color.Aqua);
					    }
				    }else if (rowName == "ColorHolyday"){
					    if (!row.IsNull("VALUE")){
						    mWallParams.ColorHolyday = Color_deserialize((string)row["VALUE"]
								 , Color.FromArgb(255, 255, 40, 46));
					    }
				    }else if (rowName == "ColorOtherday"){
					    if (!row.IsNull("VALUE")){
						    mWallParams.ColorOtherday = Color_deserialize((string)row["VALUE"]
								 , Color.DimGray);
					    }
				    }else if (rowName == "ColorTodayFrame"){
					    if (!row.IsNull("VALUE")){
						    mWallParams.ColorTodayFrame = Color_deserialize((string)row["VALUE"]
								 , Color.FromArgb(255, 128, 64, 0));
					    }
				    }else if (rowName == "BgColorToday"){
					    if (!row.IsNull("VALUE")){
						    mWallParams.BgColorToday = Color_deserialize((string)row["VALUE"]
								 , Color.Maroon);
					    }
				    }else if (rowName == "BaseFont"){
					    if (row.IsNull("VALUE")){
						    // A missing font is stored as null.
						    mWallParams.BaseFont = null;	// no change
					    }else{
						    string str = (string)row["VALUE"];
						    // ***** insufficient font info
						    mWallParams.BaseFont = Font_deserialize(str, null);
					    }
				    }else if (rowName == "CalendarRect"){
					    if (row.IsNull("VALUE")){
						    // A missing rectangle is replaced by a fresh one at 0,0 sized 168 by
						    // 168 with a 1280 by 720 reference area and left-top anchoring.
						    mWallParams.CalendarRect = new SelRectParam(0, 0, 168, 168, 1280, 720, SelRectParam.PosCode.Code_LT);
					    }else{
						    string str = (string)row["VALUE"];
						    // Otherwise the text is parsed into the existing rectangle object.
						    mWallParams.CalendarRect.SetValueByString(str);
					    }
				    }
			    }
		    }

		    // config : v1photov2filmparam

		    if (WallParams.VersionViewParams <= 101){
				// The layout of the view table depends on the static WallParams.VersionViewParams.
				// Up to 101, values fill WPVwPrmsA1 fields through bool.Parse and int.Parse
				// directly, with no fallback value, unlike the GetRowBool calls in the other
				// branch.
				DataTable tblViewParams;
				tblViewParams = data.Tables["WPViewParams"];

				if (tblViewParams != null){
					WPVwPrmsA1 prms = mWallParams.RefWPVwPrmsA1();
					foreach(DataRow row in tblViewParams.Rows){
						// set in row["Name"/"VALUE"]
						string rowName = (string)row["NAME"];

						if (rowName == "viewcenter"){
							prms.viewcenter = bool.Parse((string)row["VALUE"]);
						}else if (rowName == "viewtile"){
							prms.viewtile = bool.Parse((string)row["VALUE"]);
						}else if (rowName == "viewfilm"){
							prms.viewfilm = bool.Parse((string)row["VALUE"]);
						}else if (rowName == "v2photo"){
							prms.v2photo = bool.Parse((string)row["VALUE"]);
						}else if (rowName == "v2film"){
							prms.v2film = bool.Parse((string)row["VALUE"]);
						}else if (rowName == "veffemboss"){
							prms.veffemboss = bool.Parse((string)row["VALUE"]);
						}else if (rowName == "veffgray"){
							prms.veffgray = bool.Parse((string)row["VALUE"]);
						}else if (rowName == "veffsepia"){
							prms.veffsepia = bool.Parse((string)row["VALUE"]);
						}else if (rowName == "veffsharp"){
							prms.veffsharp = bool.Parse((string)row["VALUE"]);
						}else if (rowName == "veffsmooth"){
							prms.veffsmooth = bool.Parse((string)row["VALUE"]);
						}else if (rowName == "vallrandom"){
							prms.vallrandom = bool.Parse((string)row["VALUE"]);
						}else if (rowName == "LastAlphaColorFlg"){
							mWallParams.LastAlphaColorFlg = bool.Parse((string)row["VALUE"]);
						}else if (rowName == "LastAlphaColorWP"){
							mWallParams.LastAlphaColorWP = Color_deserialize((string)row["VALUE"],
																			 Color.FromArgb(96, 0,0,0));
						}else if (rowName == "WP_BGColorType"){
							mWallParams.WP_BGColorType = int.Parse((string)row["VALUE"]);
						}else if (rowName == "WP_BGColor"){
							mWallParams.WP_BGColor = Color_deserialize((string)row["VALUE"],
																	   Color.FromArgb(255, 0,0,0));
						}
					}
				}
		    }else{
				DataTable tblViewParams;
				// From 102 on, each view flag is set by name on WPViewParams, with a per-flag
				// fallback when the VALUE is missing or unparsable.
				tblViewParams = data.Tables["WPViewParams"];

				if (tblViewParams != null){
					WPViewParams prms = this.WPViewParams;
					foreach(DataRow row in tblViewParams.Rows){
						// set in row["Name"/"VALUE"]
						string rowName = (string)row["NAME"];

						if (rowName == "viewcenter"){
							// Center and tile views default to enabled, film views default to
							// disabled, and effects default to disabled.
							prms.setEnableFlgOfRun("viewcenter", GetRowBool(row, "VALUE", true));
						}else if (rowName == "viewtile"){
							prms.setEnableFlgOfRun("viewtile", GetRowBool(row, "VALUE", true));
						}else if (rowName == "viewfilm"){
							prms.setEnableFlgOfRun("viewfilm", GetRowBool(row, "VALUE", false));
						}else if (rowName == "viewroundFade"){
							prms.setEnableFlgOfRun("viewroundFade", GetRowBool(row, "VALUE", true));
						}else if (rowName == "v2photo"){
							prms.setEnableFlgOfRun("v2photo", GetRowBool(row, "VALUE", true));
						}else if (rowName == "v2film"){
							prms.setEnableFlgOfRun("v2film", GetRowBool(row, "VALUE", false));
						}else if (rowName == "v2roundFade"){
							prms.setEnableFlgOfRun("v2roundFade", GetRowBool(row, "VALUE", true));
						}else if (rowName == "veffemboss"){
							prms.setEnableFlgOfRun("veffemboss", GetRowBool(row, "VALUE", false));
						}else if (rowName == "veffgray"){
							prms.setEnableFlgOfRun("veffgray", GetRowBool(row, "VALUE", false));
						}else if (rowName == "veffsepia"){
							prms.setEnableFlgOfRun("veffsepia", GetRowBool(row, "VALUE", false));
						}else if (rowName == "veffsharp"){
							prms.setEnableFlgOfRun("veffsharp", GetRowBool(row, "VALUE", false));
						}else if (rowName == "veffsmooth"){
							prms.setEnableFlgOfRun("veffsmooth", GetRowBool(row, "VALUE", false));
						}else if (rowName == "vallrandom"){
							prms.setEnableFlgOfRun("vallrandom", GetRowBool(row, "VALUE", false));
						}else if (rowName == "LastAlphaColorFlg"){
							mWallParams.LastAlphaColorFlg = GetRowBool(row, "VALUE", true);
						}else if (rowName == "LastAlphaColorWP"){
							mWallParams.LastAlphaColorWP = Color_deserialize((string)row["VALUE"],
																			 Color.FromArgb(96, 0,0,0));
						}else if (rowName == "WP_BGColorType"){
							mWallParams.WP_BGColorType = GetRowInt(row, "VALUE", 0);
						}else if (rowName == "WP_BGColor"){
							mWallParams.WP_BGColor = Color_deserialize((string)row["VALUE"],
																	   Color.FromArgb(255, 0,0,0));
						}
					}
				}
		    }

		    // File-extension settings exist only from 102 on, matching what SaveConfigTimer
		    // writes.
		    if (WallParams.VersionViewParams >= 102){
				// config : file ext
				DataTable tblFileExt = data.Tables["FileExt"];

				if (tblFileExt != null){
					// configdump
					foreach(DataRow row in tblFileExt.Rows){
						// set in row["Name"/"VALUE"]
						string rowName = (string)row["NAME"];
						if (rowName == "UseMovie"){
							if (!row.IsNull("VALUE")){
								// UseMovie is a static on WPFileNameExt, so this value is shared
								// by every Config instance.
								this.UseMovie = GetRowBool(row, "VALUE", false);
							}
						}else if (rowName == "MovieExt"){
							// KEY holds the extension and VALUE its enabled flag. A row without
							// VALUE enables the extension, while a VALUE that does not parse
							// disables it.
							string ext = null;
							if (!row.IsNull("KEY")){
								ext = (string)row["KEY"];
							}
							bool flg = true;
							if (!row.IsNull("VALUE")){
								flg = GetRowBool(row, "VALUE", false);
							}
							// Rows without an extension are skipped.
							if (ext != null){
								this.AddMovieExt(ext, flg);
							}
						}else if (rowName == "PictExt"){
							string ext = null;
							if (!row.IsNull("KEY")){
								ext = (string)row["KEY"];
							}
							bool flg = true;
							if (!row.IsNull("VALUE")){
								flg = GetRowBool(row, "VALUE", false);
							}
							if (ext != null){
								this.AddPictExt(ext, flg);
							}
						}
					}
				}
		    }
		    // Clears the edit marks raised by the setters above, so a freshly loaded config
		    // reports no edits.
		    ClearConfigEdited();
		    // Reached only when the file was read; a missing table still counts as success.
		    return 0;
	    }

	    /// <summary>
	    /// Appends one NAME/VALUE row; KEY is left unset. The return value is always 0.
	    /// </summary>
	    private int addConfigRow(DataTable tbl, string name, object value)
	    {
		    DataRow row = tbl.NewRow();
		    row["NAME"] = name;
		    row["VALUE"] = value;
		    tbl.Rows.Add(row);
		    return 0;
	    }
	    /// <summary>
	    /// Appends a row that also sets KEY, for settings stored as indexed lists.
	    /// </summary>
	    private int addConfigRow3(DataTable tbl, string name, object key, object value)
	    {
		    DataRow row = tbl.NewRow();
		    row["NAME"] = name;
		    row["KEY"] = key;
		    row["VALUE"] = value;
		    tbl.Rows.Add(row);
		    return 0;
	    }
	    // config save
	    public int SaveConfigTimer(string fname)
	    {
		    // Writes every main setting to fname in the table layout that LoadConfigTimer reads,
		    // and returns 0 whether or not the write succeeded.
		    MsgBoxLog.ShowLine(MsgBoxLog.Level.Log, "save Config to " + fname);

		    DataSet data = new DataSet("WPConfig");
		   	DataTable tbl;
		    // Columns are added without a type, so every value is stored and written as text.
		    tbl = data.Tables.Add("Timer");
		    tbl.Columns.Add("NAME");
		    tbl.Columns.Add("KEY");
		    tbl.Columns.Add("VALUE");

		    // column for type string typed value
		    addConfigRow(tbl, "TimerFlg", TimerFlg);
		    addConfigRow(tbl, "TimerPeriodStr", TimerPeriodStr);
		    addConfigRow(tbl, "MinimizeStart", MinimizeStart);
		    addConfigRow(tbl, "ChgWhenStart", ChgWhenStart);
		    addConfigRow(tbl, "SelwpCode", SelwpCode);
		    addConfigRow(tbl, "SelwpOrder", SelwpOrder);
		    // InitDir is written only when set; on load, a missing row leaves mInitDir unchanged.
		    if (this.mInitDir != null && this.mInitDir != ""){
				    addConfigRow(tbl, "InitDir", mInitDir);
		    }
		    addConfigRow(tbl, "FindSubDirectory", mFindSubDirectory);
		    addConfigRow(tbl, "FindMaxDepth", mFindMaxDepth);

		    // db regist

		    addConfigRow(tbl, "CurWpGrpname", mGrps.getCurrentWpGrpName());
		    addConfigRow(tbl, "Sel1Grpname", Sel1Grpname);

		    // saveing WeekGrpname array
		    for(int i = 0; i < mWeekGrpnames.Length; i++){
			    // All eight weekday slots are written with their index in KEY, including empty
			    // ones.
			    addConfigRow3(tbl, "WeekGrpnames", i, mWeekGrpnames[i]);
		    }

		    // The loader has no branch for this name, so the count is written but not read back.
		    addConfigRow(tbl, "NumTmGrps", mTmGrps.Length);
		    // The time slots travel as one nested XML string in a single VALUE.
		    addConfigRow(tbl, "TmGrps", TmGrps_serializeToString());

		    addConfigRow(tbl, "ExtMethod_ChgBmpInEffect", ExtMethod_ChgBmpInEffect);

		    addConfigRow(tbl, "InterpolationMode", (int)this.mWallParams.InterpolationMode);
		    addConfigRow(tbl, "StopBusyFlg", mStopBusyFlg);
		    addConfigRow(tbl, "StopBusyValue", mStopBusyValue);
		    addConfigRow(tbl, "UseHolydayFile", mUseHolydayFile);

		    addConfigRow(tbl, "DrawToWorkingArea", this.mWallParams.DrawToWorkingArea);

		    // saving WPList
		    string[] grpnames = this.mGrps.GetWpGrpNames();
		    if (grpnames != null){
			    for(int i = 0; i < grpnames.Length; i++){
				    DataRow row = tbl.NewRow();
				    row["NAME"] = "WpGrpName";
				    row["KEY"] = i;
				    row["VALUE"] = grpnames[i];
				    tbl.Rows.Add(row);
			    }
		    }

		    // calendar object
		    DataTable tblCalendar;
		    // Calendar settings go in their own table, which the loader reads by the name
		    // "Calendar".
		    tblCalendar = data.Tables.Add("Calendar");
		    tblCalendar.Columns.Add("NAME");
		    tblCalendar.Columns.Add("KEY");
		    tblCalendar.Columns.Add("VALUE");

		    // bool
		    addConfigRow(tblCalendar, "ShowCalendar", mWallParams.ShowCalenderFlg);
		    // color
		    addConfigRow(tblCalendar, "ColorDay", Color_serializeToString(mWallParams.ColorDay));
		    addConfigRow(tblCalendar, "ColorShadow", Color_serializeToString(mWallParams.ColorShadow));
		    addConfigRow(tblCalendar, "ColorSat", Color_serializeToString(mWallParams.ColorSat));
		    addConfigRow(tblCalendar, "ColorHolyday", Color_serializeToString(mWallParams.ColorHolyday));
		    addConfigRow(tblCalendar, "ColorOtherday", Color_serializeToString(mWallParams.ColorOtherday));
		    addConfigRow(tblCalendar, "ColorTodayFrame", Color_serializeToString(mWallParams.ColorTodayFrame));
		    addConfigRow(tblCalendar, "BgColorToday", Color_serializeToString(mWallParams.BgColorToday));
		    // A null font is stored as a null VALUE.
		    addConfigRow(tblCalendar, "BaseFont", Font_serializeToString(mWallParams.BaseFont));
		    // The rectangle is written in the text form that SetValueByString parses on load.
		    addConfigRow(tblCalendar, "CalendarRect", mWallParams.CalendarRect.GetValueString());

		    // v1photov2film
		    if (WallParams.VersionViewParams <= 101){
				if (mWallParams.RefWPVwPrmsA1() != null){
					DataTable tblViewParams;
					tblViewParams = data.Tables.Add("WPViewParams");
					tblViewParams.Columns.Add("NAME");
					tblViewParams.Columns.Add("KEY");
					tblViewParams.Columns.Add("VALUE");

					WPVwPrmsA1 prms = mWallParams.RefWPVwPrmsA1();

					addConfigRow(tblViewParams, "viewcenter", prms.viewcenter);
					addConfigRow(tblViewParams, "viewtile", prms.viewtile);
					addConfigRow(tblViewParams, "viewfilm", prms.viewfilm);
					addConfigRow(tblViewParams, "v2photo", prms.v2photo);
					addConfigRow(tblViewParams, "v2film", prms.v2film);
					addConfigRow(tblViewParams, "veffemboss", prms.veffemboss);
					addConfigRow(tblViewParams, "veffgray", prms.veffgray);
					addConfigRow(tblViewParams, "veffsepia", prms.veffsepia);
					addConfigRow(tblViewParams, "veffsharp", prms.veffsharp);
					addConfigRow(tblViewParams, "veffsmooth", prms.veffsmooth);
					addConfigRow(tblViewParams, "vallrandom", prms.vallrandom);
					addConfigRow(tblViewParams, "LastAlphaColorFlg", mWallParams.LastAlphaColorFlg);
					addConfigRow(tblViewParams, "LastAlphaColorWP", Color_serializeToString(mWallParams.LastAlphaColorWP));

					addConfigRow(tblViewParams, "WP_BGColorType", mWallParams.WP_BGColorType);
					addConfigRow(tblViewParams, "WP_BGColor", Color_serializeToString(mWallParams.WP_BGColor));
				}
		    }else{
				WPViewParams prms = this.WPViewParams;
				// v2photo v2film
				if (prms != null){
					DataTable tblViewParams;
					tblViewParams = data.Tables.Add("WPViewParams");
					tblViewParams.Columns.Add("NAME");
					tblViewParams.Columns.Add("KEY");
					tblViewParams.Columns.Add("VALUE");

					addConfigRow(tblViewParams, "viewcenter", prms.getEnableFlgOfRun("viewcenter"));
					addConfigRow(tblViewParams, "viewtile", prms.getEnableFlgOfRun("viewtile"));
					addConfigRow(tblViewParams, "viewfilm", prms.getEnableFlgOfRun("viewfilm"));
					addConfigRow(tblViewParams, "viewroundFade", prms.getEnableFlgOfRun("viewroundFade"));
					addConfigRow(tblViewParams, "v2photo", prms.getEnableFlgOfRun("v2photo"));
					addConfigRow(tblViewParams, "v2film", prms.getEnableFlgOfRun("v2film"));
					addConfigRow(tblViewParams, "v2roundFade", prms.getEnableFlgOfRun("v2roundFade"));
					addConfigRow(tblViewParams, "veffemboss", prms.getEnableFlgOfRun("veffemboss"));
					addConfigRow(tblViewParams, "veffgray", prms.getEnableFlgOfRun("veffgray"));
					addConfigRow(tblViewParams, "veffsepia", prms.getEnableFlgOfRun("veffsepia"));
					addConfigRow(tblViewParams, "veffsharp", prms.getEnableFlgOfRun("veffsharp"));
					addConfigRow(tblViewParams, "veffsmooth", prms.getEnableFlgOfRun("veffsmooth"));
					addConfigRow(tblViewParams, "vallrandom", prms.getEnableFlgOfRun("vallrandom"));
					addConfigRow(tblViewParams, "LastAlphaColorFlg", mWallParams.LastAlphaColorFlg);
					addConfigRow(tblViewParams, "LastAlphaColorWP", Color_serializeToString(mWallParams.LastAlphaColorWP));

					addConfigRow(tblViewParams, "WP_BGColorType", mWallParams.WP_BGColorType);
					addConfigRow(tblViewParams, "WP_BGColor", Color_serializeToString(mWallParams.WP_BGColor));
				}
		    }

		    // The FileExt table is written only from 102 on; the extension rows themselves come
		    // from WPFileNameExt.
		    if (WallParams.VersionViewParams >= 102){
				// file ext
				DataTable tblExt;
				tblExt = data.Tables.Add("FileExt");
				tblExt.Columns.Add("NAME");
				tblExt.Columns.Add("KEY");
				tblExt.Columns.Add("VALUE");

				addConfigRow(tblExt, "UseMovie", this.UseMovie);
				addSavePictExt(tblExt);
				addSaveMovieExt(tblExt);
		    }

		    // write Xml
		    try{
			    // Overwrites any existing file, using the same UTF-8 encoding the loader expects.
			    using (StreamWriter writer = new StreamWriter(fname, false, Encoding.GetEncoding(ConfigEncodingName))){
				    data.WriteXml(writer);
			    }
		    }catch(IOException ex){
			    // Only IOException is caught and logged. The edit flag is not cleared here.
			    MsgBoxLog.ShowLine(MsgBoxLog.Level.Error, "Error {0}", ex.Message);
		    }
		    return 0;
	    }

	    // config : WpGrp
	    public int LoadConfigWpList(string basefname)
	    {
		    // basefname + grpname + .xml
		    string defaultGrpname = "Default";
		    bool isDefaultGrpname = false;
		    // Depends on LoadConfigTimer having registered the group names first.
		    string[] grpnames = this.GetWpGrpNames();
		    if (grpnames != null){
			    foreach (string name in grpnames)
			    {
				    this.LoadConfigWpGrp(basefname, name);
				    if (name == defaultGrpname){
					    isDefaultGrpname = true;
				    }
			    }
		    }
		    if (!isDefaultGrpname){
			    // Tried even when "Default" is missing from the group list, so its paths always
			    // come back if its file exists.
			    this.LoadConfigWpGrp(basefname, defaultGrpname);
		    }
		    this.ClearWpListEdited();
		    return 0;
	    }

	    /// <summary>
	    /// The file name is basefname + "." + grpname + ".xml": for example, "wp" and "Sun" give
	    /// "wp.Sun.xml".
	    /// </summary>
	    private int LoadConfigWpGrp(string basefname, string grpname)
	    {
		    // basefname + grpname + .xml
		    string fname = basefname + "." + grpname + ".xml";

		    if (!File.Exists(fname)){
			    // A missing file is normal for a group that was never saved, so it returns 0.
			    return 0;	// no entry (return noerr)
		    }

		    DataSet data = new DataSet("WpList");

		    try{
			    StreamReader reader = new StreamReader(fname, Encoding.GetEncoding(ConfigEncodingName));
			    ReadXmlSafe(data, reader);
			    reader.Close();
		    }catch(IOException ex){
			    MsgBoxLog.ShowLine(MsgBoxLog.Level.Error, "Error {0}", ex.ToString());
			    return -1;
		    }


		    DataTable tbl;
		    // A file without a "WpList" table leaves the group untouched.
		    tbl = data.Tables["WpList"];

		    if (tbl != null) {
			    // The list comes from mGrps.GetNewWpGrp, and each PATHNAME is appended in file
			    // order.
			    WPGroups.WPList wpLst = mGrps.GetNewWpGrp(grpname);
			    foreach (DataRow row in tbl.Rows) {
				    string pathname = (string)row["PATHNAME"];
				    // 旧方式は、カレントディレクトリを削る方式だったが廃止(200-10)
				    wpLst.Add(pathname);
			    }
			    // Clears the change mark that the Add calls raised, so a just-loaded list is not
			    // saved again needlessly.
			    wpLst.ClearChanged();
		    }
		    return 0;
	    }

		// [200-11]
		public int LoadConfigWpListIndexState(string basefname)
		{
			// Reads the saved position of every group from the single file basefname +
			// "_IndexState.xml"; returns 0 for a missing file and -1 on IOException.
			string fname = this.WpListIndexStateFileName(basefname);

			if (!File.Exists(fname)){
				return 0;	// no entry (return noerr)
			}

			DataSet data = new DataSet("WpList");

			try{
			    StreamReader reader = new StreamReader(fname, Encoding.GetEncoding(ConfigEncodingName));
			    ReadXmlSafe(data, reader);
			    reader.Close();
			}catch(IOException ex){
				MsgBoxLog.ShowLine(MsgBoxLog.Level.Error, "Error {0}", ex.ToString());
				return -1;
			}


			DataTable tbl;
			tbl = data.Tables["WpListIndexState"];

			if (tbl != null) {
				foreach (DataRow row in tbl.Rows) {
					string type = (string)row["NAME"];
					// "IndexState"
					if (type == "IndexState"){
						// Rows without GRPNAME are skipped.
						if (!row.IsNull("GRPNAME")) {
							string grpname = (string)row["GRPNAME"];
							WPListIndexState indexState = new WPListIndexState();

							// Each numeric field falls back to 0 when missing or unparsable.
							indexState.Index = this.GetRowInt(row, "INDEX", 0);
							indexState.Count = this.GetRowInt(row, "COUNT", 0);
							indexState.NumFiles = this.GetRowInt(row, "NUMFILES", 0);
							indexState.SubPos = this.GetRowDouble(row, "SUBPOS", 0);

							// set in class
							WPGroups.WPList wpLst = mGrps.getWpGrp(grpname);
							// Rows naming a group for which getWpGrp yields null are ignored, so
							// LoadConfigTimer must register groups first.
							if (wpLst != null){
								// this state readed from file
								wpLst.SavedCurIndexState = indexState;
								// clear result of indexstate this function changed indexstate of CurIndexState
								wpLst.ClearChangedIndexState();
							}
						}
					}
				}
			}
			return 0;
		}

	    public bool IsChangedWpGrp()
	    {
		    return mGrps.IsChangedWpGrp();
	    }
		// IsAccessIndexState
		public bool IsChangedWpListIndexState()
		{
			return mGrps.IsChangedWpGrpIndexState();
		}

	    /// <summary>
	    /// Saves one path file per group, and saves "Default" even when it is not in the list. The
	    /// return value reflects only that extra default save; otherwise it is 0.
	    /// </summary>
	    public int SaveConfigWpList(string basefname)
	    {
		    string defaultGrpname = "Default";
		    bool isDefaultGrpname = false;
		    string[] grpnames = this.GetWpGrpNames();
		    if (grpnames != null){
			    foreach (string name in grpnames)
			    {
				    this.SaveConfigWpGrp(basefname, name);
				    if (name == defaultGrpname){
					    isDefaultGrpname = true;
				    }
			    }
		    }

		    // save default alway
		    if (!isDefaultGrpname) {
			    // If getWpGrp yields null for "Default", SaveConfigWpGrp deletes its file and this
			    // returns -1.
			    return this.SaveConfigWpGrp(basefname, defaultGrpname);
		    }

		    return 0;
	    }

	    public int SaveConfigWpGrp(string basefname, string grpname)
	    {
		    string fname = basefname + "." + grpname + ".xml";
		    WPGroups.WPList wpLst = mGrps.getWpGrp(grpname);
		    // A group that no longer exists has its file deleted instead, and the call returns -1.
		    if (wpLst == null) {
			    MsgBoxLog.ShowLine(MsgBoxLog.Level.Log, "Delete WpList " + fname);
			    File.Delete(fname);
			    return -1;
		    }
		    MsgBoxLog.ShowLine(MsgBoxLog.Level.Log, "save WpList to " + fname);

		    DataSet data = new DataSet("WpList");
		   	DataTable tbl;
		    tbl = data.Tables.Add("WpList");
		    tbl.Columns.Add("PATHNAME");

		    // fill path name
		    for (int count = 0; count < wpLst.Count; count++){
				DataRow row = tbl.NewRow();
				row["PATHNAME"] = wpLst.getPathName(count);
				tbl.Rows.Add(row);
			}
		    try{
				// Overwrites the file; an IOException is logged but still returns 0.
				StreamWriter writer = new StreamWriter(fname, false, Encoding.GetEncoding(ConfigEncodingName));
				data.WriteXml(writer);
				writer.Close();
			}catch(IOException ex){
				MsgBoxLog.ShowLine(MsgBoxLog.Level.Error, "Error {0}", ex.Message);
			}
		    return 0;
	    }

		public int DeleteConfigWpGrp(string basefname, string grpname)
		{
			// Uses the same name pattern as LoadConfigWpGrp and SaveConfigWpGrp.
			string fname = basefname + "." + grpname + ".xml";
			MsgBoxLog.ShowLine(MsgBoxLog.Level.Log, "remove WpList file from " + fname);
			File.Delete(fname);
			return 0;
		}

		// [200-11]
		private string WpListIndexStateFileName(string basefname)
		{
			// For example, "wp" gives "wp_IndexState.xml", which does not match the "wp.*.xml"
			// group pattern, so uninstall deletes it separately.
			return basefname + "_IndexState.xml";
		}


		/// <summary>
		/// Columns hold the values as text; LoadConfigWpListIndexState parses them back with
		/// GetRowInt and GetRowDouble.
		/// </summary>
		private void AddRowIndexState(DataTable tbl, string grpname, WPListIndexState indexState)
		{
			DataRow row = tbl.NewRow();
			row["NAME"] = "IndexState";
			row["GRPNAME"] = grpname;

			row["INDEX"] = indexState.Index;
			row["COUNT"] = indexState.Count;
			row["NUMFILES"] = indexState.NumFiles;
			row["SUBPOS"] = indexState.SubPos;

			tbl.Rows.Add(row);
		}

		/// <returns></returns>
	    /// [200-11]
	    /// WpListで選択している画像数は上限を決めていないので、それ
	    /// に合わせて記録数はDataTableにすることにする。
	    /// 一度記録されたデータリストは更新前のものが記録したままとし、
	    /// 永続と真の現在のIndexStateの識別はDefault以外では考えないこと。
	    /// 
	    /// 理由：
	    /// WPGroupを識別して記録するのがベストだがWPGroup名に合せた新規識別情報が必要となる
	    /// また、Default名もDefaultとWPGroup名の2つが同時を見せることになり、一貫性が無くなり
	    /// 以前の状態を保持しないほうがいいのでは、と感じるだけなんで。
	    /// 
		public int SaveConfigWpListIndexState(string basefname)
		{
			// Writes one row per existing group, using SavedCurIndexState rather than the current
			// position, and adds "Default" when it is not among the names.
			string fname = this.WpListIndexStateFileName(basefname);

			DataSet data = new DataSet("WpList");
			DataTable tbl;
			tbl = data.Tables.Add("WpListIndexState");
			tbl.Columns.Add("NAME");
			tbl.Columns.Add("GRPNAME");
			tbl.Columns.Add("INDEX");
			tbl.Columns.Add("COUNT");
			tbl.Columns.Add("NUMFILES");
			tbl.Columns.Add("SUBPOS");

		    string defaultGrpname = "Default";
		    bool isDefaultGrpname = false;
		    string[] grpnames = this.GetWpGrpNames();
		    if (grpnames != null){
			    foreach (string name in grpnames)
			    {
					if (name == defaultGrpname){
						isDefaultGrpname = true;
					}
					// 保存は事前に判るので
					WPGroups.WPList wpLst = mGrps.getWpGrp(name);
					// ここではSavedを出力するのがベター
	 				if (wpLst != null){
						// Groups for which getWpGrp yields null are left out of the file.
						AddRowIndexState(tbl, name, wpLst.SavedCurIndexState);
					}
			    }
		    }

		    if (!isDefaultGrpname){
				WPGroups.WPList wpLst = mGrps.getWpGrp(defaultGrpname);
				// ここではSavedを出力するのがベター
 				if (wpLst != null){
					AddRowIndexState(tbl, defaultGrpname, wpLst.SavedCurIndexState);
				}
		    }

			// The write overwrites the file; an IOException is logged and still returns 0.
			try{
				StreamWriter writer = new StreamWriter(fname, false, Encoding.GetEncoding(ConfigEncodingName));
				data.WriteXml(writer);
				writer.Close();
			}catch(IOException ex){
				MsgBoxLog.ShowLine(MsgBoxLog.Level.Error, "Error {0}", ex.Message);
			}
			return 0;
		}

		// 削除メソッド．アンインストール時に実行
		// パスがページされなければ削除しない
		// ファイル名が適正でないのならば削除しない

		// 確認をして削除を行うべき項目
		/// <param name="basepath">削除ベースパス</param>
		/// <param name="filename">削除するファイル名（xmlファイルは確認）</param>
		/// <param name="grpbasename">グループ名ベースファイル名</param>
		/// <param name="bmpfilname">キャッシュしているだろうファイル</param>
		/// <param name="config0">削除するファイル名（確認）</param>
		/// <returns></returns>

		public int DeleteConfigForUninstall(Form parent, string basepath, string filename, string grpbasename, string bmpfilname,
				string config0)
		{
			// Each guard rejects null, empty or "*.*" before any deletion takes place, and returns
			// -1.
			if (basepath == null || basepath == "" || basepath == "*.*"){
				// not allowed for all files delete
				return -1;
			}
			if (filename == null || filename == "" || filename == "*.*"){
				// not allowed for all files delete
				return -1;
			}
			if (grpbasename == null || grpbasename == "" || grpbasename == "*.*"){
				// not allowed for all files delete
				return -1;
			}


			// confirm and delete
			if (config0 != null){
				// config0 is resolved against basepath and, when the file exists, is deleted on
				// the path that runs without a prompt.
				string config0path = Path.Combine(basepath, config0);
				if (File.Exists(config0path)){
					bool flgConfigon0 = false;

					if (flgConfigon0){
						if (MsgBoxOkCancel.Show(parent, "保存場所を指定した定義ファイルを削除しますか？", "確認", false) == DialogResult.OK){
						    Console.WriteLine("Delete " + config0path);
							File.Delete(config0path);
						}
					      
					}else{
					    Console.WriteLine("Delete " + config0path);
						File.Delete(config0path);
					}
				}
			}

			// absolute delete
			// filename
			try{
			    // The main file is deleted only if its name contains ".xml".
			    if (filename.Contains(".xml")){
					string nameconfig = Path.Combine(basepath, filename);
					if (File.Exists(nameconfig)){
					    Console.WriteLine("Delete " + nameconfig);
						File.Delete(nameconfig);
					}
				}

				// grpxml
				string[] files = Directory.GetFiles(basepath, grpbasename + ".*.xml");
				foreach(string file in files){
				    Console.WriteLine("Delete " + file);
					File.Delete(file);
				}

				// bmpfilname
				if (bmpfilname != null && bmpfilname.Contains(".bmp")){
					string nameconfig = Path.Combine(basepath, bmpfilname);
					if (File.Exists(nameconfig)){
					    Console.WriteLine("Delete " + nameconfig);
						File.Delete(nameconfig);
					}
				}
				// indexstate
				string indexfile = this.WpListIndexStateFileName(Path.Combine(basepath, grpbasename));
				if (indexfile != null){
					if (indexfile != "" && !indexfile.Contains("*.*")){
						if (File.Exists(indexfile)){
						    Console.WriteLine("Delete " + indexfile);
							File.Delete(indexfile);
						}
					}
				}

				// holiday
				string holydayfile = Path.Combine(basepath, this.HolydayFileName());
				if (holydayfile != null){
					if (holydayfile != "" && !holydayfile.Contains("*.*")){
						if (File.Exists(holydayfile)){
						    Console.WriteLine("Delete " + holydayfile);
							File.Delete(holydayfile);
						}
					}
				}
			}catch(Exception){
				// Any failure in this block returns 0 and leaves the edit flags set.
				return 0; //errend
			}
			// After a full deletion, every edit flag is cleared, so nothing is saved again on
			// exit.
			this.ClearConfigEdited();
			this.ClearWpListEdited();
			this.ClearWpListIndexStateEdited();
			// Returns 1 only when every deletion step finished.
			return 1; // success
		}

#endregion CONFIG_XML_IF

#region LOGIC

	    ///////////////////////////////////////////////////

	    private DateTime GetNowDateTime()
	    {
		    // The current time comes from the wall parameters, so SetNowDateTime can move the
		    // selection clock.
		    return mWallParams.GetNowDateTime();
	    }
	    public void SetNowDateTime(DateTime tm)
	    {
		    mWallParams.SetNowDateTime(tm);
	    }

	    /// <summary>
	    /// タスクタイマ処理起床時に呼び出され，
	    /// システム時間や設定などに応じてリストを選び出す
	    /// </summary>
	    /// <returns></returns>
	    public WPGroups.WPList SelectWpListByMethod()
	    {
		    // Weekday mode: Sunday is 0 and Saturday is 6, as DayOfWeek numbers them.
		    if (SelwpCode == (int)SelwpCodeType.Selwp_Week){
			    DateTime tm = GetNowDateTime();
			    int dayofw = (int)tm.DayOfWeek;	// 0~6

			    // holydays alloc index[7] for other holydays
			    if ( mWallParams.IsAnyHolyday(tm.Year, tm.Month, tm.Day) ){
				    dayofw = 7;
			    }
			    string grpname = this.WeekGrpname(dayofw);
			    // An empty or null slot falls back to the default group.
			    if (grpname == null || grpname == ""){
				    return mGrps.getWpGrp(WPGroups.defaultGrpName);
			    }else{
				    return mGrps.getWpGrp(grpname);
			    }
		    }else if (SelwpCode == (int)SelwpCodeType.Selwp_Time){
			    // Hour mode picks the enabled slot with the latest start hour not after the
			    // current hour.
			    DateTime tm = GetNowDateTime();
			    int hour = tm.Hour;


			    // search TmGroupe near start time without overed current time
			    SortedList<int, string> sortedTmGrp = new SortedList<int, string>();
			    // Enabled slots are keyed by start hour. A TimeStr that does not parse counts as
			    // hour 0, and two slots with the same hour leave the later slot's group.
			    for (int i = 0; i < mTmGrps.Length; i++){
					if (mTmGrps[i].UseFlg){
				    	int val;
				    	try{
							val = int.Parse(mTmGrps[i].TimeStr);
				    	}catch(Exception){
							val = 0;
				    	}
						sortedTmGrp[val] = mTmGrps[i].Grpname;
					}
				}

				// With keys 6 and 18: at hour 10, key 18 is the first above 10, so index 0 (hour
				// 6) wins. At hour 3, key 6 is already above 3, so the index wraps to the last
				// key, 18. At hour 20, no key is above 20, so the last key stays.
				int nearOrUnderIndex = sortedTmGrp.Count - 1;
			    for (int i = 0; i < sortedTmGrp.Count; i++){
					if (sortedTmGrp.Keys[i] > hour){
						nearOrUnderIndex = i-1; 
						if (nearOrUnderIndex >= 0){
							break;
						}
						nearOrUnderIndex = sortedTmGrp.Count - 1;
						break;	// not/found item
					}
				}

				/////////////////////////
				// if not/found
				string grpname;
				// With no enabled slots the index is -1, and the default group is used.
				if (nearOrUnderIndex < 0){
					grpname = null;
				}else{
					grpname = sortedTmGrp.Values[nearOrUnderIndex];
				}

			    // A chosen slot with an empty group name also falls back to the default group.
			    if (grpname == null || grpname == ""){
				    return mGrps.getWpGrp(WPGroups.defaultGrpName);
			    }else{
				    return mGrps.getWpGrp(grpname);
			    }
		    }else{
			    // SelwpDefault
			    string grpname = this.Sel1Grpname;
			    if (grpname == null || grpname == ""){
				    return mGrps.getWpGrp(WPGroups.defaultGrpName);
			    }else{
				    return mGrps.getWpGrp(grpname);
			    }
		    }
	    }


	    /// <summary>
	    /// DefaultGrpName判定のためのアクセサ
	    /// </summary>
	    /// <param name="name"></param>
	    /// <returns></returns>
	    public bool IsDefaultGrpName(string name)
	    {
		    // Compares exactly with WPGroups.defaultGrpName, with case significant.
		    if (name == WPGroups.defaultGrpName){
			    return true;
		    }
		    return false;
	    }

	    /// <summary>
	    /// カレンダー表示中判定のアクセサ
	    /// </summary>
	    /// <returns></returns>
	    public bool IsShowOtherItem()
	    {
		    // True only while the calendar is shown.
		    if (ShowCalenderFlg){
			    return true;
		    }
		    return false;
	    }
	    /// <summary>
	    ///  Window Wallpaper Timer Task Functions
	    /// </summary>
	    /// <returns></returns>
	    public WallParams GetWallParams()
	    {
		    // Returns the same object this config uses, not a copy.
		    return mWallParams;
	    }
	    // create access method for state
	    public bool ShowCalenderFlg {
		    get{return mWallParams.ShowCalenderFlg;}
		    // The setter does not call SetConfigEdited itself.
		    set{mWallParams.ShowCalenderFlg = value;}
	    }
	    public WPViewParams WPViewParams {
		    // This is the object that LoadConfigTimer and SaveConfigTimer use for the view flags
		    // from version 102 on.
		    get{return mWallParams.ViewParams;}
	    }
	    public WPVwPrmsA1 RefWPVwPrmsA1()
	    {
		    return mWallParams.RefWPVwPrmsA1();
	    }
	    public bool FlgFindSubDirectory {
			    // The property marks the config edited but does not clear the file cache;
			    // SetFlgFindSubDirectory does both on a real change.
			    get { return mFindSubDirectory; }
			    set { mFindSubDirectory = value; SetConfigEdited(); }
	    }
	    public void SetFlgFindSubDirectory(bool flg)
	    {
		    // clear file list if alter depth
		    if (this.mFindSubDirectory != flg){
				// Changing the search mode invalidates cached file lists, so they are cleared
				// before the new value is stored.
				this.ClearAllWPFileCache();
				SetConfigEdited();
		    }
			this.mFindSubDirectory = flg;
	    }
	    public int WPFindMaxDepth{
			    // The property changes the depth without clearing the cache or marking the config
			    // edited.
			    get { return mFindMaxDepth; }
			    set { mFindMaxDepth = value; }
	    }
	    public int GetWPFindMaxDepth()
	    {
		    // A disabled subdirectory search reports depth 0, whatever mFindMaxDepth holds.
		    if (mFindSubDirectory){
				return mFindMaxDepth;
		    }
		    return 0;
	    }
	    public void SetWPFindMaxDepth(int depth)
	    {
		    // clear file list if alter depth
		    if (mFindMaxDepth != depth){
				// A real depth change clears cached file lists and marks the config edited;
				// setting the same depth does neither.
				this.ClearAllWPFileCache();
				SetConfigEdited();
		    }
		    mFindMaxDepth = depth;
	    }

	    public void ClearAllWPFileCache()
	    {
		    mGrps.ClearAllWPFileCache();
	    }

	    public int VersionViewParams {
		    // Reads the static version shared by all WallParams instances.
		    get{return WallParams.VersionViewParams;}
	    }

	    // initialized configuration
	    // this call before work
	    public void SetupFirst()
	    {
			// Must run before the config is loaded, so the view parameter object that the loader
			// fills exists. The test here is exactly 101, while load and save test for at most
			// 101.
			if (this.VersionViewParams == 101){
				mWallParams.SetupWPVwPrmsA1();
			}else{
				this.mWallParams.SetupViewParams();
			}
		    // Sets up holiday data after the view parameters.
		    mWallParams.SetupHolys();
	    }

	    private bool UseMovie{
		    // These members forward to the static WPFileNameExt, so extension settings are shared
		    // across instances.
		    get {return WPFileNameExt.UseMovie;}
		    set {WPFileNameExt.UseMovie = value;}
	    }
	    private void AddMovieExt(string ext, bool flg)
	    {
		    WPFileNameExt.AddMovieExt(ext, flg);
	    }
	    private void AddPictExt(string ext, bool flg)
	    {
		    WPFileNameExt.AddPictExt(ext, flg);
	    }
	    private void addSaveMovieExt(DataTable exttbl)
	    {
		    // The extension tables write their own rows into the FileExt table that
		    // SaveConfigTimer passes in.
		    WPFileNameExt.addSaveMovieExt(exttbl);
	    }
	    private void addSavePictExt(DataTable exttbl)
	    {
		    WPFileNameExt.addSavePictExt(exttbl);
	    }
		public int ExtMethod_ChgBmpInEffect{
			get {return mWallParams.ExtMethod_ChgBmpInEffect;}
			// Always marks the config edited, even when the value is unchanged.
			set {SetConfigEdited(); mWallParams.ExtMethod_ChgBmpInEffect = value;}
		}
		public InterpolationMode GetInterpolationMode()
		{
			return this.mWallParams.InterpolationMode;
		}
		public void SetInterpolationMode(InterpolationMode mode)
		{
			// Marks the config edited only on a real change, but always passes the mode to the
			// wall parameters.
			if (mWallParams.InterpolationMode != mode){
				SetConfigEdited();
			}
			mWallParams.SetInterpolationMode(mode);
		}
		public bool StopBusyFlg {
			get {return mStopBusyFlg;}
			// Both the edit mark and the assignment happen only on a change.
			set {if (mStopBusyFlg != value) {SetConfigEdited(); mStopBusyFlg = value;}}
		}
		public double StopBusyValue {
			get {return mStopBusyValue;}
			// Compared as exact doubles, so any difference at all counts as a change.
			set {if (mStopBusyValue != value) {SetConfigEdited(); mStopBusyValue = value;}}
		}
		private void SetChangeHolydayFile()
		{
			mChangeHolydayFile = true;
		}
		public bool IsUseHolydayFile{
			get {return mUseHolydayFile;}
			set {
				// A real change marks the config edited and queues a holiday reload for the next
				// SetupHolydaysIfChanged call.
				if (mUseHolydayFile != value) {
					SetConfigEdited();
					SetChangeHolydayFile(); 
					mUseHolydayFile = value;
				}
			}
		}
		public string HolydayFileName()
		{
			// A fixed name; uninstall deletes a file of this name under basepath.
			return "Holydays.txt";
		}
		/// <summary>
		/// The path is always under Program.GetConfigBasePath(), never the install folder.
		/// </summary>
		public string LocalUserHolydayFileName()
		{
		    // ここだけは明示的にインストール場所には記録しない
		    // 書き込み権限がないら
			return Path.Combine(Program.GetConfigBasePath(), this.HolydayFileName());
		}
		/// <summary>
		/// Always returns the per-user path. Both out flags are true when that file exists and both
		/// are false when it does not, so callers must check isexist before reading it.
		/// </summary>
		public string GetCurrentHolydayFileName(out bool isexist, out bool localuser)
		{
			// ローカルユーザーのものがあれば、そっちを使う
			string fname = this.LocalUserHolydayFileName();

			if (File.Exists(fname)){
				localuser = true;
				isexist = true;
				return fname;
			}
			localuser = false;
			isexist = false;
			return fname;
		}
		public void SetNewHolydayFileToLocalUserPath(string fname)
		{
			string newplace = this.LocalUserHolydayFileName();
			// Copying is skipped for a null or empty source and for a source that is already the
			// per-user file.
			if (fname != null && fname != "" && newplace != fname) {
				try{
					// Overwrites any earlier per-user holiday file.
					File.Copy(fname, newplace, true);
				}catch(IOException ex){
					string msg = "error " + ex.ToString();
					MsgBoxOkCancel.Show(null, msg, "error", true);
				}
				// A reload is queued even if the copy failed, so the next SetupHolydaysIfChanged
				// uses whatever file is in place.
				this.SetChangeHolydayFile();
			}
		}
		public void SetupHolydaysIfChanged()
		{
			// Does work only after a change was queued, and clears the queue when done, so
			// repeated calls are cheap.
			if (mChangeHolydayFile){
				// Defaults are restored first, so switching the file off leaves only built-in
				// holidays.
				mWallParams.InitHolydaysByDefaults();
				if (mUseHolydayFile){
					bool isExist;
					bool localUser;
					string fname = this.GetCurrentHolydayFileName(out isExist, out localUser);
					// The file is loaded only when the file option is on and the per-user file
					// exists.
					if (isExist && fname != null){
						mWallParams.LoadHolydayFile(fname);
					}
				}
				mChangeHolydayFile = false;
			}
		}
#endregion LOGIC

	    /////////////////////////////////////////
	    // for TimeSelect configuration
	    public class TmGrpElm {
		    /// <summary>
		    /// One time-slot entry: an enabled flag, a start-hour text and a group name, plus an
		    /// edit flag that IsConfigEdited reads through FlgEdited.
		    /// </summary>
		    private bool mflgEdit = false;
		    private bool mUseFlg = false;
		    private string mTimeStr = "";
		    private string mGrpname = "";

		    public bool UseFlg{
			    get{return mUseFlg;}
			    set{
				    // Each setter raises the edit flag only on a real change; strings are compared
				    // by value.
				    if (mUseFlg != value){
					    mflgEdit = true;
				    }
				    mUseFlg = value;
			    }
		    }
		    public string TimeStr {
			    get{return mTimeStr;}
			    set{
				    if (mTimeStr != value){
					    mflgEdit = true;
				    }
				    mTimeStr = value;
			    }
		    }
		    public string Grpname {
			    get{return mGrpname;}
			    set{
				    if (mGrpname != value){
					    mflgEdit = true;
				    }
				    mGrpname = value;
			    }
		    }
		    /// <summary>
		    /// Read-only; only ClearEdited lowers it, which Config calls through ClearTmGrpsEdited.
		    /// </summary>
		    public bool FlgEdited{
			    get{return mflgEdit;}
		    }
		    public void ClearEdited()
		    {
			    mflgEdit = false;
		    }
	    }

    }
}
