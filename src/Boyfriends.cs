/*
 * Keeps the in-memory list of boyfriend profiles, writes it to the Boyfriends table and reads it
 * back, and picks profiles by id or by location and charisma. Save writes one row per profile. The
 * list columns are stored as comma-joined text through intListToString, and Load turns them back
 * into lists with stringToIntList. Load fills boyfriendsList, which every lookup then reads, so
 * the lookups see nothing until Load has run.
 */
using System.Collections.Generic;


//this dude's profile list
public class Boyfriends {
    public static List<int> checkPoints = new List<int>(){50400,43200,0};
    /// <summary>
    /// Working set filled by Load. GetBoyfriend, both GetBoyfriendByCriteria overloads and Save all
    /// read this list.
    /// </summary>
    public static List<Boyfriend> boyfriendsList = new List<Boyfriend>();
    /// <summary>
    /// Seed profiles in constructor order: id, name, title, meta, mesh, flirtExp, maxFlirtExp,
    /// charismaRequired, location, rewardIds, flirtCost, flirtRepeat, instantGiftCost,
    /// rewardClaimed, rewardTimer, dlcId. The entries are not sorted by id. Each one starts with
    /// rewardTimer -1, the value the first pass of GetBoyfriendByCriteria(loc, charisma, exclude)
    /// requires.
    /// </summary>
    public static List<Boyfriend> initialBoyfriendsList = new List<Boyfriend>{
		//1
		new Boyfriend(1,"Will","Tennis Player","","BF_tennis_mesh",0,10000,0,new List<int>{1,2},new List<int>{37,26,42},new List<int>{1,300,2},new List<int>{30,20,15},new List<int>{0,79,479},new List<int>{0,0,0}, -1,0),
        //2
		new Boyfriend(2,"Charlie","Student","","BF_normal_mesh",0,10000,0,new List<int>{1,2},new List<int>{52,26,59},new List<int>{1,300,2},new List<int>{30,20,15},new List<int>{0,79,479},new List<int>{0,0,0}, -1,0),
		//3
		new Boyfriend(3,"Sam","Captain","","BF_pilot_mesh",0,10000,0,new List<int>{3,4},new List<int>{50,26,61},new List<int>{1,300,2},new List<int>{30,20,15},new List<int>{0,79,479},new List<int>{0,0,0}, -1,0),
		//8
		new Boyfriend(8,"Rich","Banker","","BF_007_mesh",0,10000,0,new List<int>{3,4},new List<int>{44,26,60},new List<int>{1,300,2},new List<int>{30,20,15},new List<int>{0,79,479},new List<int>{0,0,0}, -1,0),
		//7
		new Boyfriend(7,"Jim","Werewolf","","BF_wolverine_mesh",0,10000,40,new List<int>{1,2},new List<int>{51,29,56},new List<int>{1,300,2},new List<int>{50,34,25},new List<int>{0,79,479},new List<int>{0,0,0}, -1,3),
		//11
		new Boyfriend(11,"Toby","Bear","","BF_Ted_mesh",0,10000,40,new List<int>{1,2},new List<int>{39,29,58},new List<int>{1,300,2},new List<int>{50,34,25},new List<int>{0,79,479},new List<int>{0,0,0}, -1,3),
		//13
		new Boyfriend(13,"Jammy","Chef","","BF_jamie_mesh",0,10000,40,new List<int>{1,2},new List<int>{38,29,55},new List<int>{1,300,2},new List<int>{50,34,25},new List<int>{0,79,479},new List<int>{0,0,0}, -1,3),
		//18
		new Boyfriend(18,"Carl","Hero","","BF_superman_mesh",0,10000,40,new List<int>{3,4},new List<int>{45,29,46},new List<int>{1,300,2},new List<int>{50,34,25},new List<int>{0,79,479},new List<int>{0,0,0}, -1,3),
        //16
		new Boyfriend(16,"Dave","Football Star","","BF_beckham_mesh",0,10000,70,new List<int>{3,4},new List<int>{41,32,47},new List<int>{2,600,4},new List<int>{42,27,20},new List<int>{0,79,479},new List<int>{0,0,0}, -1,3),
		//17
		new Boyfriend(17,"Baby","Pop Star","","BF_justin_mesh",0,10000,70,new List<int>{1,2},new List<int>{40,32,48},new List<int>{2,600,4},new List<int>{42,27,20},new List<int>{0,79,479},new List<int>{0,0,0}, -1,3),
        //19
		new Boyfriend(19,"Thor","Lord of Storms","","BF_thor_mesh",0,10000,70,new List<int>{3,4},new List<int>{49,32,54},new List<int>{2,600,4},new List<int>{42,27,20},new List<int>{0,79,479},new List<int>{0,0,0}, -1,3),
        //20
		new Boyfriend(20,"Toni","Iron Nutcracker","","BF_nut_mesh",0,10000,70,new List<int>{1,2},new List<int>{62,35,63},new List<int>{2,600,4},new List<int>{42,27,20},new List<int>{0,79,479},new List<int>{0,0,0}, -1,3)
        
    };

