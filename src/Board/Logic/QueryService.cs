/*
 * Reads single values from a query through SQLHelper.GetReader, closing each reader in a finally
 * block so the connection opened with CloseConnection is released. It also shortens text to 300
 * characters and removes anything between angle brackets.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using sysarel.DAL;
namespace Board.Logic
{
	public class QueryService
	{
		public QueryService()
		{
		}
		public static string getString(string sql)
		{
			string xx="";
		    SqlDataReader  dr1=SQLHelper.GetReader(sql);
			try
			{
				// On an empty result Read returns false and the next read of column 0 throws,
				// after the finally has closed the reader.
				dr1.Read();
				xx=dr1.GetString(0);
			}
			finally
			{
				dr1.Close();
			}
			return xx;
		}
		public static int getInt(string sql)
		{
			int xx=0;
		    SqlDataReader  dr1=SQLHelper.GetReader(sql);
			try
			{
				dr1.Read();
				// The value is parsed from its text form, so a DBNull becomes "" and int.Parse
				// throws a FormatException.
				xx=int.Parse(dr1.GetValue(0).ToString());
			}
			finally
			{
				dr1.Close();
			}
			return xx;
		}
		public static string Format(string a)
		{
			string xx="";
			// A 350-character string returns its first 300 characters plus "...", 303 in all; a
			// string of exactly 300 comes back unchanged.
			if(a.Length>300)
				xx=a.Substring(0,300)+"...";
			else
				xx=a.ToString();
			return xx;
		}
		public static string ParseTags(string HTMLStr)
		{
			// "<b>hi</b>" becomes "hi"; a lone "<" with no closing ">" is left in place.
			return Regex.Replace(HTMLStr,"<[^>]*>","");
		}
	}
}
