/*
 * A voucher's display text, code, discount rules and validity window. IsPencentage flags whether
 * DiscountValue is a percentage or a fixed amount. MaxDiscountValue and MinSpendValue are
 * nullable, so a missing cap or minimum differs from zero.
 */
using System;

namespace LorbeTra.Mobile.DTO.Voucher
{
    public class VoucherDTO
    {
        public int Id { get; set; }
        public string CoverPhotoUrl { get; set; }
        public string? Code { get; set; }
        public decimal DiscountValue { get; set; }
        public bool IsPencentage { get; set; }
        public string Title { get; set; }
        public string ShortDesc { get; set; }
        public string FullDesc { get; set; }
        public decimal? MaxDiscountValue { get; set; }
        public int MaxRedemptionByUser { get; set; }
        public decimal? MinSpendValue { get; set; }
        public string TNC { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
