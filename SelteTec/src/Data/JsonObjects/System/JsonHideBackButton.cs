/*
 * Holds only hbb and, unlike the page types, inherits no response fields.
 */
namespace SelteTec.Data.JsonObjects.System
{
    public class JsonHideBackButton
    {
        public bool hbb {get;set;} //hideBackButton
    }
}
