/*
 * A service report that Json.NET serialises with explicit key names; note that the Status property
 * is written under the key "SentStatus", not its own name. FaultCode and FaultEventID are
 * integers.
 */
using Newtonsoft.Json;

namespace SelteTec.Data.API
{
    public class ServiceForm
    {
        [JsonProperty("Date")]
        public string Date { get; set; }

        [JsonProperty("ProductName")]
        public string ProductName { get; set; }

        [JsonProperty("SerialNumber")]
        public string SerialNumber { get; set; }

        [JsonProperty("FaultCode")]
        public int FaultCode { get; set; }

        [JsonProperty("FaultTitle")]
        public string FaultTitle { get; set; }

        [JsonProperty("FaultEventID")]
        public int FaultEventID { get; set; }

        [JsonProperty("FaultDescription")]
        public string FaultDescription { get; set; }

        [JsonProperty("AdditionalComments")]
        public string AdditionalComments { get; set; }

        [JsonProperty("TechnicianName")]
        public string TechnicianName { get; set; }

        [JsonProperty("SentStatus")]
        public ServiceFormStatus Status { get; set; }

        /// <summary>
        /// Joins product, serial number, fault title, description, comments, technician and status
        /// with " : ". It leaves out Date, FaultCode and FaultEventID.
        /// </summary>
        public override string ToString()
        {
            return $"{ProductName} : {SerialNumber} : {FaultTitle} : {FaultDescription} : {AdditionalComments} : {TechnicianName} : {Status}";
        }
    }
}
