/*
 * Loads test JSON pages embedded as assembly resources and hands them to a receiver, with one
 * shared instance exposed through Instance. GetJsonDataForPage maps a page id to a filename
 * through PageDirectory and builds the resource path with GetPathForFile. It then reads the
 * resource stream and parses the text only as the base response, to obtain pid. Finally it passes
 * the raw string and that pid to jsonReceiver, which callers set before requesting a page.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using Newtonsoft.Json;


using SelteTec.Contracts;
using SelteTec.Data.JsonObjects;

namespace SelteTec.Data.Readers
{
    public sealed class JsonLocalReader
    {
        static readonly JsonLocalReader instance = new JsonLocalReader();

        public IJsonReaderReceiver jsonReceiver;

        public static readonly string LocalFileDirectoryPath = "SelteTec.Data.JSON";
        public JsonLocalReader(){

        }

        public static JsonLocalReader Instance{
            get{
                return instance;
            }
        }

        public void GetJsonUnitProperties(string testUnitSN){

        }

        public void GetJsonDataForPage(string pageID){
            Assembly assembly = typeof(JsonLocalReader).GetTypeInfo().Assembly;
            List<string> x = new List<string>( assembly.GetManifestResourceNames() );

            string filename = PageDirectory.GetTestJsonFilename(pageID);

            // When the page id has no mapped filename and a receiver is set, the receiver is told
            // of the error with a null argument and the method stops.
            if( filename == null && jsonReceiver != null ){
                jsonReceiver.OnJsonDataReadError(null);
                return;
            }

            string path = GetPathForFile( filename );

            string jsonString = null;

            JsonBaseResponse jsonReceived = null;
            try{
                // Any read failure, including a resource name that is not found, is rethrown as a
                // general Exception that names the path.
                using( StreamReader sr = new StreamReader( assembly.GetManifestResourceStream( path ) ) )
                    jsonString = sr.ReadToEnd();
            }catch{
                throw new Exception( "Couldn't stream file: "+path );
            }

            if( jsonString != null ){
                try{
                    // Parsing only as the base response ignores the page-specific fields here, so
                    // the raw string is passed on alongside pid.
                    jsonReceived = JsonConvert.DeserializeObject<JsonBaseResponse>( jsonString );
                }catch{
                    throw new Exception( "Couldn't convert string to JsonBasePage: "+jsonString );
                }
            }else{
                throw new Exception( "No Json string???" );
            }

            if(jsonReceived != null){

                if( jsonReceiver == null )
                    return;

                jsonReceiver.OnJsonStringReady( jsonString, jsonReceived.pid );
            }
        }

        public void SendJsonControlCommand(string pageID, string controlID, object value, bool requestDataRefresh = false){
            // Builds the set_control command parts in order: cid, then v from value.ToString()
            // when value is not null, then r set to "true" when a refresh is requested. For
            // example, value 5 with a refresh adds cid, v "5" and r "true".
            IList<string> jsonParts = JsonBluetoothReader.JsonBaseCommandList ("set_control", pageID);
            jsonParts.Add( JsonBluetoothReader.JsonKVP( "cid", controlID ));
            if(value != null){
                jsonParts.Add( JsonBluetoothReader.JsonKVP( "v", value.ToString() ));
            }
            if(requestDataRefresh){
              jsonParts.Add( JsonBluetoothReader.JsonKVP( "r", "true" ));
            }

            JsonBluetoothReader.FormattedJsonObject (jsonParts);
        }

        public void SendJsonActivateManualMode(bool activate){
        }

        /// <summary>
        /// Example: "status" gives "SelteTec.Data.JSON.status.json".
        /// </summary>
        public string GetPathForFile(string fileName){
            return LocalFileDirectoryPath+"."+fileName+".json";
        }
    }
}
