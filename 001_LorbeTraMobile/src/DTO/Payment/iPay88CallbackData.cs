using System;
using LorbeTra.Mobile.Enum.ipay88;

namespace LorbeTra.Mobile.DTO.Payment
{
    // Reponse Data from Mobile
    public class iPay88CallbackData
    {
        /// <summary>
        /// Amount arrives as text as sent in the gateway callback, so convert it before any
        /// arithmetic.
        /// </summary>
        public IPay88PaymentCallbackAction Action { get; set; }
        public string TransId { get; set; } // Transaction Id
        public string RefNo { get; set; } // iPay88 Reference No
        public string Amount { get; set; } // Amount
        public string Remark { get; set; }
        public string ErrDesc { get; set; }
        public string Result { get; set; }
    }
}
