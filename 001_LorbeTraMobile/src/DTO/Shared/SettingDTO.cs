/*
 * One setting held as a string key and a string value.
 */
namespace LorbeTra.Mobile.DTO.Shared
{
    public class SettingDTO
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
