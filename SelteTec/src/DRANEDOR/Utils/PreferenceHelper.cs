/*
 * Reads and writes values in Application.Current.Properties, keyed by the string form of a
 * PreferenceKey, and asks the platform to persist them after every write.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace SelteTec.DRANEDOR.Utils
{
    public class PreferenceHelper
    {
        public static bool HasPreference(PreferenceKey key)
        {
            string keyString = key.ToString();

            if (Application.Current.Properties.ContainsKey(keyString))
            {
                var value = Application.Current.Properties[keyString];
                return true;
            }
            return false;
        }

        public static object GetPreference(PreferenceKey key)
        {
            string keyString = key.ToString();

            // Null is returned both for a missing key and for a key whose stored value is null.
            if(HasPreference(key))
            {
                var value = Application.Current.Properties[keyString];
                return value;
            }

            return null;
        }

        /**
        * Stores a preference for the key value pair
        */
        public static void StorePreference(PreferenceKey key, object value)
        {
            string keyString = key.ToString();

            // Add would throw for an existing key, so existing entries are replaced through the
            // indexer.
            if (Application.Current.Properties.ContainsKey(keyString))
            {
                Application.Current.Properties[keyString] = value;
            }
            else
            {
                Application.Current.Properties.Add(keyString, value);
            }

            // The save task is not awaited, so persisting may complete after this method returns.
            Application.Current.SavePropertiesAsync();

            TraceStoredPreferences();
        }

        public static void TraceStoredPreferences()
        {
            foreach (KeyValuePair<string, object> item in Application.Current.Properties)
            {
            }
        }
    }
}
