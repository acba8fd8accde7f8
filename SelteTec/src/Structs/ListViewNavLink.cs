/*
 * Value type for one navigation row: a page type or dynamic page ID to open, plus display state.
 * It is copied on assignment.
 */
using System;

using SelteTec.Constants;

namespace SelteTec.Structs
{
    public struct ListViewNavLink
    {
		public string Title { get; set; }

		public NavLinkType LinkType { get; set; }

		public Type PageClass { get; set; }

		public string DynamicPageID { get; set; }

		public string DeviceItemID { get; set; }

        public bool OpenModally { get; set; }

		public bool Activated { get; set; }

		public double Opacity { get; set; }
    }
}
