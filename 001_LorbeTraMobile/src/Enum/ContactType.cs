/*
 * Contact channel kinds numbered 1 to 10; the default 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum ContactType
    {
        WhatsApp = 1,
        Wechat = 2,
        Phone = 3,
        Website = 4,
        Email = 5,
        YouTube = 6,
        Instagram = 7,
        Twitter = 8,
        Facebook = 9,
        Map = 10,
    }
}
