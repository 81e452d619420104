/*
 * Public view of one guestbook entry, named by the id query value. The first, non-postback load
 * adds 1 to its hit count. show writes the entry, the admin reply (name 'admin') and the numbered
 * visitor replies (name null). Submitting Textbox3 inserts a visitor reply of up to 500 characters
 * and adds 1 to the entry's replycount.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using sysarel.DAL;
namespace sysarel
{
	public class display : System.Web.UI.Page
	{
		protected DataTable MessageTable;
		protected DataTable ReplyTable;
		protected SqlDataReader MessageReader;
		protected SqlDataReader ReplyReader;
		protected System.Web.UI.WebControls.TextBox Textbox3;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
		protected System.Web.UI.HtmlControls.HtmlInputButton Submit1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only non-postback requests count as views, so posting a reply does not raise hit.
			if (!IsPostBack)
				SQLHelper.ExecuteSql("update guestbook set hit=hit+1 where id="+int.Parse(Request["id"])+"");
		}
		public void show()
		{
			// The layout matches admin_reply.show. Each reader is closed before the next SQLHelper
			// call, because OpenConnect closes the thread's connection.
			MessageReader=SQLHelper.GetReader("select * from guestbook where id="+int.Parse(Request["id"])+"");
			Response.Write("<table cellSpacing=0 cellPadding=0 style='BORDER-COLLAPSE: collapse' width=600 align=center border=1>");
			if(MessageReader.Read())
			{
				Response.Write("<tr height=25><td class=topbar><font color=#ffffff>标题："+Server.HtmlEncode(MessageReader["title"].ToString())+"</font></td></tr>");
				Response.Write("<tr height=25><td>姓名："+Server.HtmlEncode(MessageReader["name"].ToString())+"　email："+Server.HtmlEncode(MessageReader["email"].ToString())+"　发表于"+MessageReader["addtime"].ToString()+"</td></tr>");
				Response.Write("<tr><td>内容："+MessageReader["content"].ToString()+"</td></tr>");
			}
			MessageReader.Close();
			string sql="select * from reply where body="+int.Parse(Request["id"])+" and name='admin'";
			if(SQLHelper.IsHasRow(sql))
			{
				MessageReader=SQLHelper.GetReader(sql);
				MessageReader.Read();
				// The admin reply is written as stored HTML, while visitor replies below are
				// HTML-encoded.
				Response.Write("<tr><td><span style='color:blue'>管理员回复: <br>"+MessageReader["huifu"]+"</spn></td></tr>");
				MessageReader.Close();
			}
			Response.Write("</table>");
			
			sql="select * from reply where body="+int.Parse(Request["id"])+" and name is null";
			if(SQLHelper.IsHasRow(sql))
			{
				Response.Write("<br><table cellSpacing=0 cellPadding=0 width=600 align=center border=0><tr><td>网友回复</td></tr></table>");
				MessageReader=SQLHelper.GetReader("select * from reply where body="+int.Parse(Request["id"])+" and name is null");
				int a=1;
				while(MessageReader.Read())
				{
					Response.Write("<table cellSpacing=0 cellPadding=0 width=600 align=center border=0>");
					Response.Write("<TR><TD>"+a+"．"+Server.HtmlEncode(MessageReader["huifu"].ToString())+"("+MessageReader["replytime"]+")</a></TD></TR>");
					Response.Write("</table>");
					a++;
				}
				MessageReader.Close();
			}		
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Submit1.ServerClick += new System.EventHandler(this.Submit1_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Submit1_ServerClick(object sender, System.EventArgs e)
		{
			// Only apostrophes are replaced here; line breaks are kept, and show encodes this text
			// when it writes it.
			string huifu=Textbox3.Text.Trim().Replace("'"," ");
			// The limit is measured after trimming and replacement. A 501-character reply gets the
			// alert and a reload, with no insert.
			if(huifu.Length>500)
				this.RegisterStartupScript("btnSave_Click", "<script language='javascript'>alert('字数超过500字)！');location.href=('display.aspx?id="+int.Parse(Request["id"])+"');</script>");
			else
			{
				string sql;
				// No name is set on this row; show lists visitor replies with the filter name is
				// null.
				sql="insert into reply(body,huifu,lastip)values(@body,@huifu,@lastip)";
				SQLHelper.ExecuteSql(sql,new SqlParameter[]{
					SQLHelper.MakeInParam("@body",SqlDbType.Int,4,int.Parse(Request["id"])),
					SQLHelper.MakeInParam("@huifu",SqlDbType.NVarChar,0,huifu),
					SQLHelper.MakeInParam("@lastip",SqlDbType.NVarChar,0,Request.UserHostAddress.ToString())
				});
				// The counter update runs as a separate statement after the insert, outside any
				// transaction.
				SQLHelper.ExecuteSql("update guestbook set replycount=replycount+1 where id="+int.Parse(Request["id"])+"");
				this.RegisterStartupScript("btnSave_Click", "<script language='javascript'>alert('添加成功！');location.href=('display.aspx?id="+Request["id"]+"');</script>");
			}
		}


	}
}
