using System.Collections.Generic;

namespace MonoRummy.Model.Cashier
{
    // Replies of the web API's cashier calls. res_get is true in every reply the server gives;
    // status is "true" or "false", and error "invalidwebtoken" asks for a new web token.

    public class GenericEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string msg { get; set; }
    }

    public class ServerTokenValidityEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string webToken { get; set; }
    }

    public class StateList
    {
        public string state_id { get; set; }
        public string state_name { get; set; }
    }

    public class BankList
    {
        public string bank_id { get; set; }
        public string bank_name { get; set; }
    }

    /// <summary>
    /// Name and contact the cashier asks for before a first purchase.
    /// </summary>
    public class BillingEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string email { get; set; }
        public string mobile { get; set; }
        public string email_status { get; set; }
        public string mobile_verification { get; set; }
    }

    public class UserProfileEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string msg { get; set; }
    }

    public class UpdateProfileEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string msg { get; set; }
    }

    /// <summary>
    /// The player's profile; dob is "yyyy-MM-dd".
    /// </summary>
    public class ProfileEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string email { get; set; }
        public string gender { get; set; }
        public string dob { get; set; }
        public string mobile { get; set; }
        public string alternate_number { get; set; }
        public string pan_number { get; set; }
        public string pan_verification { get; set; }
        public string callfrom { get; set; }
        public string callto { get; set; }
        public string address { get; set; }
        public string city { get; set; }
        public string pincode { get; set; }
        public string state { get; set; }
        public List<StateList> state_list { get; set; }
        public string country { get; set; }
        public string preferred_number { get; set; }
        public string email_status { get; set; }
        public string mobile_verification { get; set; }
    }

    /// <summary>
    /// The profile form as the player filled it in; empty fields are not sent.
    /// </summary>
    public class UserDataEntity
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string email { get; set; }
        public string gender { get; set; }
        public string birthdate { get; set; }
        public string mobileNo { get; set; }
        public string alternateMobileNo { get; set; }
        public string pan_number { get; set; }
        public string goodTime1 { get; set; }
        public string goodTime2 { get; set; }
        public string address { get; set; }
        public string city { get; set; }
        public string stateId { get; set; }
        public string pincode { get; set; }
        public string country { get; set; }
        public string prefer { get; set; }
    }

    public class CashierTerm
    {
        public string page_description { get; set; }
    }

    public class RedeemTerm
    {
        public string page_description { get; set; }
    }
}
