/*
 * Same grouping pattern for country names: a header character over a copied list of items, each
 * holding Id, En and FirstCharacter.
 */
using System.Collections.Generic;

namespace LorbeTra.Mobile.ViewModel.User
{
    public class CountryNameGroup : List<CountryNameViewModel>
    {
        public string DisplayCharacter { get; set; }
        public CountryNameGroup(string displayCharacter, List<CountryNameViewModel> countryList) : base(countryList)
        {
            DisplayCharacter = displayCharacter;
        }
    }

    public class CountryNameViewModel
    {
        public int Id { get; set; }
        public string En { get; set; }
        public string FirstCharacter { get; set; }
    }
}
