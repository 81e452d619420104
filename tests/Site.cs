/*
 * Shared helpers that tie the tests to the site started by ./start and to its database. It clears
 * and seeds tables through the site's own SQLHelper and fetches pages with one shared HttpClient,
 * blocking on each task's Result. It reads titles out of DataTables or HTML. Post first GETs the
 * page to collect its hidden fields and then lays the given fields over them, so each request
 * looks like a browser postback.
 */
extern alias site;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;
using site::sysarel.DAL;
using SqlParameter = site::System.Data.SqlClient.SqlParameter;

namespace sysarel.Tests
{
	/// <summary>
	/// ./start 提供的网站与它的数据库
	/// </summary>
	static class Site
	{
		const string Root="http://127.0.0.1:8080/";
		/// <summary>
		/// Two levels above the test binaries, into src; UploadImage looks here for saved uploads.
		/// </summary>
		public static readonly string Folder=Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"..","..","src");
		static readonly HttpClient client=new HttpClient();

		public static void Reset()
		{
			SQLHelper.ExecuteSql("delete from reply");
			SQLHelper.ExecuteSql("delete from guestbook");
		}
		/// <summary>
		/// 留言“标题1”到“标题n”，编号越大越新，返回“标题1”的 id
		/// </summary>
		public static string AddMessages(int n)
		{
			for(int i=1;i<=n;i++)
				SQLHelper.ExecuteSql("insert into guestbook(name,email,title,content,addtime) values(@name,'zs@example.com',@title,'<b>内容</b>',@addtime)",new SqlParameter[]{
					SQLHelper.MakeInParam("@name",SqlDbType.NVarChar,0,"张"+i),
					SQLHelper.MakeInParam("@title",SqlDbType.NVarChar,0,"标题"+i),
					SQLHelper.MakeInParam("@addtime",SqlDbType.DateTime,0,DateTime.Now.AddMinutes(i-n))
				});
			return SQLHelper.GetFirstColumnValue("select id from guestbook where title='标题1'");
		}
		public static string[] Titles(DataTable table)
		{
			return table.Rows.Cast<DataRow>().Select(row => row["title"].ToString()).ToArray();
		}
		public static string[] Titles(string page)
		{
			// Pages show each title inside <STRONG>. The lazy match keeps two titles on one line
			// apart.
			return Regex.Matches(page,"<STRONG>(.*?)</STRONG>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
		}

		public static string Get(string path)
		{
			return client.GetStringAsync(Root+path).Result;
		}
		/// <summary>
		/// 页面的隐藏字段（__VIEWSTATE 等），回发时一并提交
		/// </summary>
		public static Dictionary<string,string> Hidden(string path)
		{
			// Expects name, id and value in that order, as ASP.NET writes hidden fields, and
			// accepts an empty value. A repeated name would make ToDictionary throw.
			return Regex.Matches(Get(path),"name=\"(__\\w+)\" id=\"__\\w+\" value=\"([^\"]*)\"").Cast<Match>()
				.ToDictionary(m => m.Groups[1].Value,m => m.Groups[2].Value);
		}
		public static string Send(string path,HttpContent content)
		{
			HttpResponseMessage response=client.PostAsync(Root+path,content).Result;
			string body=response.Content.ReadAsStringAsync().Result;
			// A failing status fails the test with the response body as its message.
			Assert.True(response.IsSuccessStatusCode,body);
			return body;
		}
		/// <summary>
		/// 像浏览器一样回发表单：fields 依次为字段名与值
		/// </summary>
		public static string Post(string path,params string[] fields)
		{
			Dictionary<string,string> form=Hidden(path);
			// Fields come in name-value pairs, and an odd count throws at fields[i+1]. A given
			// name overrides a hidden field of the same name.
			for(int i=0;i<fields.Length;i+=2)
				form[fields[i]]=fields[i+1];
			return Send(path,new FormUrlEncodedContent(form));
		}
	}
}
