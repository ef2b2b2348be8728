using UnityEngine;

public static class StringExtensions
{
	public static string UnescapeXML( this string s )
	{
        if (string.IsNullOrEmpty(s)) return s;

        string unxml = s;
        unxml = unxml.Replace( "&apos;", "'" );
        unxml = unxml.Replace("&quot;", "\"");
        unxml = unxml.Replace("&gt;", ">");
        unxml = unxml.Replace("&lt;", "<");
        // &amp; is replaced last so that "&amp;lt;" becomes "&lt;" and not "<".
        unxml = unxml.Replace("&amp;", "&");
        return unxml;
	}
}
