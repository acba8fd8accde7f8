/*
 * Extends the base response fields with a single string, cid.
 */
namespace SelteTec.Data.JsonObjects
{
    public class JsonControlCommandResponse : JsonBaseResponse
    {
        public string cid {get;set;} //control_id
    }
}
