using System.Collections.Generic;

namespace MonoRummy.Model.Cashier
{
    /// <summary>
    /// Whether the player may redeem: status "false" with flag "billing" or "incomplete" sends
    /// them to complete their details first.
    /// </summary>
    public class RedeemProfileInfoEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string flag { get; set; }
        public string msg { get; set; }
        public string error { get; set; }
        public string pan_required { get; set; }
        public UserAccInfo user_acc_info { get; set; }
        public UserProfile user_profile { get; set; }
    }

    public class UserAccInfo
    {
        public string deposite { get; set; }
        public string real_chips { get; set; }
        public string promo_chips { get; set; }
    }

    public class UserProfile
    {
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string mobile { get; set; }
        public string mobile_verification { get; set; }
    }

    /// <summary>
    /// What a redemption by bank transfer or cheque needs: the amount, the banks and states to
    /// choose from and the details given last time.
    /// </summary>
    public class RedeemUserEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string msg { get; set; }
        public string amount { get; set; }
        public List<BankList> bank_list { get; set; }
        public List<StateList> state_list { get; set; }
        public UserBankingInfo user_banking_info { get; set; }
    }

    public class UserBankingInfo
    {
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string account_number { get; set; }
        public string branch_name { get; set; }
        public string IFSC { get; set; }
        public string bank_name { get; set; }
        public string account_type { get; set; }
        public string mobile { get; set; }
        public string address { get; set; }
        public string city { get; set; }
        public string pincode { get; set; }
        public string state_id { get; set; }
    }

    public class RedeemChequeEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string msg { get; set; }
    }

    public class RedeemOnlineEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string msg { get; set; }
    }

    public class CancelRedeemEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string msg { get; set; }
    }

    public class UpdateRedeemEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string msg { get; set; }
    }
}
