/*
 * Card brands and the debit or credit choice for card payments. Unknown and DEBIT are 0, so they
 * are the default values.
 */
namespace MonoRummy.PG
{
    #region Enums

    public enum CardType
    {
        Unknown,
        MasterCard,
        VISA,
        Amex,
        Discover,
        DinersClub,
        JCB,
        enRoute,
        unionpay,
        visaelectron,
        maestro,
        forbrugsforeningen,
        dankort,
        rupay
    }

    public enum CardPaymentType
    {
        DEBIT,
        CREDIT
    }

    #endregion

}
