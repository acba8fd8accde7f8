/*
 * Command name strings exchanged with the unit, gathered as compile-time constants so senders and
 * handlers share one spelling. Because they are const, their values are copied into each assembly
 * that uses them at compile time, so changing one requires rebuilding those callers. Some values
 * differ from their identifiers, such as RequestNextPage sending next_page.
 */
namespace SelteTec.Constants
{
    public static class JsonCommands
    {
        public const string GetUnitProperties = "get_unit_properties";
        public const string GetPageData = "get_page_data";
        public const string GetPageFooterData = "get_page_footer_data";
        public const string SetControl = "set_control";
        public const string UnitWillDisconnect = "unit_will_disconnect";
        public const string ShowAlertBanner = "show_alert_banner";
        public const string ShowAlert = "show_alert";
        public const string GetEventHistory = "get_event_history";
        public const string GetLiveEvents = "get_live_events";
        public const string GetTrendingHistory = "get_trending_history";
        public const string GetTrendingLiveData = "get_trending_live_data";
        public const string GetTrendingGraphSetupInfo = "get_tr_graph_info";
        public const string GetTrendingGraphDataPoints = "get_tr_graph_data";
        public const string ManualMode = "manual_mode";
        public const string ExitedPage = "exited_page";
        public const string RequestNextPage = "next_page";
        public const string KeepAlive = "keep_alive";
        public const string HideBackButton = "hide_back_button";
        public const string CloseModalWindow = "close_modal";
    }
}
