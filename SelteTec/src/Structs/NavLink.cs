/*
 * One navigation entry. A Static link names a page type, a Dynamic one a page ID. As a struct, it
 * is copied on assignment.
 */
using System;

using SelteTec.Constants;


namespace SelteTec.Structs
{
    public struct NavLink
    {
        public string Title { get; set; }

        public NavLinkType LinkType { get; set; }

        public Type PageClass { get; set; }
        
        public string DynamicPageID { get; set; }

        public string DeviceItemID { get; set; }

        public bool Deactivate { get; set; }

		public bool OpenModally { get; set; }
    }
}
