namespace SelteTec.Data.JsonObjects
{
    /// <summary>
    /// Same fields as JsonAlertMessage, kept as a separate type so the disconnect notice can be
    /// told apart.
    /// </summary>
    public class JsonUnitWillDisconnectResponse : JsonBaseResponse
    {
        public string t {get;set;} //Message dialog with custom title buttonText Default t = “Disconnect Notice”, m = “The device is about to change status for an upload request”,bt = “Okay”
        public string m {get;set;} //Message Experiencing unit issues, possibly unable to target requested unit
        public string bt {get;set;} //buttonText

    }
}