	public static void Save() {
		// Save does nothing until the database manager reports it is initialized.
		if (!DatabaseManager.SharedManager.IsInitialized) {
			return;
		}
		foreach (Boyfriend boyfriend in boyfriendsList)
		{
			// String columns are quoted after sqlEscape. List columns are quoted comma-joined
			// digits, so every list field must be non-null or intListToString throws.
			List<string> preOpsInsert = new List<string>{"UPDATE Boyfriends SET "+
			"  boyfriendName = '"+sqlEscape(boyfriend.boyfriendName)+"' "+
			",meshName = '"+sqlEscape(boyfriend.meshName)+"' "+
			",title = '"+sqlEscape(boyfriend.title)+"' "+
			",meta = '"+sqlEscape(boyfriend.meta)+"' "+
			",flirtExp = "+boyfriend.flirtExp+" "+
			",flirtExpMax = "+boyfriend.maxFlirtExp+" "+
			",charismaRequired = "+boyfriend.charismaRequired+" "+
			",location = '"+intListToString(boyfriend.location)+"' "+
			",rewardIds = '"+intListToString(boyfriend.rewardIds)+"' "+
			",flirtCost = '"+intListToString(boyfriend.flirtCost)+"' "+
			",flirtRepeat = '"+intListToString(boyfriend.flirtRepeat)+"' "+
			",instantGiftCost = '"+intListToString(boyfriend.instantGiftCost)+"' "+
			",rewardClaimed = '"+intListToString(boyfriend.rewardClaimed)+"' "+
			",rewardTimer = "+boyfriend.rewardTimer+" "+
			",dlcId = "+boyfriend.dlcId+" "+
			"WHERE boyfriendId = "+boyfriend.boyfriendId
			};

			// Holds the same sixteen columns as the UPDATE, in the order of the column list, so
			// that a row written either way carries the same values.
			List<string> fallbackOps = new List<string>{
				"INSERT INTO Boyfriends (" +
				"boyfriendId"+  // 0
				", boyfriendName"+ // 1
				", meshName"+ // 2
				", title"+ // 3
				", meta"+ // 4
				", flirtExp"+ // 5
				", flirtExpMax"+
				", charismaRequired"+
				", location"+
				", rewardIds"+
				", flirtCost"+
				", flirtRepeat"+
				", instantGiftCost"+
				", rewardClaimed"+
				", rewardTimer"+ 
				", dlcId"+
				") VALUES ("
				+boyfriend.boyfriendId + ""+ // 0
				" , '"+sqlEscape(boyfriend.boyfriendName)+"'"+
				" , '"+sqlEscape(boyfriend.meshName)+"'"+
				" , '"+sqlEscape(boyfriend.title)+"'"+
				" , '"+sqlEscape(boyfriend.meta)+"'"+
				" , "+boyfriend.flirtExp+""+
				" , "+boyfriend.maxFlirtExp+""+
				" , "+boyfriend.charismaRequired+""+
				" , '"+intListToString(boyfriend.location)+"'"+
				" , '"+intListToString(boyfriend.rewardIds)+"'" +
				" , '"+intListToString(boyfriend.flirtCost)+"'" +
				" , '"+intListToString(boyfriend.flirtRepeat)+"'" +
				" , '"+intListToString(boyfriend.instantGiftCost)+"'" +
				" , '"+intListToString(boyfriend.rewardClaimed)+"'" +
				" , "+boyfriend.rewardTimer+""+
				" , "+boyfriend.dlcId+""+
				")"
			};

			// All three statements are keyed on boyfriendId, and the SELECT compares it against a
			// quoted value.
			DatabaseManager.SharedManager.UpdateOrInsert("SELECT * FROM Boyfriends WHERE boyfriendId = '" + boyfriend.boyfriendId + "'", preOpsInsert, fallbackOps);
		}
	}

