/*
 * Admin list of guestbook entries at 20 per page. Each request first counts the pages. A GET with
 * delid deletes that entry and its replies in one transaction. JumpPageList is filled with page
 * numbers, and P1 writes the first, previous, next and last links. info1 writes one page of rows
 * straight into the response through the stored procedure up_GetRecordFromPage, with links to
 * delete or reply to each entry.
 */
using System;
using System.Collections;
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
	public class admin : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label CurrentPage;
		protected System.Web.UI.WebControls.Label PageCount1;
		/// <summary>
		/// The current page number, 1-based, set from the Page query value or the jump list.
		/// </summary>
		protected int page1;
		protected int CategoryId ;
		protected DataTable MessageTable;
		protected DataTable ReplyTable;
		protected SqlDataReader MessageReader;
		protected SqlDataReader ReplyReader;
		protected System.Web.UI.WebControls.DropDownList JumpPageList;
		/// <summary>
		/// Holds the number of pages from Count(), not the number of rows.
		/// </summary>
		protected int count1;
		protected int  hfcount;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs on postbacks too, so jp_SelectedIndexChanged can rely on count1. Because
			// it runs before a delete, the count does not reflect that delete.
			count1=Count();
			if(!IsPostBack)
			{
				if(Request["delid"]!=null)
				{
					ArrayList al=new ArrayList();
					// A delid that is not an integer makes int.Parse throw before either statement
					// runs.
					al.Add("delete from guestbook where id="+int.Parse(Request["delid"])+"");
					al.Add("delete from reply where body="+int.Parse(Request["delid"])+"");
					// Both deletes share one transaction, so an entry and its replies with body
					// equal to its id go together or not at all.
					SQLHelper.ExecuteSqlWithTrans(al);
					this.RegisterStartupScript("btnSave_Click", "<script language='javascript'>alert('删除成功！');location.href=('admin.aspx');</script>");
				}
				if(Request["Page"]==null || Request["Page"]=="")
				{
					page1=1;
					JpData(-1);//不选择
				}
				else
				{
					page1=int.Parse(Request["Page"].ToString());
					// Page=0 becomes 1, and Page=9 with count1 of 5 becomes 5, so FindByValue in
					// JpData always finds a list item.
					page1=Math.Max(1,Math.Min(page1,count1));//超出范围的页号取最近的一页
					JpData(page1);//选择
				}
				P1(page1);
			}	
		}
		private void JpData(int def)
		{
			ArrayList al=new ArrayList();
			// The list holds the integers 1 through count1; it always has at least one item, since
			// Count() never returns less than 1.
			for(int i=1;i<count1+1;i++)
				al.Add(i);
			JumpPageList.DataSource=al;
			JumpPageList.DataBind();
			if(def!=-1)
				JumpPageList.Items.FindByValue(def.ToString()).Selected=true;
		}
		public int Count()
		{
			string sql="";
			sql="select count(*) from guestbook";
			SqlDataReader dr=SQLHelper.GetReader(sql);
			dr.Read();
			int count1=dr.GetInt32(0);
			dr.Close();
			// Rounds rows up to whole pages of 20, with a minimum of 1. For example, 0 rows gives
			// 1 page, 20 gives 1, 21 gives 2, 40 gives 2 and 45 gives 3.
			if(count1%20!=0)
				if(count1>20)
					count1=count1/20+1;
				else 
					count1=1;
			else
				if(count1==0)
					count1=1;
				else
					count1=count1/20;
			return count1;

		}
		private void P1(int a1)
		{
			// For a1=3 and count1=5, the previous link goes to Page=2 and the next link to Page=4.
			// On the first or last page those links point to the page itself.
			Label1.Text="<a href=admin.aspx?Page=1>"+"第一页"+"</a>";
			if(a1>1)
				Label2.Text="<a href=admin.aspx?Page="+(a1-1)+">"+"上一页"+"</a>";
			else 
				Label2.Text="<a href=admin.aspx?Page="+1+">"+"上一页"+"</a>";
			if(a1<count1)
				Label3.Text="<a href=admin.aspx?Page="+(a1+1)+">"+"下一页"+"</a>";
			else
				Label3.Text="<a href=admin.aspx?Page="+count1+">"+"下一页"+"</a>";
			Label4.Text="<a href=admin.aspx?Page="+count1+">"+"尾页"+"</a>";
			CurrentPage.Text="第"+a1+"页";
			PageCount1.Text="/共"+count1+"页";
		}
		public void info1(int a1)
		{
			SqlParameter[] sqlPramsFind;
			// The procedure receives the full query text, the page number, 20 rows per page, "id"
			// as key column and "addtime desc" as sort.
			sqlPramsFind = new SqlParameter[]{
												 SQLHelper.MakeInParam("@SQL",SqlDbType.NVarChar,4000,"select * from guestbook"),
												 SQLHelper.MakeInParam("@Page",SqlDbType.Int,4,a1),
												 SQLHelper.MakeInParam("@RecsPerPage",SqlDbType.Int,4,20),
												 SQLHelper.MakeInParam("@ID",SqlDbType.VarChar,255,"id"),
												 SQLHelper.MakeInParam("@Sort",SqlDbType.VarChar,255,"addtime desc")
											 };
			// The reader comes from RunProc with CloseConnection, so closing it at the end also
			// releases this thread's connection.
			SQLHelper.RunProc("up_GetRecordFromPage",sqlPramsFind,out MessageReader);
			while(MessageReader.Read())
			{
				Response.Write("<tr height=25>");
				// Title and name are HTML-encoded; id, hit and replycount are written as read.
				Response.Write("<td><A href=display.aspx?id="+MessageReader["id"]+" style='font-size:13px;font-weight:bolder' target=_blank>"+"<STRONG>"+Server.HtmlEncode(MessageReader["title"].ToString())+"</STRONG></A>"+"</td>");
				Response.Write("<td>"+"<span style='font-size:13px;'>"+Server.HtmlEncode(MessageReader["name"].ToString())+"</span></td>");
				Response.Write("<td align=center>"+"<span style='font-size:13px;'>"+MessageReader["hit"]+"</span></td>");
				Response.Write("<td align=center>"+"<span style='font-size:13px;'>"+MessageReader["replycount"]+"</span></td>");
				Response.Write("<td>"+"<span style='font-size:13px;'>"+string.Format("{0:yyyy-MM-dd}",MessageReader["addtime"])+"</span></td>");
				// The delete link returns to this page with delid, which Page_Load handles on that
				// GET.
				Response.Write("<td>"+"<a href=admin.aspx?delid="+MessageReader["id"]+" style='font-size:13px;font-color:red'>删除</a></td>");
				Response.Write("<td>"+"<A href=admin_reply.aspx?id="+MessageReader["id"]+" style='font-size:13px;' target=_blank>回复</a>"+"</td>");
				Response.Write("</tr>");
			}
			MessageReader.Close();
		}

		private void jp_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Runs on postback after Page_Load, which skips its block on postbacks. So only page1
			// and the link labels are refreshed here.
			page1=int.Parse(JumpPageList.SelectedItem.Text.Trim());
			P1(page1);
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.JumpPageList.SelectedIndexChanged += new System.EventHandler(this.jp_SelectedIndexChanged);

		}
		#endregion
	}
}
