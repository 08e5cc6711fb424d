/*
 * Payment option ids with explicit, non-sequential values, so each member's number comes from its
 * declaration, not its position; VisaMaster is 2 though listed after PaymentGateway at 3.
 */
namespace LorbeTra.Mobile.Enum.ipay88
{
    public enum iPay88PaymentIdEnum
    {
        /// <summary>
        /// Unknown is 0, the default for an unset value.
        /// </summary>
        Unknown = 0,
        LorbeTraPocket = 1,
        PaymentGateway = 3,
        VisaMaster = 2,
        OnlineBanking = 16,
        Boost = 210,
        Grab = 523,
        MaybankQR = 542,
        ShopeePay = 801,
        TNG = 538,
        Maybank2U = 6,
        AllicanceOnline = 8,
        AmOnline = 10,
        RHBOnline = 14,
        HongLeongOnline = 15,
        CIMBClick = 20,
        PublicBankOnline = 31,
        CreditCardPreAuth = 55,
        BankRakyatInternetBanking = 102,
        AffinOnline = 103,
        BSNOnline = 124,
        BankIslam = 134,
        UOB = 152,
        BankMuamalat = 166,
        OCBC = 167,
        StandardCharteredBank = 168,
        HSBCOnlineBanking = 198
    }
}
