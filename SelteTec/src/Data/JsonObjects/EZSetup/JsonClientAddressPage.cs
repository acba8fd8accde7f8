using System;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Data.JsonObjects.EZSetup;

namespace SelteTec.Data.JsonObjects.EZSetup
{
    public class JsonClientAddressPage : JsonEZSetupBasePage
    {
        /// <summary>
        /// Names the field that opens in edit mode as soon as the page loads.
        /// </summary>
        public String icid { get; set; } //InitialControlId - so that a specific field can be set to edit mode the moment the page is loaded (i.e. on the system wireless setup SSID needs to be populated setting the field to edit mode - this will also make it easier to know which dataset the control belongs to when coming back with more than one hidden value
    }
}
