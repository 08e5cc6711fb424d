/*
 * One key-value tag for a OneSignal player, together with Sub and the player id.
 */
namespace LorbeTra.Mobile.DTO.OneSignal
{
    public class OneSignalTagDTO
    {
        public string Sub { get; set; }
        public string OnesignalPlayerId { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
