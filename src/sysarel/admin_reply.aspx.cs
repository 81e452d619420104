/*
 * Admin view and editor for the reply to one guestbook entry, named by the id query value. The
 * admin reply is the reply row with name 'admin' and body equal to that id; visitor replies are
 * the rows whose name is null. On first load, Textbox3 is filled with the stored admin reply, with
 * its <br> tags turned back into line breaks. show writes the entry, the admin reply and the
 * numbered visitor replies. Submit updates the admin row or inserts one.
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
using Board.Logic;
namespace sysarel
{
	public class admin_reply : System.Web.UI.Page
	{
		protected DataTable ReplyTable;
		protected DataTable ReplyTableSecond;
		protected SqlDataReader ReplyReader;
		protected SqlDataReader ReplyReaderSecond;
		protected string ReplySql="";
		protected System.Web.UI.WebControls.TextBox Textbox3;
		protected System.Web.UI.HtmlControls.HtmlInputButton Submit1;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// Without an id query value, int.Parse receives null and throws before any query
				// runs.
				ReplySql="select * from reply where body="+int.Parse(Request["id"])+" and name='admin'";
				if(SQLHelper.IsHasRow(ReplySql))
					Textbox3.Text=QueryService.getString("select huifu from reply where  body="+int.Parse(Request["id"])+" and name='admin'").Replace("<br>","\r\n");
			}
		}
		public void show()
		{
			// This reader is closed before IsHasRow runs below. OpenConnect would otherwise close
			// the connection it reads from.
			ReplyReader=SQLHelper.GetReader("select * from guestbook where id="+int.Parse(Request["id"])+"");
			Response.Write("<table cellSpacing=0 cellPadding=0 style='BORDER-COLLAPSE: collapse' width=600 align=center border=1>");
			if(ReplyReader.Read())
			{
				Response.Write("<tr height=25><td class=topbar><font color=#ffffff>标题："+Server.HtmlEncode(ReplyReader["title"].ToString())+"</font></td></tr>");
				Response.Write("<tr height=25><td>姓名："+Server.HtmlEncode(ReplyReader["name"].ToString())+"　email"+Server.HtmlEncode(ReplyReader["email"].ToString())+"　发表于"+ReplyReader["addtime"].ToString()+"</td></tr>");
				// Content is written as stored HTML, while title, name and email are encoded.
				Response.Write("<tr><td>内容："+ReplyReader["content"].ToString()+"</td></tr>");
			}
			ReplyReader.Close();
			ReplySql="select * from reply where body="+int.Parse(Request["id"])+" and name='admin'";
			if(SQLHelper.IsHasRow(ReplySql))
			{
				ReplyReader=SQLHelper.GetReader(ReplySql);
				ReplyReader.Read();
				// huifu is written as stored, so the <br> tags that Submit1_ServerClick inserted
				// render as line breaks.
				Response.Write("<tr><td><span style='color:blue'>管理员回复: <br>"+ReplyReader["huifu"]+"</spn></td></tr>");
				ReplyReader.Close();
			}
			Response.Write("</table>");
		
			if(SQLHelper.IsHasRow("select * from reply where body="+int.Parse(Request["id"])+" and name is null"))
			{
				Response.Write("<br><table cellSpacing=0 cellPadding=0 width=600 align=center border=0><tr><td>网友回复</td></tr></table>");
				ReplyReader=SQLHelper.GetReader("select * from reply where body="+int.Parse(Request["id"])+" and name is null");
				// Visitor replies are numbered from 1 in the order the reader returns them.
				int a=1;
				while(ReplyReader.Read())
				{
					Response.Write("<table cellSpacing=0 cellPadding=0 width=600 align=center border=0>");
					Response.Write("<TR><TD>"+a+"．"+Server.HtmlEncode(ReplyReader["huifu"].ToString())+"("+ReplyReader["replytime"]+")</a></TD></TR>");
					Response.Write("</table>");
					a++;
				}
				ReplyReader.Close();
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
			// Line breaks become <br>, and apostrophes become spaces. For example, "ok\r\nit's" is
			// stored as "ok<br>it s".
			string huifu=Textbox3.Text.Trim().Replace("\r\n","<br>").Replace("'"," ");
			string sql="";
			ReplySql="select * from reply where body="+int.Parse(Request["id"])+" and name='admin'";
			// The existence check decides between an update of the admin row and an insert of a
			// new one.
			if(SQLHelper.IsHasRow(ReplySql))
			{
				sql="update reply set huifu=@huifu where  body=@body and name='admin'";
				SQLHelper.ExecuteSql(sql,new SqlParameter[]{
					SQLHelper.MakeInParam("@huifu",SqlDbType.NVarChar,0,huifu),
					SQLHelper.MakeInParam("@body",SqlDbType.Int,4,int.Parse(Request["id"]))
				});
				this.RegisterStartupScript("btnSave_Click", "<script language='javascript'>alert('修改成功！');location.href=('admin_reply.aspx?id="+Request["id"]+"');</script>");

			}
			else
			{
				// Unlike a visitor reply in display.aspx, this insert does not add to
				// guestbook.replycount.
				sql="insert into reply(name,body,huifu,lastip)values('admin',@body,@huifu,@lastip)";
				SQLHelper.ExecuteSql(sql,new SqlParameter[]{
					SQLHelper.MakeInParam("@body",SqlDbType.Int,4,int.Parse(Request["id"])),
					SQLHelper.MakeInParam("@huifu",SqlDbType.NVarChar,0,huifu),
					SQLHelper.MakeInParam("@lastip",SqlDbType.NVarChar,0,Request.UserHostAddress.ToString())
				});
				this.RegisterStartupScript("btnSave_Click", "<script language='javascript'>alert('添加成功！');location.href=('admin_reply.aspx?id="+Request["id"]+"');</script>");
			}
		}
	}
}
