/*
 * Dictionary extensions: a remove that does nothing for a missing key, and an add that overwrites
 * the value when the key already exists.
 */
using System.Collections.Generic;

namespace HelperLibrary
{
	public static class DictionaryEx
	{
		public static void RemoveIfExist<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key)
		{	
			if(dic.ContainsKey(key))
				dic.Remove(key);
		}
		public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key, TValue value)
		{
			if (!dic.ContainsKey(key))
				dic.Add(key, value);
			else
				dic[key] = value;
		}
	}
}
