namespace SelteTec.Data.JsonObjects.System
{
    /// <summary>
    /// Dialog with title t, message m and button text bt.
    /// </summary>
    public class JsonAlertMessage : JsonBaseResponse{
        public string t { get; set; } //Message dialog with custom title buttonText
        public string m { get; set; } //Message Experiencing unit issues, possibly unable to target requested unit
        public string bt { get; set; } //buttonText
    }
}
