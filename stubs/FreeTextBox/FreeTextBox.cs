// FreeTextBox 富文本编辑器控件的替身：这里取不到原控件，只有页面用到的 Text，
// 呈现为可编辑的多行文本框，回发时取回所填的内容。
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FreeTextBoxControls
{
	public class FreeTextBox : WebControl, IPostBackDataHandler
	{
		public string Text { get; set; }

		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Textarea; }
		}
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Name,UniqueID);
			base.AddAttributesToRender(writer);
		}
		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.Write(HttpUtility.HtmlEncode(Text));
		}
		public bool LoadPostData(string postDataKey,NameValueCollection postCollection)
		{
			Text=postCollection[postDataKey];
			return false;
		}
		public void RaisePostDataChangedEvent()
		{
		}
	}
}
