/*
 * Card brands where the default 0, Others, covers cards that are neither Visa nor Master.
 */
using System;

namespace LorbeTra.Mobile.ViewModel.Payment.Enum
{
    public enum CardType
    {
        Others = 0,
        Visa =1,
        Master=2
    }
}
