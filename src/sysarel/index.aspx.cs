/*
 * Shows the guestbook in pages of 20 rows, with first, previous, next and last links and a
 * dropdown of page numbers. count1 is recomputed on each request; the first request takes the page
 * from the Page query value, and a dropdown choice posts back to rebuild the links. info1 writes
 * one page of rows, read through a stored procedure, straight into the response.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using sysarel.DAL;

namespace sysarel
{
    /// <summary>
    /// Index 的摘要说明。
    /// </summary>
    public class index : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label CurrentPage;
        protected System.Web.UI.WebControls.Label PageCount1;
        protected int page1;
        protected int cid;
        protected DataTable dt1;
        protected DataTable dt2;
        protected SqlDataReader dr1;
        protected SqlDataReader dr2;
        protected System.Web.UI.WebControls.DropDownList jp;
        protected int count1;
        protected int hfcount;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            count1 = Count();
            // On postbacks only count1 is recomputed; the selected page comes from
            // jp_SelectedIndexChanged.
            if (!Page.IsPostBack)
            {
                
                if (Request["Page"] == null || Request["Page"] == "")
                {
                    page1 = 1;
                    // -1 leaves no item selected, so the dropdown shows its first entry, page 1.
                    JpData(-1);
                }
                else
                {
                    // int.Parse throws on a non-numeric Page value; a numeric one is clamped, so
                    // with 3 pages Page=9 becomes 3 and Page=0 becomes 1.
                    page1 = int.Parse(Request["Page"].ToString());
                    page1 = Math.Max(1, Math.Min(page1, count1)); //超出范围的页号取最近的一页
                    JpData(page1);
                }
                P1(page1);
                
            }
            
        }
     
        private void JpData(int def)
        {
            ArrayList a = new ArrayList();
            for (int i = 1; i < count1 + 1; i++)
                a.Add(i);
            jp.DataSource = a;
            jp.DataBind();
            // FindByValue finds an item here because the clamp in Page_Load keeps def within
            // 1..count1.
            if (def != -1)
                jp.Items.FindByValue(def.ToString()).Selected = true;
        }

        /// <summary>
        /// Returns the number of 20-row pages, rounding up and never below 1: 45 rows give 3, 40
        /// give 2, 15 give 1 and 0 give 1.
        /// </summary>
        public int Count()
        {
            string sql="";
            sql = "select count(*) from guestbook";
            SqlDataReader dr = SQLHelper.GetReader(sql);
  
            dr.Read();
            int n1 = dr.GetInt32(0);
            dr.Close();
            if (n1 % 20 != 0)
                if (n1 > 20) n1 = n1 / 20 + 1;
                else n1 = 1;
            else
                if (n1 == 0) n1 = 1;
                else
                    n1 = n1 / 20;
            return n1;
        }

        /// <summary>
        /// Builds the navigation links for page a1; previous on page 1 and next on the last page
        /// point back at the same page, and first and last always point to 1 and count1.
        /// </summary>
        private void P1(int a1)
        {
            Label1.Text = "<a href=index.aspx?Page=1>第一页</a>";
            if (a1 > 1)
                Label2.Text = "<a href=index.aspx?Page=" + (a1 - 1) + ">上一页</a>";
            else
                Label2.Text = "<a href=index.aspx?Page=1>上一页</a>";
            if (a1 < count1)
                Label3.Text = "<a href=index.aspx?Page=" + (a1 + 1) + ">下一页</a>";
            else
                Label3.Text = "<a href=index.aspx?Page=" + count1 + ">下一页</a>";
            Label4.Text = "<a href=index.aspx?Page=" + count1 + ">尾页</a>";
            CurrentPage.Text = "第" + a1 + "页";
            PageCount1.Text = "/共"+ count1 + "页";
        }
        
        public void info1(int a1)
        {
            SqlParameter[] prams =    {
				SQLHelper.MakeInParam("@SQL", SqlDbType.VarChar, 4000, "select * from guestbook"),
				SQLHelper.MakeInParam("@Page", SqlDbType.Int, 4, a1), //Page 是要显示第几页的记录
				SQLHelper.MakeInParam("@RecsPerPage", SqlDbType.Int, 4, 20), //每页显示记录数
				SQLHelper.MakeInParam("@ID", SqlDbType.NVarChar, 255, "id"), //将查询结果排序序的字段名,类似oracle中的ROWNUM
                SQLHelper.MakeInParam("@Sort", SqlDbType.NVarChar, 255,"addtime desc") //排序的字段名字
			};
            // The procedure returns page a1 of the query's rows, 20 per page, sorted by addtime
            // descending, with id as the key column; dr1 is filled through the out parameter.
            SQLHelper.RunProc("up_GetRecordFromPage", prams, out dr1);
            while (dr1.Read())      //创建一个动态表格，显示guestbook中的内容
            {
                Response.Write("<tr height=25>");
                
                // Title and name are HTML-encoded before being written; hit and replycount are
                // written as read, and addtime is formatted as yyyy-MM-dd.
                Response.Write("<td><A href=display.aspx?id=" + dr1["id"] + " style='font-size:13px;font-weight:bolder' target=_blank><STRONG>"
                   + HttpUtility.HtmlEncode(dr1["title"].ToString()) + "</STRONG></A></td>");
                Response.Write("<td><span style='font-size:13px;'>" + HttpUtility.HtmlEncode(dr1["name"].ToString()) + "</span></td>");
                Response.Write("<td align=center><span style='font-size:13px;'>" + dr1["hit"] + "</span></td>");
                Response.Write("<td align=center><span style='font-size:13px;'>" + dr1["replycount"] + "</span></td>");
                Response.Write("<td><span style='font-size:13px;'>" + string.Format("{0:yyyy-MM-dd}", dr1["addtime"]) + "</span></td>");
           
                Response.Write("</tr>");
            }
            dr1.Close();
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
            this.jp.SelectedIndexChanged += new System.EventHandler(this.jp_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);


        }
        #endregion

        private void jp_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The item text is a page number bound in JpData, so it parses; only the links and
            // page1 change here.
            page1 = int.Parse(jp.SelectedItem.Text.Trim());
            P1(page1);
        }


    }
}
