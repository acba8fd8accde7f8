/*
 * Message page whose content mc holds a title t and message text m.
 */
namespace SelteTec.Data.JsonObjects
{
    public class JsonMessagePage : JsonBasePage
    {
        public JsonMessagePageContent mc {get;set;}

    }

    public class JsonMessagePageContent{
        public string t {get;set;}
        public string m {get;set;}
    }
}