	/// <summary>
	/// Doubles each single quote, so O'Neil becomes O''Neil. A null stays null, and string
	/// concatenation then turns it into an empty value between the quotes.
	/// </summary>
	private static string sqlEscape(string value) {
		if (value == null) {
			return null;
		}
		return value.Replace("'", "''");
	}

	public static void Load() {
		// The list is cleared first so a repeated Load replaces the profiles instead of
		// duplicating them.
		boyfriendsList.Clear();
		SQLiteQuery query = new SQLiteQuery(DatabaseManager.SharedManager.db, "SELECT * FROM Boyfriends");
		while (query.Step())
		{
			// The arguments follow the constructor's order, with title and meta before meshName,
			// not the order of the table columns.
			boyfriendsList.Add(new Boyfriend(query.GetInteger("boyfriendId"), query.GetString("boyfriendName"), query.GetString("title"), query.GetString("meta"), query.GetString("meshName"), query.GetInteger("flirtExp"), query.GetInteger("flirtExpMax"), query.GetInteger("charismaRequired"), stringToIntList(query.GetString("location")), stringToIntList(query.GetString("rewardIds")), stringToIntList(query.GetString("flirtCost")), stringToIntList(query.GetString("flirtRepeat")), stringToIntList(query.GetString("instantGiftCost")), stringToIntList(query.GetString("rewardClaimed")), query.GetInteger("rewardTimer"), query.GetInteger("dlcId")));
		}
		// Releases the query once every row has been stepped through.
		query.Release();
	}

	/// <summary>
	/// Joins the values with commas and no spaces, so {1,300,2} gives "1,300,2" and an empty list
	/// gives an empty string.
	/// </summary>
	public static string intListToString (List<int> list){
		string outString = string.Empty;
		foreach (int value in list)
		{
			// Only the first value meets an empty buffer, because any appended int adds at least
			// one digit.
			if (!outString.Equals(string.Empty)) {
				outString += ",";
			}
			outString = outString + value;
		}
		return outString;
	}

	/// <summary>
	/// Reverses intListToString. A null or empty string gives an empty list, and "1,300,2" gives
	/// {1,300,2}.
	/// </summary>
	public static List<int> stringToIntList(string st){
		List<int> intList = new List<int>();
		if (st == null) {
			return intList;
		}
		if (!st.Equals(string.Empty)) {
			string[] parts = st.Split(',');
			foreach (string value in parts) {
				// A part that fails to parse is logged and skipped, so "1,x,2" gives {1,2} and the
				// list comes back shorter.
				try {
					intList.Add(int.Parse(value));
				} catch (System.Exception ex) {
					Log.Debug(ex);
				}
			}
		}
		return intList;
	}

	/// <summary>
	/// Linear search that returns the first profile with a matching id, or null if there is none.
	/// </summary>
	public static Boyfriend GetBoyfriend(int id){
		foreach (Boyfriend boyfriend in boyfriendsList)
		{
			if (boyfriend.boyfriendId == id) {
				return boyfriend;
			}
		}
		return null;
	}

