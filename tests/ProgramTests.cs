/*
 * Checks the program as a whole: the table it shows at start, how an error in a sub ends it, and
 * that closing the window ends it and closes its open streams. Each test goes through
 * Thirteens.Run, which returns the text of each error box shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Dbasic;
using Dbasic.EnhancedControls;
using Xunit;

public class ProgramTests
{
	[Fact]
	public void StartShowsTheTable()
	{
		Assert.Empty(Thirteens.Run(delegate(b4p program)
		{
			CEnhancedForm form = program.mainForm;
			Assert.Equal("Thirteens", form.Text);
			Assert.True(form.Visible);
			Assert.Equal(Color.FromArgb(-16744448), form.BackColor);
			Assert.Equal(Thirteens.Folder, program.b4pdir);
			Assert.Equal("false", b4p.cPPC);
			for (int pile = 1; pile <= 5; pile++)
				Assert.Same(Thirteens.Image(program, 60), Thirteens.Pile(program, pile).MyBitmap);
			Assert.Same(Thirteens.Image(program, 52), Thirteens.Pile(program, 6).MyBitmap);
			Assert.Equal(new Size(58, 82), Thirteens.Pile(program, 6).MyBitmap.Size);
			Assert.False(Thirteens.Pile(program, 7).Visible);
			Assert.Equal("New", ((CEnhancedButton)program.htControls["__main_newbutton"]).Text);
			Assert.Equal("Card Back", ((CEnhancedButton)program.htControls["__main_backsbutton"]).Text);
			Assert.True(((CEnhancedCheckBox)program.htControls["__main_hintsbox"]).Checked);
			Assert.NotNull(((CEnhancedImageButton)program.htControls["__main_helpbutton"]).MyBitmap);
			Assert.Equal("Cards To Go", ((CEnhancedLabel)program.htControls["__main_label1"]).Text);
			Assert.Equal("52", ((CEnhancedLabel)program.htControls["__main_remainder"]).Text.Trim());
		}));
	}

	[Fact]
	public void AnErrorInASubAsksAndNoClosesTheProgram()
	{
		List<string> errors = Thirteens.Run(delegate(b4p program)
		{
			((b4p.del1)program.htSubs["__main_setinfotext"])("x");
			Assert.True(program.quitFlag);
			Assert.False(program.mainForm.Visible);
		});
		Assert.Single(errors);
		Assert.StartsWith("An error occurred on sub _main_setinfotext.", errors[0]);
		Assert.EndsWith("Continue?", errors[0]);
	}

	[Fact]
	public void ClosingTheWindowEndsTheProgramAndClosesItsStreams()
	{
		string path = Path.GetTempFileName();
		CStreamWriter writer = new CStreamWriter(path, false, System.Text.Encoding.ASCII);
		b4p closed = null;
		Assert.Empty(Thirteens.Run(delegate(b4p program)
		{
			closed = program;
			// A writer registered in htStreams is closed when the window closes, so Write then
			// throws ObjectDisposedException and the table is empty.
			program.htStreams.Add("_main_c1", writer);
			program.mainForm.Close();
		}));
		// The temp file is deleted only after Run, once the program has closed the writer.
		File.Delete(path);
		Assert.True(closed.quitFlag);
		Assert.Null(closed.shownForm);
		Assert.Empty(closed.htStreams);
		Assert.Throws<ObjectDisposedException>(delegate { writer.Write("x"); });
	}
}
