/*
 * Checks that the Card Back button steps the stock pile's back image, that the choice is saved as
 * Backs under [Options] in Thirteens.ini beside the exe, and that the next start reads it; each
 * test deletes the file afterwards so later runs start from back 52.
 */
using System.IO;
using System.Linq;
using Dbasic;
using Dbasic.EnhancedControls;
using Xunit;

public class CardBackTests
{
	static readonly string ini = Path.Combine(Thirteens.Folder, "Thirteens.ini");

	static void ClickCardBack(b4p program, int times)
	{
		for (int i = 0; i < times; i++)
			((CEnhancedButton)program.htControls["__main_backsbutton"]).PerformClick();
	}

	static void AssertBack(b4p program, int back)
	{
		Assert.Same(Thirteens.Image(program, back), Thirteens.Pile(program, 6).MyBitmap);
	}

	[Fact]
	public void CardBackCyclesTheBackAndTheNextStartShowsIt()
	{
		try
		{
			Assert.Empty(Thirteens.Run(delegate(b4p program)
			{
				ClickCardBack(program, 1);
				AssertBack(program, 53);
			}));
			Assert.Equal(new[] { "[Options]", "Backs=53", "" }, File.ReadAllLines(ini));
			Assert.Empty(Thirteens.Run(delegate(b4p program)
			{
				AssertBack(program, 53);
				// From 53, four clicks reach 57 and one more wraps round to 52, so the backs run
				// 52 to 57.
				ClickCardBack(program, 4);
				AssertBack(program, 57);
				ClickCardBack(program, 1);
				AssertBack(program, 52);
			}));
		}
		finally
		{
			File.Delete(ini);
		}
	}

	[Fact]
	public void SavingTheBackReplacesItsKeyAndKeepsTheRestOfTheFile()
	{
		try
		{
			File.WriteAllLines(ini, new[] { "[Other]", "Backs=1", "", "[Options]", "Backs=55", "Size=2" });
			Assert.Empty(Thirteens.Run(delegate(b4p program)
			{
				AssertBack(program, 55);
				ClickCardBack(program, 1);
			}));
			string[] lines = File.ReadAllLines(ini);
			Assert.Equal(new[] { "[Other]", "Backs=1", "", "[Options]", "Backs=56", "Size=2" }, lines.Take(6));
			// Backs is replaced in place, not added twice, and the Backs under [Other] is left
			// alone.
			Assert.Single(lines, "Backs=56");

			File.WriteAllLines(ini, new[] { "[Options]", "Size=2", "", "[More]", "Colour=3" });
			Assert.Empty(Thirteens.Run(delegate(b4p program)
			{
				AssertBack(program, 52);
				ClickCardBack(program, 1);
			}));
			// With no Backs key the start shows back 52, and the key is added after the section's
			// last entry, before its blank line.
			Assert.Equal(new[] { "[Options]", "Size=2", "Backs=53", "", "[More]", "Colour=3" }, File.ReadAllLines(ini).Take(6));
		}
		finally
		{
			File.Delete(ini);
		}
	}
}