	/// <summary>
	/// Picks uniformly among profiles that include loc, whose charismaRequired is at most charisma,
	/// whose rewardTimer is -1 and that are not in exclude. The exclude list must be non-null.
	/// </summary>
	public static Boyfriend GetBoyfriendByCriteria(int loc, int charisma, List<Boyfriend> exclude){
		List<Boyfriend> candidates = new List<Boyfriend>();

		foreach (Boyfriend boyfriend in boyfriendsList)
		{
			if (boyfriend.location.Contains(loc) && charisma >= boyfriend.charismaRequired && boyfriend.rewardTimer == -1 && !exclude.Contains(boyfriend)) {
				candidates.Add(boyfriend);
			}
		}
		if (candidates.Count > 0) {
			// The upper bound of UnityEngine.Random.Range for ints is exclusive, so every index
			// from 0 to Count-1 can be chosen.
			return candidates[UnityEngine.Random.Range(0, candidates.Count)];
		}
		// Fallback of 20 random draws that drops the charisma and timer checks but still needs loc
		// and no exclusion. It can return null even when a match exists.
		for (int i = 0; i < 20; i++) {
			Boyfriend bf = boyfriendsList[UnityEngine.Random.Range(0, boyfriendsList.Count)];
			if (!exclude.Contains(bf) && bf.location.Contains(loc)) {
				return bf;
			}
		}
		return null;
	}

	/// <summary>
	/// Picks at random among profiles the charisma allows whose flirtExp is still below
	/// maxFlirtExp. Returns null if none qualify.
	/// </summary>
	public static Boyfriend GetBoyfriendByCriteria(int charisma){
		List<Boyfriend> candidates = new List<Boyfriend>();
		foreach (Boyfriend boyfriend in boyfriendsList)
		{
			if (charisma >= boyfriend.charismaRequired && boyfriend.flirtExp < boyfriend.maxFlirtExp)
			{
				candidates.Add(boyfriend);
			}
		}
		if (candidates.Count > 0) {
			return candidates[UnityEngine.Random.Range(0, candidates.Count)];
		}
		return null;
	}

    public static UnityEngine.Texture2D GetIconOfBoyfriend(Boyfriend bf) {
        UnityEngine.Texture2D tex = null;
        // Resolves a resource path from the id, so id 7 loads "Boyfriends/itemIcon/bf_7_icon". If
        // no such resource exists, Resources.Load returns null and the method returns null.
        tex = (UnityEngine.Texture2D) UnityEngine.Resources.Load("Boyfriends/itemIcon/bf_" + bf.boyfriendId + "_icon");
        return tex;
    }
}

/// <summary>
/// Public data holder for one profile. Save and Load move its fields to and from the table, except
/// iconURL, md5Hash and bundleUrl, which neither touches.
/// </summary>
public class Boyfriend {
     public int boyfriendId;
     public string boyfriendName;
     public string meshName;
     public string title;
     public string meta;
     public int flirtExp;
     public int maxFlirtExp;
     public int charismaRequired;
     public List<int> location;
     public List<int> rewardIds;
     public List<int> flirtCost;
     public List<int> flirtRepeat;
     public List<int> instantGiftCost;
     public List<int> rewardClaimed;
     public int rewardTimer;
     public int dlcId = 0;
     public string iconURL;
     public string md5Hash;
     public string bundleUrl;

        /// <summary>
        /// Sets only the id. The lists stay null and dlcId stays 0, so such an instance cannot go
        /// through Save as is.
        /// </summary>
        public Boyfriend(int pBfId){
            boyfriendId = pBfId;
        }

        /// <summary>
        /// The passed lists are stored as given, so later changes through a caller's reference show
        /// up in this profile.
        /// </summary>
        public Boyfriend(int pBfId, string pBfName, string pTitle, string pMeta, string pMeshName, int pFlirtExp, int pMaxFlirtExp, int pCharismaReq, List<int> pLocation, List<int> pRewards, List<int> pFlirtCost, List<int> pFlirtRepeat, List<int> pInstantGiftCost, List<int> pRewardClaimed, int pTimer, int pDlc) {
            boyfriendId = pBfId;
            boyfriendName = pBfName;
            title = pTitle;
            meta = pMeta;
            meshName = pMeshName;
            flirtExp = pFlirtExp;
            this.maxFlirtExp = pMaxFlirtExp;
            this.charismaRequired = pCharismaReq;       
            this.location = pLocation;
            this.rewardIds = pRewards;
            this.flirtCost = pFlirtCost;
            this.flirtRepeat = pFlirtRepeat;
            this.instantGiftCost = pInstantGiftCost;
            this.rewardClaimed = pRewardClaimed;
            this.rewardTimer = pTimer;
            this.dlcId = pDlc;
        }
}
