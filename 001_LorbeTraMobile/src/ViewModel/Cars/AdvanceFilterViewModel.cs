using System.Collections.Generic;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    /// <summary>
    /// Brands and CarTypes start as empty lists, never null. FilterCarViewModel stays null until
    /// assigned.
    /// </summary>
    public class AdvanceFilterViewModel
    {
        /// <summary>
        /// Advance Filter ViewModel
        /// </summary>
        public FilterCarViewModel FilterCarViewModel { get; set; }

        /// <summary>
        /// Brands
        /// </summary>
        public List<string> Brands { get; set; } = new List<string>();

        /// <summary>
        /// Car Types
        /// </summary>
        public List<CarTypeViewModel> CarTypes { get; set; } = new List<CarTypeViewModel>();
    }
}
