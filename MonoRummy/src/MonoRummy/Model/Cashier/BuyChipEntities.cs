using System.Collections.Generic;

namespace MonoRummy.Model.Cashier
{
    /// <summary>
    /// A purchase opened on the server: transaction_history_id names it in the payment that
    /// follows. The limits cap the amount per payment kind.
    /// </summary>
    public class BuyChipEntity : IBuyChipEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string amount { get; set; }
        public int transaction_history_id { get; set; }
        public string noncard_limit { get; set; }
        public string card_limit { get; set; }
        public string bonuscode { get; set; }
        public List<BankList> bank_list { get; set; }
        public string last_payment_mode { get; set; }
        public string last_bank_id { get; set; }
        public string last_card_type { get; set; }
        public List<BonuscodeDetail> bonuscode_details { get; set; }
        public List<PromocodeDetail> promocode_details { get; set; }
    }

    /// <summary>
    /// One bonus a code gives: a flat number of chips, or a percentage per payment kind capped at
    /// max_chips.
    /// </summary>
    public class BonuscodeDetail
    {
        public string chip_type { get; set; }
        public string offer_type { get; set; }
        public string chips { get; set; }
        public string max_chips { get; set; }
        public string cc_offer { get; set; }
        public string dc_offer { get; set; }
        public string net_offer { get; set; }
        public string wallet_offer { get; set; }
        public string wallet_id { get; set; }
    }

    public class PromocodeDetail
    {
        public string amount { get; set; }
        public string ucb_awarded { get; set; }
    }

    /// <summary>
    /// A first purchase, opened without a web token.
    /// </summary>
    public class NewBuyChipsEntity : IBuyChipEntity
    {
        public bool status { get; set; }
        public string amount { get; set; }
        public int transaction_history_id { get; set; }
        public string noncard_limit { get; set; }
    }

    /// <summary>
    /// What a bonus code gives for each of the amounts on offer.
    /// </summary>
    public class BonusCodeDetailsEntity
    {
        public bool status { get; set; }
        public string error { get; set; }
        public BonuscodeDetails bonuscode_details { get; set; }
    }

    public class BonuscodeDetails
    {
        public List<AmountInfo> Amount50 { get; set; }
        public List<AmountInfo> Amount100 { get; set; }
        public List<AmountInfo> Amount200 { get; set; }
        public List<AmountInfo> Amount500 { get; set; }
        public List<AmountInfo> Amount1000 { get; set; }
    }

    public class AmountInfo
    {
        public string chip_type { get; set; }
        public string offer_type { get; set; }
        public string deposit_start { get; set; }
        public string chips { get; set; }
        public string cc_offer { get; set; }
        public string max_chips { get; set; }
    }

    public class BonusCodeListEntity
    {
        public BonusCodeListDetail detail { get; set; }
    }

    public class BonusCodeListDetail
    {
        public string bonus_code { get; set; }
        public string message { get; set; }
        public List<BonusCodeValidity> validity { get; set; }
    }

    public class BonusCodeValidity
    {
        public string valid_to { get; set; }
    }

    /// <summary>
    /// The bonus code offers as an HTML list.
    /// </summary>
    public class BonusCodeInfo
    {
        public bool res_get { get; set; }
        public string page_description { get; set; }
    }

    /// <summary>
    /// A bank or wallet the player can pay with, and its logo url.
    /// </summary>
    public class ImagesList
    {
        public string id { get; set; }
        public string name { get; set; }
        public string image { get; set; }
    }

    /// <summary>
    /// The gateway form for a payment, signed by the server (hash).
    /// </summary>
    public class PaymentEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string txnid { get; set; }
        public string hash { get; set; }
        public string key { get; set; }
        public string action { get; set; }
        public string amount { get; set; }
        public string firstname { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string productinfo { get; set; }
        public string surl { get; set; }
        public string furl { get; set; }
        public string pg_url { get; set; }
        public int citrusCustomParamCount { get; set; }
        public string citrusCustomParamsName1 { get; set; }
        public string citrusCustomParamsValue1 { get; set; }
        public string citrusCustomParamsName2 { get; set; }
        public string citrusCustomParamsValue2 { get; set; }
    }

    /// <summary>
    /// Outcome of a payment. reg_status is set on the device from how the gateway page ended.
    /// </summary>
    public class TransactionResponseEntity
    {
        public string reg_status { get; set; }
        public string status { get; set; }
        public string amount { get; set; }
        public string balance { get; set; }
        public string txnid { get; set; }
        public string txndate { get; set; }
        public string txntime { get; set; }
        public string promo { get; set; }
        public string promo_awarded { get; set; }
        public string freeroll { get; set; }
        public List<Tkt> tkt { get; set; }
    }

    public class Tkt
    {
        public string name { get; set; }
        public string amount { get; set; }
    }

    /// <summary>
    /// A scratch card's bonus, and once claimed the transaction that credited it.
    /// </summary>
    public class ScratchCardEntity
    {
        public bool res_get { get; set; }
        public string status { get; set; }
        public string error { get; set; }
        public string msg { get; set; }
        public string bonus_code { get; set; }
        public string bonus_amount { get; set; }
        public string balance { get; set; }
        public TransactionInfo transaction_info { get; set; }
    }

    public class TransactionInfo
    {
        public string id { get; set; }
        public string modified_on { get; set; }
    }
}
