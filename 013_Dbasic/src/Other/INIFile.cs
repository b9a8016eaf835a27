/*
 * Reads and writes key=value text files in UTF-8. Save writes an INIList's pairs in insertion
 * order, overwriting the file. Load collects pairs into a dictionary. INIList turns each value
 * into a string with CRunner.cul.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Dbasic.Other
{
	class INIFile
	{
		public static void Save(INIList list, string file)
		{
			using (StreamWriter sw = new StreamWriter(file, false, Encoding.UTF8))
			{
				Save(list, sw);
			}
		}
		public static void Save(INIList list, StreamWriter sw)
		{
			foreach (KeyValuePair<string, string> item in list.values)
			{
				sw.WriteLine(item.Key + "=" + item.Value);
			}
		}
		//This method only arrives to the first non key-value pair
		//nextLine is a return to the line unread.
		public static IDictionary<string, string> Load(string file)
		{
			using (StreamReader sr = new StreamReader(file, Encoding.UTF8))
			{
				string njtl; 
				return Load(sr,out njtl);
			}
		}
		/// <summary>
		/// The key runs up to the first '=' and the value is the rest, so "a=b=c" gives key "a" and
		/// value "b=c". A repeated key keeps its last value. nextLine stays null if the end of the
		/// file is reached.
		/// </summary>
		public static IDictionary<string, string> Load(StreamReader sr, out string nextLine)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			string line = null;
			nextLine = null;
			while ((line = sr.ReadLine()) != null)
			{
				int index = line.IndexOf("=");
				if (index == -1)
				{
					nextLine = line + "\r\n";
					break;
				}
				string key = line.Substring(0, index);
				string value = line.Substring(index + 1);
				values[key] = value;
			}
			return values;
		}
	}

	class INIList
	{
		public List<KeyValuePair<string, string>> values;
		public INIList()
		{
			values = new List<KeyValuePair<string, string>>();
		}
		public void Add(string key, object value)
		{
			values.Add(new KeyValuePair<string, string>(key,
				(string)Convert.ChangeType(value, typeof(string), CRunner.cul)));
		}
	}
}
