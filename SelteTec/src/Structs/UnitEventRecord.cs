/*
 * Value type for one unit event as listed: IDs, title and type, an integer timestamp alongside
 * preformatted date and time strings, and display flags.
 */
using SelteTec.Constants;

namespace SelteTec.Structs
{
	   public struct UnitEventRecord
    {
        public int EventID { get; set; }

        public int UnitID { get; set; }

        public string Title { get; set; }

        public UnitEventRecordType EventType { get; set; }

        public int TimeStamp { get; set; }

        public string DateString { get; set; }

        public string TimeString { get; set; }

        public string IconImageName { get; set; }

        public bool UnitIDLabelIsVisible { get; set; }

        public bool SelectionEnabled { get; set; }
    }
}
