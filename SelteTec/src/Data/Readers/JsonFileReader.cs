/*
 * Reads an embedded resource as text from the assembly holding JsonLocalReader; a null path
 * returns null, and any failure, such as a missing resource, is rethrown as an Exception naming
 * the path.
 */
using System;
using System.IO;
using System.Reflection;
using SelteTec.Data.JsonObjects;
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.Contracts;

namespace SelteTec.Data.Readers
{
	public class JsonFileReader
	{
		public static string ReadContentsOfJsonFile(string filepath)
		{
			var _assembly = typeof(JsonLocalReader).GetTypeInfo().Assembly;

			if (filepath == null)
			{
				return null;
			}

			string json = null;
			try
			{
				using (StreamReader sr = new StreamReader(_assembly.GetManifestResourceStream(filepath)))
				{
					json = sr.ReadToEnd();
				}
			}
			catch
			{
				throw new Exception("Couldn't stream file: " + filepath);
			}

			return json;
		}
	}
}
