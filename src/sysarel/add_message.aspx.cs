/*
 * Posts a new guestbook entry. When Submit1 is clicked on the server, the page reads the title,
 * name, sex choice, email and rich-text content from its controls. It inserts them with the client
 * address in one parameterized INSERT through SQLHelper.ExecuteSql, then registers a script that
 * alerts and moves to index.aspx. Page_Load does no work.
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
	public class add_message : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox textbox1;
		protected System.Web.UI.WebControls.RequiredFieldValidator TitleValidator;
		protected FreeTextBoxControls.FreeTextBox freetextbox2;
	
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.TextBox Textbox3;
		protected System.Web.UI.WebControls.RequiredFieldValidator EmailValidator;
		protected System.Web.UI.WebControls.RegularExpressionValidator EmailFormatValidator;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
		protected System.Web.UI.HtmlControls.HtmlInputButton Submit1;

		private void Page_Load(object sender, System.EventArgs e)
		{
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

		/// <summary>
		/// Sizes of 0 send each NVarChar parameter through MakeParam's unsized constructor, so each
		/// length follows its value.
		/// </summary>
		private void Submit1_ServerClick(object sender, System.EventArgs e)
		{
			string sql;
			// The insert does not list addtime, hit or replycount, so they are left to the table's
			// own values.
			sql="INSERT INTO guestbook(name, sex, email, title, content, lastip)VALUES (@name,@sex,@email,@title,@content,@lastip)";
			SQLHelper.ExecuteSql(sql,new SqlParameter[]{
				SQLHelper.MakeInParam("@name",SqlDbType.NVarChar,0,TextBox2.Text.Trim()),
				SQLHelper.MakeInParam("@sex",SqlDbType.NVarChar,0,RadioButtonList1.SelectedItem.Value.Trim()),
				SQLHelper.MakeInParam("@email",SqlDbType.NVarChar,0,Textbox3.Text.Trim()),
				SQLHelper.MakeInParam("@title",SqlDbType.NVarChar,0,textbox1.Text.Trim()),
				SQLHelper.MakeInParam("@content",SqlDbType.NVarChar,0,freetextbox2.Text),
				SQLHelper.MakeInParam("@lastip",SqlDbType.NVarChar,0,Request.UserHostAddress.ToString())
			});
			// Registered only after ExecuteSql returns. If the insert throws, no alert or redirect
			// is sent.
			this.RegisterStartupScript("btnSave_Click", "<script language='javascript'>alert('添加成功！');location.href=('index.aspx');</script>");
			
		}
	}
}
