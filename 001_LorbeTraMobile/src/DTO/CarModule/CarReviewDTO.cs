/*
 * One review of a car: who wrote it, their profile image, the rating, the text and the creation
 * time.
 */
using System;

namespace LorbeTra.Mobile.DTO.CarModule
{
    public class CarReviewDTO
    {
        public string Username { get; set; }
        public string ProfileImageUrl { get; set; }
        public double Rating { get; set; }
        public string Review { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
