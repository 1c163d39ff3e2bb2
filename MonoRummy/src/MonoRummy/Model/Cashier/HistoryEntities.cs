using System.Collections.Generic;

namespace MonoRummy.Model.Cashier
{
    public class PurchaseHistoryEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public List<PurchaseSummaryList> purchase_summary_list { get; set; }
    }

    public class PurchaseSummaryList
    {
        public string date { get; set; }
        public string chips { get; set; }
        public string payment_mode { get; set; }
        public string status { get; set; }
    }

    public class RedeemHistoryEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public List<RedeemSummaryList> redeem_summary_list { get; set; }
    }

    public class RedeemSummaryList
    {
        public string date { get; set; }
        public string requested { get; set; }
        public string deducted { get; set; }
        public string chips { get; set; }
        public string redeem_mode { get; set; }
        public string status { get; set; }
    }

    /// <summary>
    /// Redemptions not yet paid, which the player may still change or cancel unless
    /// redeem_block_status says otherwise.
    /// </summary>
    public class PendingRedeemEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string redeem_block_status { get; set; }
        public List<PendingRedeemsList> pending_redeems_list { get; set; }
    }

    public class PendingRedeemsList
    {
        public string date { get; set; }
        public string chips { get; set; }
        public string redeem_id { get; set; }
        public string redeem_mode { get; set; }
    }

    public class TdsHistoryEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public List<TdsSummaryList> tds_summary_list { get; set; }
    }

    public class TdsSummaryList
    {
        public string date { get; set; }
        public string amount { get; set; }
    }

    public class DepositeBonusHistoryEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public List<TransDetailsList> trans_details_list { get; set; }
    }

    public class TransDetailsList
    {
        public string date { get; set; }
        public string chips { get; set; }
        public string bonus_amount { get; set; }
        public string bonus_code { get; set; }
    }

    public class OtherBonusHistoryEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public List<OtherBonusSummaryList> other_bonus_summary_list { get; set; }
    }

    public class OtherBonusSummaryList
    {
        public string date { get; set; }
        public string chips { get; set; }
        public string chip_type { get; set; }
        public string status { get; set; }
    }
}
