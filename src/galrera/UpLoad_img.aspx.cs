/*
 * Saves an uploaded jpg or gif image under the upimage folder with a time-based name, then writes
 * a script that returns that name to the parent window through returnValue and closes it; any
 * other input just closes the window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace galrera
{
	/// <summary>
	/// UpLoad_img 的摘要说明。
	/// </summary>
	public class UpLoad_img : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnUpload;
		protected System.Web.UI.HtmlControls.HtmlInputFile src;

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
			this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnUpload_Click(object sender, System.EventArgs e)
		{
			if(src.PostedFile.FileName!="")
			{
				string file = System.IO.Path.GetFileName(src.PostedFile.FileName);
				string ext = System.IO.Path.GetExtension(file);
		
                    
				// The comparison is case-sensitive, so only all-lower or all-upper .jpg and .gif
				// pass; a name ending in .Jpg is rejected.
				if(ext!=".jpg" && ext!=".gif"  && ext!=".JPG" && ext!=".GIF" )
				{
					Response.Write("<script language='javascript'> alert('对不起！请您选择jpg或者gif格式的图片！');window.parent.close();</script>"); //定义上传文件格式
				}
				    
								
				else 
				{
					// ToString uses the current culture, so which separators remain depends on it;
					// the listed ones are stripped, and a number from 0 to 99 plus the original
					// extension follows.
					string filename = System.DateTime.Now.ToString().Replace(" ","").Replace(":","").Replace("-","").Replace("/","");      //用时间创建名字
					filename = filename+new Random().Next(100).ToString();
					filename = filename+ext;
					src.PostedFile.SaveAs(HttpContext.Current.Server.MapPath("upimage\\"+filename));  //路径
                    Response.Write("<script>var arr = new Array();arr['filename']='"+filename+"';window.parent.returnValue = arr;window.parent.close();</script>");
				}
			}
				else
					Response.Write("<script language='javascript'> window.parent.close();</script>");
		}

        




    }
}
