/*
 * Slow-logging variant of the graph option picker; it differs from FastLoggingPage only in its
 * page name and the page ID given to SetPageID, and leaves all list building and selection
 * handling to LoggingPageBase.
 */
using System.Collections.Generic;
using SelteTec.Classes;
using SelteTec.Classes.Trending;
using SelteTec.Constants.Trending;
using SelteTec.Contracts;
using SelteTec.Data.JsonObjects.Trending;
using SelteTec.Services;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.Trending
{
    public class SlowLoggingPage : LoggingPageBase
    {        
        public SlowLoggingPage (IDetailPageParent myParent, GraphOptionType graphOptionType, string currentGID = null, IList<string> otherGIDs = null) : 
            base("Trending Slow Logging Option", myParent, graphOptionType, currentGID, otherGIDs)
        {
            SetPageID("tr_12", true);
        }
    }
}
