/*
 * Declares account holders and gameplay-state holders, none with methods. AccountEntity keeps a
 * flat summary with double amounts. AccountInfoEntity nests snake_case groups for cash, loyalty,
 * freeroll and several per-chip-type balances, nearly all held as strings. Moving values from the
 * nested form into AccountEntity therefore needs parsing that copes with empty or malformed text.
 * The last three classes carry turn and meld timing and a loyalty count as plain properties.
 */
using System.Net.Http;
using Sfs2X.Protocol.Serialization;


namespace rummy
{
	/// <summary>
	/// Amounts are doubles and LoyaltyPoints is an int, unlike the string fields of AccInfoEntity
	/// and LoyaltyInfoEntity. ChipType and Chips form a single type/amount pair, separate from the
	/// per-type properties above them.
	/// </summary>
	public class AccountEntity
	{
		 public string RoomName{ get; set; }
		public double DummyChips{ get; set; }
		public double RealChips{ get; set; }
		public double Freeroll{ get; set; }
		public double VipChips{ get; set; }
		public double VipChipsInPlay{ get; set; }
			public int LoyaltyPoints{ get; set; }
			public double LeftPromoChips{ get; set; }
			public string LoyaltyLevel{ get; set; }

			public string ChipType{ get; set; }
			public double Chips{ get; set; }
	

	}
	/// <summary>
	/// Property names are snake_case, unlike the rest of the code. A deserializer that matches by
	/// name binds only to identically named keys, so renaming a property changes which value it
	/// receives.
	/// </summary>
	public class AccountInfoEntity	{

		
		public AccInfoEntity acc_info { get; set; }


		public VipChipsEntity vip_chips { get; set; }


		public LoyaltyInfoEntity loyalty { get; set; }


		public FreerollInfoEntity freeroll { get; set; }


		public RummyRcb rummy_rcb { get; set; }


		public UserRcbaccInfo user_rcbacc_info { get; set; }


		public IB13 IB_13 { get; set; }


		public LB13 LB_13 { get; set; }


		public IB21 IB_21 { get; set; }


		public LB21 LB_21 { get; set; }


		/// <summary>
		/// msg, status and error are strings and res_get is a bool. Each is set independently, so
		/// nothing here guarantees that they agree.
		/// </summary>
		public string msg { get; set; }


		public string status { get; set; }


		public string error { get; set; }
	   

		public bool res_get { get; set; }

	}

	/// <summary>
	/// Every balance is a string. A value such as real_chips "150.50" must be parsed before
	/// arithmetic, and double.Parse without an explicit culture uses the current culture, which may
	/// not read the dot as a decimal point.
	/// </summary>
	public class AccInfoEntity	{

		public string user_id { get; set; }


		public string deposite { get; set; }


		public string real_chips { get; set; }


		public string real_chips_in_play { get; set; }


		public string dummy_chips { get; set; }


		public string dummy_chips_in_play { get; set; }


		public string promo_chips { get; set; }


		public string promo_chips_awarded { get; set; }


		public string refer_friend_awarded { get; set; }


		public string modified_on { get; set; }


		public string version { get; set; }


		public string old_deposit { get; set; }

	}
	public class UserRcbaccInfo	{

		public string id { get; set; }


		public string user_id { get; set; }


		public string user_name { get; set; }


		public string lock_type { get; set; }


		public string rcb_type { get; set; }


		public string source_name { get; set; }


		public string amount { get; set; }


		public string status { get; set; }


		public string remarks { get; set; }


		/// <summary>
		/// author_id is typed object, so its runtime type is whatever was stored, and readers must
		/// check the type before using it.
		/// </summary>
		public object author_id { get; set; }


		public string password { get; set; }


		public string ip_address { get; set; }


		public string added_on { get; set; }


		public string modified_on { get; set; }


		public string linux_modified_on { get; set; }

	}
	/// <summary>
	/// VipChipsEntity, RummyRcb, IB13, LB13, IB21 and LB21 declare the same eight members, and
	/// FreerollInfoEntity has the same members minus entry_type. They share no base type, so code
	/// that reads chips must handle each class separately.
	/// </summary>
	public class VipChipsEntity	{

