/*
 * Country list under one header character for grouped lists; the constructor copies the given
 * list, and a null list throws.
 */
using System.Collections.Generic;

namespace LorbeTra.Mobile.ViewModel.User
{
    public class CountryGroup : List<CountryViewModel>
    {
        public string DisplayCharacter { get; set; }

        public CountryGroup(string displayCharacter, List<CountryViewModel> countryList) : base(countryList)
        {
            DisplayCharacter = displayCharacter;
        }
    }
}
