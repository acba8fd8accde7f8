/*
 * Wraps a dictionary supplied by the caller, keeping the same reference, and looks up strings in
 * it.
 */
using System.Collections.Generic;

namespace SelteTec.DRANEDOR.Utils
{
    public class KeyValueStore
    {
        public Dictionary<string, string> dictionary { get; private set; }
        public KeyValueStore(Dictionary<string, string> dict)
        {
            dictionary = dict;
        }
        public string Get(string key)
        {

            // A missing key yields "No " plus the key, e.g. "No sn", rather than null or an
            // exception.
            if (dictionary.ContainsKey(key))
            {
                return dictionary[key];
            }

            return "No " + key;
        }
    }
}
