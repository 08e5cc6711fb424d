/*
 * Car photo slots numbered 1 to 19 with no gaps; 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum CarPhotoType
    {
        ExteriorFront = 1,
        ExteriorRear = 2,
        ExteriorLeft = 3,
        ExteriorRight = 4,
        InteriorDriver=5,
        InteriorRear=6,
        Optional = 7,
        Dashboard = 8,
        InstrumentPanel = 9,
        Fuel = 10,
        Boot = 11,
        CoverPhoto = 12,
        /// <summary>
        /// Values 13 to 16 are the optional exterior corner shots, placed after CoverPhoto.
        /// </summary>
        ExteriorFrontRightOptional = 13,
        ExteriorFrontLeftOptional = 14,
        ExteriorBackRightOptional = 15,
        ExteriorBackLeftOptional = 16,
        Damaged = 17,
        Meter = 18,
        Windscreen = 19,
    }
}
