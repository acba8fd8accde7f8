/*
 * Modal message page whose content reuses the message title and text and adds close button text.
 */
namespace SelteTec.Data.JsonObjects
{
    public class JsonMessageModalPage : JsonBasePage{
        public JsonMessageModalPageContent mc {get;set;}
    }

    public class JsonMessageModalPageContent : JsonMessagePageContent{

        public string cbt {get;set;} //closeButtonText
    }
}