		public string id { get; set; }


		public string user_id { get; set; }


		public string chip_type { get; set; }


		public string chips { get; set; }


		public string chips_in_play { get; set; }


		public string version { get; set; }


		public string status { get; set; }


		public object entry_type { get; set; }

	}
	public class LoyaltyInfoEntity	{

		
		public string user_id { get; set; }


		public string total_loyalty_points { get; set; }


		public string current_loyalty_points { get; set; }


		public string unused_loyalty_points { get; set; }


		public string level_id { get; set; }


		public string threshold_date { get; set; }


		public string last_modified { get; set; }


		public string id { get; set; }


		public string level { get; set; }


		public string points_rate { get; set; }


		public string threshold_points { get; set; }

	}
	public class RummyRcb	{

		public string id { get; set; }


		public string user_id { get; set; }


		public string chip_type { get; set; }


		public string chips { get; set; }


		public string chips_in_play { get; set; }


		public string version { get; set; }


		public string status { get; set; }


		public object entry_type { get; set; }

	}
	public class FreerollInfoEntity	{

		
		public string id { get; set; }


		public string user_id { get; set; }


		public string chip_type { get; set; }


		public string chips { get; set; }


		public string chips_in_play { get; set; }


		public string version { get; set; }


		public string status { get; set; }

	}

	/// <summary>
	/// Unlike the snake_case classes, this one mixes lowercase status and message with PascalCase
	/// UserName, Email and MobileNo.
	/// </summary>
	public class UserRecoverAccountInfo	{

		public string status { get; set; }


		public string UserName { get; set; }


		public string Email { get; set; }


		public string MobileNo { get; set; }


		public string message { get; set; }

	}


	public class IB13	{

		public string id { get; set; }


		public string user_id { get; set; }


		public string chip_type { get; set; }


		public string chips { get; set; }


		public string chips_in_play { get; set; }


		public string version { get; set; }


		public string status { get; set; }


		public object entry_type { get; set; }

	}

	public class LB13	{

		public string id { get; set; }


		public string user_id { get; set; }


		public string chip_type { get; set; }


		public string chips { get; set; }


		public string chips_in_play { get; set; }


		public string version { get; set; }


		public string status { get; set; }


		public object entry_type { get; set; }

	}

	public class IB21	{

		public string id { get; set; }


		public string user_id { get; set; }


		public string chip_type { get; set; }


		public string chips { get; set; }


		public string chips_in_play { get; set; }


		public string version { get; set; }


		public string status { get; set; }


		public object entry_type { get; set; }

	}

	public class LB21	{

		public string id { get; set; }


		public string user_id { get; set; }


		public string chip_type { get; set; }


		public string chips { get; set; }


		public string chips_in_play { get; set; }


		public string version { get; set; }


		public string status { get; set; }


		public object entry_type { get; set; }

	}

	/// <summary>
	/// DeclareSeatId and PlayerId are stored separately, so code can find the declaring player by
	/// either one. IsMyTurn is a stored flag, not derived from the ids.
	/// </summary>
	public class DeclareInitEntity
	{
		public int PlayerId { get; set; }
		public int MeldTime { get; set; }
		public int TimeBankLeft { get; set; }
		public bool IsTimeBank { get; set; }
		public int DeclareSeatId { get; set; }
		public bool IsMyTurn { get; set; }
	}

	public class LoyalityEarned
	{
		public int LoyaltyEarned { get; set; }
	}

	/// <summary>
	/// Carries the same kind of timing values as DeclareInitEntity under the TurnTime and TimeBank
	/// names, plus a GameStateKey. The two classes share no base type.
	/// </summary>
	public class MeldEntity
	{
		public int TurnTime { get; set; }
		public int TimeBank { get; set; }
		public bool IsTimeBank { get; set; }
		public int GameStateKey { get; set; }
		public int MeldSeatId { get; set; }
		public int MeldplayerId { get; set; }
	}
}
