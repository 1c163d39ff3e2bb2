/*
 * Enums and string constants that name choices in the cashier flow: wallet kinds, payment methods,
 * SDK providers, transaction outcomes, request states and screens. Each enum member takes an
 * implicit value from 0 in declaration order. Inserting or reordering a member therefore renumbers
 * the ones after it, which matters wherever these values are stored or compared as integers.
 */
namespace MonoRummy.Model.Cashier
{
    /// <summary>
    /// None is 0, so default(OnlineWalletType) is None.
    /// </summary>
    public enum OnlineWalletType
    {
        None,
        All,
        Paytm,
        Citrus,
        PayU
    }

    public static class PaymentMethods
    {
        /// <summary>
        /// These are display strings with spaces, not codes. As const values they are copied into
        /// calling code at compile time, so callers must be rebuilt after a change.
        /// </summary>
        public const string NETBANKING = "Net Banking";
        public const string CREDITCARD = "Credit Card";
        public const string DEBITCARD = "Debit Card";
    }

    public enum PaymentSDK
    {
        Citrus,
        PayU,
        TechProcess,
        PayTm,
        Freecharge,
        CitrusWallet,
        Mobikwik
    }

    public enum TransactionStatus
    {
        Success,
        Failed
    }

    /// <summary>
    /// NO_REQUEST is 0 in both request enums, so a default value means no request is pending.
    /// GET_PROFILE_INFO is 3 here but 1 in CashierApiState, so the two enums must not be cast into
    /// each other.
    /// </summary>
    public enum GenericApiState
    {
        NO_REQUEST,
        GET_MY_TICKETS_INFO,
        GET_ACCOUNT_INFO,
        GET_PROFILE_INFO,
        UPDATE_MY_PROFILE_INFO
    }

    /// <summary>
    /// NO_SCREEN is 0 and therefore the default screen state.
    /// </summary>
    public enum BankingState
    {
        NO_SCREEN,
        BANKING_HOME,
        BANKING_PROFILE,
        BILLING_SCREEN,
        BUY_CHIPS,
        PAYMENT_METHODS,
        CREDIT_DEBIT,
        NET_BANKING,
        TRANSACTION_PAGE,
        TRANSACTION_RESPONSE_PAGE,
        REDEEM_BILLING,
        REDEEM_HOME,
        REDEEM_ONLINE,
        REDEEM_CHEQUE,
        REDEEM_STATUS,
        BONUS_CODES_INFO,
        SCRATCH_CARD_HOME,
        SCRATCH_CARD_CONFIRM,
        SCRATCH_CARD_SUCCESS,
        PURCHASE_HISTORY,
        REDEEM_HISTORY,
        TDS_HISTORY,
        BONUS_HISTORY
    }

    public enum CashierApiState
    {
        NO_REQUEST,
        GET_PROFILE_INFO,
        UPDATE_MY_PROFILE_INFO,
        MYPROFILE_GET_PROFILE_INFO,
        REDEEM_CHECK_PROFILE,
        REDEEM_UPDATE_MY_PROFILE_INFO,
        REDEEM_CHECK_PROFILE_BILLING,
        REDEEM_MODE_INFO,
        REDEEM_CHEQUE_REQUEST,
        REDEEM_ONLINE_REQUEST,
        GET_BILLING_INFO,
        UPDATE_USER_PROFILE,
        BUY_CHIP_REQUEST,
        PAYMENT_METHOD_REQUEST,
        TECHPROCESS_PAYMENT_METHOD_REQUEST,
        TRANSACTION_STATUS_REQUEST,
        SCRATCH_CARD_MAIN_DETAILS_REQUEST,
        SCRATCH_CARD_MAIN_DETAILS_CONFIRM_REQUEST,

        PURCHASE_HISTORY_INFO,
        REDEEM_HISTORY_INFO,
        REDEEM_PENDING_INFO,
        TDS_HISTORY_INFO,
        BONUS_DEPOSITE_INFO,
        BONUS_OTHER_INFO,

        REDEEM_CANCEL_INFO,
        REDEEM_UPDATE_INFO,
        REDEEM_STATUS_CHECK_PROFILE,
        NEW_PAYMENT_METHOD_REQUEST
    }
}
