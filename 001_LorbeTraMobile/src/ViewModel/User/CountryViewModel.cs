/*
 * Plain data for one country row; it raises no change notifications, so later edits don't refresh
 * bound views.
 */
namespace LorbeTra.Mobile.ViewModel.User
{
    public class CountryViewModel
    {
        public string CountryName { get; set; }
        public string CountryCode { get; set; }
        public string FirstCharacter { get; set; }
        public bool IsPersonal { get; set; }
        public bool IsAlternative { get; set; }
    }
}
