/*
 * Insurance providers with explicit values 0 to 27, where Unknown, the default 0, covers unset
 * values.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum InsuranceProvider
    {
        /// <summary>
        /// Because each value is explicit, inserting a provider does not shift the numbers of the
        /// others.
        /// </summary>
        Unknown = 0,
        AIA = 1,
        AIG = 2,
        Affin = 3,
        Allianz = 4,
        AmGeneral = 5,
        Anika = 6,
        BerjayaSompo = 7,
        Chubb = 8,
        Etiqa = 9,
        GreatEastern = 10,
        HSBC = 11,
        HongLeong = 12,
        Kurnia = 13,
        Liberty = 14,
        Lonpac = 15,
        MPI = 16,
        MSIG = 17,
        ThePacific = 18,
        PacificAndOrient = 19,
        Progressive = 20,
        QBE = 21,
        RHB = 22,
        Takaful = 23,
        TakafulIkhlas = 24,
        TokioMarine = 25,
        Tune = 26,
        Zurich = 27,
    }
}
