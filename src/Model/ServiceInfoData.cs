namespace XtuCLI.Model
{
    /// <summary>
    /// One system information row: Id is the item's name and Data its value, as the window and the
    /// -i system dump show them.
    /// </summary>
    public class ServiceInfoData
    {
        public string Id { get; set; }
        public string Data { get; set; }
        public string AutomationId { get; set; }
    }
}
