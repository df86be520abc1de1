/*
 * Caches WWW downloads by file name, so repeated requests for the same name reuse one request
 * object.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ResourceM
{
	static Dictionary<string, WWW> wwws = new Dictionary<string, WWW>();
	public static WWW Download(string url)
	{
		string key = Path.GetFileNameWithoutExtension(url);
		if (wwws.ContainsKey(key))
		{
			return wwws[key];
		}
		WWW www = new WWW(url);
		wwws[key] = www;
		return www;
	}
}
