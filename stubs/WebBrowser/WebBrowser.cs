// Stand-in for the WebBrowser library of Basic4ppc: a renderer, which is not rebuilt. It is a plain
// read-only text box on the parent, at the bounds it is given, that shows the page's text without its tags.
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace WebBrowser
{
	public class WebBrowser : TextBox
	{
		public WebBrowser(Control parent, int left, int top, int width, int height)
		{
			Multiline = true;
			ReadOnly = true;
			ScrollBars = ScrollBars.Vertical;
			SetBounds(left, top, width, height);
			parent.Controls.Add(this);
		}
		public void Navigate(string path)
		{
			Lines = Regex.Split(WebUtility.HtmlDecode(Regex.Replace(File.ReadAllText(path), "<[^>]*>", "")), "\r?\n");
		}
	}
}
