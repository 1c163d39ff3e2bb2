/*
 * Defines data carriers whose only behavior is default values. Three classes derive from the
 * SmartFox SerializableSFSType and pair public fields with Java-style get/set methods that read
 * and write those same fields. The rest are plain auto-property bags that tag a payload or a
 * result with a RoomName. MttInfo nests two EntryChipInfo objects, and each holds its chips only
 * as a non-generic IEnumerable, so readers must cast every element themselves. No method checks
 * its input, so any range or null rule has to be kept by the code that fills or reads these
 * objects.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

using Sfs2X.Protocol.Serialization;

namespace mtt
{
	/// <summary>
	/// Fields are public, so the accessor methods below and direct field access change the same
	/// state; no setter adds a check or a conversion.
	/// </summary>
	public class EntryChip : SerializableSFSType {
		public  string type;
		public  int amt;
		public int initAmt;

		/// <summary>
		/// Keep this empty constructor: once the three-argument constructor below exists, C# no
		/// longer supplies a parameterless one, and new EntryChip() would stop compiling.
		/// </summary>
		public EntryChip() {

		}

		/// <summary>
		/// Copies the three values as given. amt and initAmt are separate fields, so a later
		/// setAmt(50) on a chip built with (t, 100, 100) leaves initAmt at 100.
		/// </summary>
		public EntryChip(string type, int amt, int initAmt) {
			this.type = type;
			this.amt = amt;
			this.initAmt = initAmt;
		}

		public  string getType() {
			return type;
		}

		public  void setType(string type) {
			this.type = type;
		}

		public  int getAmt() {
			return amt;
		}

		public  void setAmt(int amt) {
			this.amt = amt;
		}

		public  int getInitAmt() {
			return initAmt;
		}

		public  void setInitAmt(int initAmt) {
			this.initAmt = initAmt;
		}
	}

	/// <summary>
	/// entryChips is a non-generic IEnumerable, so its items come out as object and each reader
	/// must cast them. getEntryChips returns null while nothing has been assigned.
	/// </summary>
	public class EntryChipInfo : SerializableSFSType {
		public System.Collections.IEnumerable entryChips;

		public System.Collections.IEnumerable getEntryChips() {
			return entryChips;
		}

		public void setEntryChips(System.Collections.IEnumerable entryChips) {
			this.entryChips = entryChips;
		}
	}

	/// <summary>
	/// This class and the wrapper classes below pair a RoomName with one payload object; the
	/// payload properties stay null until assigned.
	/// </summary>
	public class MttInfoEntity
	{
		
		public string RoomName{get;set;}
		public MttInfo mttInfo{ get; set; }
	}

	public class MttRankInfoEntity
	{
		public string RoomName{get;set;}

		public MttRankInfo mttRankinfo{ get; set; }
	}

	public class MttPrizeInfoEntity
	{
		public string RoomName{get;set;}

		public MttPrizeInfo mttPrizeinfo{ get; set; }
	}

	public class MttTableInfoEntity
	{
		public string RoomName{get;set;}

		public MttTableInfo mttTableinto{ get; set; }
	}
	public class MttAccount
	{
		public string RoomName {
			get; set;
		}
		public bool RegFlag {
			get; set;
		}
	}
	public class MttStatus
	{
		public string RoomName {
			get; set;
		}
		public string Status {
			get; set;
		}
		public bool RegFlag {
			get; set;
		}
	}
	/// <summary>
	/// MttRebuyResponse, MttRegistration and MttResponse declare identical members but share no
	/// base type, so one cannot be passed where another is expected without copying its values.
	/// </summary>
	public class MttRebuyResponse
	{
		public string RoomName {
			get; set;
		}
		public string Message {
			get; set;
		}
		public bool IsReturn {
			get; set;
		}
		public int Code {
			get; set;
		}
	}
	public class MttRegistration
	{
		public string RoomName {
			get; set;
		}
		public string Message {
			get; set;
		}
		public bool IsReturn {
			get; set;
		}
		public int Code {
			get; set;
		}
	}
	public class MttRebuyInfo
	{
		public string RoomName {
			get; set;
		}
		public int RebuyCount {
			get; set;
		}
		public int AddOnCount {
			get; set;
		}
	}
	public class MttResponse
	{
		public string RoomName {
			get; set;
		}
		public string Message {
			get; set;
		}
		public bool IsReturn {
			get; set;
		}
		public int Code {
			get; set;
		}
	}
	public class MttDisable
	{
		public string RoomName {
			get; set;
		}
		public string Message {
			get; set;
		}
		public bool IsDisable {
			get; set;
		}
	}

	public class MttTourneyLevel
	{
		public string RoomName {
			get; set;
		}
		public int TourneyLevel {
			get; set;
		}
	}
	/// <summary>
	/// Every member is a string, including the level and the hand counts, so comparing or adding
	/// them needs parsing first; compared as text, "10" orders before "9".
	/// </summary>
	public class MttTourneyHandLevel
	{
		public string TourneyLevel {
			get; set;
		}
		public string CurrentHand {
			get; set;
		}
		public string NumberOfHand {
			get; set;
		}
		public string TourneyFormat {
			get; set;
		}
	}

	/// <summary>
	/// Holds the tournament settings as public fields, each with a get/set pair, so setters and
	/// direct field writes are interchangeable and neither validates.
	/// </summary>
	public class MttInfo : SerializableSFSType {

		public int rgp;
		public int mxp;
		public int mip;
		public bool isRebuy;
		public EntryChipInfo entryChipInfo;
		public string ltyst;
		public string ltyet;

		public bool disunreg;
		public EntryChipInfo rebuyChipInfo;
		public bool isLateReg;
		public int lateregtime;
		public int minLateReg;
		public bool isPrizeStruc;
		/// <summary>
		/// rgst, rget and mtst start as empty strings rather than null, so reading them before
		/// assignment gives "". ltyst, ltyet and tourneyFormat have no initializer and read null.
		/// </summary>
		public string rgst = "";
		public string rget = "";
    public string mtst = "";
		public bool finalAddon;
		/// <summary>
		/// maxRebuys and maxAddons start at -1 instead of int's default 0, so consumers must allow
		/// for -1 when nothing has assigned them.
		/// </summary>
		public int maxRebuys = -1;
		public int maxAddons = -1;
		public int rebuyTime;
		public int addonTime;
		public int addonThreshold;
		public int bigBlindMultiple;
		public int finalAddonAmt;
		/// <summary>
		/// tourneyLevel starts at 1, not 0. tourneyLevelInfo has no accessor pair and is reachable
		/// only as a field.
		/// </summary>
		public int tourneyLevel = 1;
		public string tourneyFormat;
		public string tourneyLevelInfo = "";

		/// <summary>
		/// noOfRebuy, rebuyUpToLevel, finalRebuyChips, rebuyChips and reBuyThreshold are doubles,
		/// while maxRebuys, rebuyTime and maxReBuySec are ints. For example, noOfRebuy can hold
		/// 2.5, so code that compares it with maxRebuys mixes the two types.
		/// </summary>
		public double noOfRebuy;
		public double rebuyUpToLevel;
		public double finalRebuyChips;
		public bool finalReBuyAllowed;
		public double rebuyChips;
		public double reBuyThreshold;
		public int maxReBuySec;
		public int maxFinalReBuySec;


		public  string getRgst() {
			return rgst;
		}

		public  void setRgst(string rgst) {
			this.rgst = rgst;
		}

		public  string getRget() {
			return rget;
		}

		public  void setRget(string rget) {
			this.rget = rget;
		}

    public  string getMtst() {
      return mtst;
    }

    public  void setMtst(string mtst) {
      this.mtst = mtst;
    }

		public  int getRgp() {
			return rgp;
		}

		public  void setRgp(int rgp) {
			this.rgp = rgp;
		}

		public  int getMxp() {
			return mxp;
		}

		public  void setMxp(int mxp) {
			this.mxp = mxp;
		}

		public  int getMip() {
			return mip;
		}

		public  void setMip(int mip) {
			this.mip = mip;
		}

		public  bool getisRebuy() {
			return isRebuy;
		}

		public  void setisRebuy(bool isRebuy) {
			this.isRebuy = isRebuy;
		}

		public  EntryChipInfo getEntryChipInfo() {
			return entryChipInfo;
		}

		public  void setEntryChipInfo(EntryChipInfo entryChipInfo) {
			this.entryChipInfo = entryChipInfo;
		}

		public  string getLtyst() {
			return ltyst;
		}

		public  void setLtyst(string ltyst) {
			this.ltyst = ltyst;
		}

		public  string getLtyet() {
			return ltyet;
		}

		public  void setLtyet(string ltyet) {
			this.ltyet = ltyet;
		}

		/// <summary>
		/// isDisunreg and getDisunreg both return the same disunreg field, so they always agree.
		/// </summary>
		public  bool isDisunreg() {
			return disunreg;
		}

		public  bool getDisunreg() {
			return disunreg;
		}

		public  void setDisunreg(bool disunreg) {
			this.disunreg = disunreg;
		}

		public  EntryChipInfo getRebuyChipInfo() {
			return rebuyChipInfo;
		}

		public  void setRebuyChipInfo(EntryChipInfo rebuyChipInfo) {
			this.rebuyChipInfo = rebuyChipInfo;
		}

		public  bool getisLateReg() {
			return isLateReg;
		}

		public  void setisLateReg(bool isLateReg) {
			this.isLateReg = isLateReg;
		}

		public  int getLateregtime() {
			return lateregtime;
		}

		public  void setLateregtime(int lateregtime) {
			this.lateregtime = lateregtime;
		}

		public  int getMinLateReg() {
			return minLateReg;
		}

		public  void setMinLateReg(int maxLateReg) {
			this.minLateReg = maxLateReg;
		}

		public  bool getisPrizeStruc() {
			return isPrizeStruc;
		}

		public  void setisPrizeStruc(bool isPrizeStruc) {
			this.isPrizeStruc = isPrizeStruc;
		}

		/// <summary>
		/// The getter for finalAddon is named isFinalAddon, and there is no getFinalAddon, so
		/// search for this name when tracing reads.
		/// </summary>
		public  bool isFinalAddon() {
			return finalAddon;
		}

		public  void setFinalAddon(bool finalAddon) {
			this.finalAddon = finalAddon;
		}

		public  int getMaxRebuys() {
			return maxRebuys;
		}

		public  void setMaxRebuys(int maxRebuys) {
			this.maxRebuys = maxRebuys;
		}

		public  int getMaxAddons() {
			return maxAddons;
		}

		public  void setMaxAddons(int maxAddons) {
			this.maxAddons = maxAddons;
		}

		public  int getRebuyTime() {
			return rebuyTime;
		}

		public  void setRebuyTime(int rebuyTime) {
			this.rebuyTime = rebuyTime;
		}

		public  int getAddonTime() {
			return addonTime;
		}

		public  void setAddonTime(int addonTime) {
			this.addonTime = addonTime;
		}

		public  int getAddonThreshold() {
			return addonThreshold;
		}

		public  void setAddonThreshold(int addonThreshold) {
			this.addonThreshold = addonThreshold;
		}

		public  int getBigBlindMultiple() {
			return bigBlindMultiple;
		}

		public  void setBigBlindMultiple(int bigBlindMultiple) {
			this.bigBlindMultiple = bigBlindMultiple;
		}

		public  int getFinalAddonAmt() {
			return finalAddonAmt;
		}

		public  void setFinalAddonAmt(int finalAddonAmt) {
			this.finalAddonAmt = finalAddonAmt;
		}

		public  string getTourneyFormat() {
			return tourneyFormat;
		}

		public  void setTourneyFormat(string tourneyFormat) {
			this.tourneyFormat = tourneyFormat;
		}

		public  int getTourneyLevel() {
			return tourneyLevel;
		}

		public  void setTourneyLevel(int tourneyLevel) {
			this.tourneyLevel = tourneyLevel;
		}

		public  double getNoOfRebuy() {
			return noOfRebuy;
		}

		public  void setNoOfRebuy(double noOfRebuy) {
			this.noOfRebuy = noOfRebuy;
		}

		public  double getRebuyUpToLevel() {
			return rebuyUpToLevel;
		}

		public  void setRebuyUpToLevel(double rebuyUpToLevel) {
			this.rebuyUpToLevel = rebuyUpToLevel;
		}

		public  double getFinalRebuyChips() {
			return finalRebuyChips;
		}

		public  void setFinalRebuyChips(double finalRebuyChips) {
			this.finalRebuyChips = finalRebuyChips;
		}

		public  bool getFinalReBuyAllowed() {
			return finalReBuyAllowed;
		}

		public  void setFinalReBuyAllowed(bool finalReBuyAllowed) {
			this.finalReBuyAllowed = finalReBuyAllowed;
		}

		public  double getRebuyChips() {
			return rebuyChips;
		}

		public  void setRebuyChips(double rebuyChips) {
			this.rebuyChips = rebuyChips;
		}

		public  double getReBuyThreshold() {
			return reBuyThreshold;
		}

		public  void setReBuyThreshold(double reBuyThreshold) {
			this.reBuyThreshold = reBuyThreshold;
		}

		public  int getMaxReBuySec() {
			return maxReBuySec;
		}

		public  void setMaxReBuySec(int maxReBuySec) {
			this.maxReBuySec = maxReBuySec;
		}

		public  int getMaxFinalReBuySec() {
			return maxFinalReBuySec;
		}

		public  void setMaxFinalReBuySec(int maxFinalReBuySec) {
			this.maxFinalReBuySec = maxFinalReBuySec;
		}



	}

}
