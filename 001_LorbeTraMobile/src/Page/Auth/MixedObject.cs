namespace LorbeTra.Mobile.Page.Auth
{
    /// <summary>
    /// An item tapped in an auto-complete list; Data.Id is the picked text (a postcode or a state).
    /// </summary>
    public class MixedObject
    {
        public MixedObjectData Data { get; set; }
    }

    public class MixedObjectData
    {
        public string Id { get; set; }
    }
}
