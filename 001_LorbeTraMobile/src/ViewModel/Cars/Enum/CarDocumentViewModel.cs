/*
 * Plain holder linking a document URL to its CarDocumentType.
 */
using System;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.ViewModel.Cars.Enum
{
    public class CarDocumentViewModel
    {
        public string Url { get; set; }

        public CarDocumentType CarDocumentType { get; set; } 
    }
}
