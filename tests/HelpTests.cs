/*
 * Toggles the help page twice to check that the Help button shows and hides a browser over the
 * whole 240 by 266 table, with the page's text free of its tags.
 */
using System.Windows.Forms;
using Dbasic;
using Dbasic.EnhancedControls;
using Xunit;

public class HelpTests
{
	[Fact]
	public void HelpShowsThePageOverTheTableAndHidesItAgain()
	{
		Assert.Empty(Thirteens.Run(delegate(b4p program)
		{
			CEnhancedImageButton help = (CEnhancedImageButton)program.htControls["__main_helpbutton"];
			Control browser = (Control)program.htControls["__main_browser"];
			Assert.Equal(new System.Drawing.Rectangle(0, 0, 240, 266), browser.Bounds);
			for (int i = 0; i < 2; i++)
			{
				help.PerformClick();
				Assert.True(browser.Visible);
				Assert.Contains("Click two top cards that add up to 13 to remove both", browser.Text);
				Assert.DoesNotContain("<p>", browser.Text);
				// Help stays first in the form's z-order, above the browser, so it can still be
				// clicked to hide it.
				Assert.Equal(0, program.mainForm.Controls.GetChildIndex(help));
				Assert.Equal(1, program.mainForm.Controls.GetChildIndex(browser));
				help.PerformClick();
				Assert.False(browser.Visible);
			}
		}));
	}
}
