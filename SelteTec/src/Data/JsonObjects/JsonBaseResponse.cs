using System;

namespace SelteTec.Data.JsonObjects
{
    /// <summary>
    /// Envelope common to every message. JsonLocalReader reads pid through this type before the
    /// concrete page type is known.
    /// </summary>
    public class JsonBaseResponse
    {
        public string c {get;set;} //Command
        public string pid {get;set;} //pageID
        public int f {get;set;} //Flags
        public int rc {get;set;} //ResponseCode
        public JsonErrorData ed {get;set;} //ErrorData
    }

    public class JsonErrorData{
        public string m {get;set;} //Message Experiencing unit issues, possibly unable to target requested unit

    }
}
