using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Dbasic;
using Dbasic.EnhancedControls;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts Thirteens as Main does and acts on its real controls from its own message loop.
static class Thirteens
{
	// The folder of the exe, where the program looks up its files.
	public static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(b4p).Assembly.CodeBase).LocalPath);

	// Runs the program until act is done, then closes it; returns the text of each error box it showed, each answered No.
	public static List<string> Run(Action<b4p> act)
	{
		List<string> errors = new List<string>();
		Exception failure = null;
		EventHandler idle = null;
		idle = delegate(object sender, EventArgs e)
		{
			// The handler removes itself so that act runs once, at the first idle moment after the
			// window is up.
			Application.Idle -= idle;
			b4p program = (b4p)Thread.GetData(Thread.GetNamedDataSlot("b4p"));
			try
			{
				act(program);
			}
			catch (Exception error)
			{
				// The failure is kept and rethrown after the run, so that it fails the test rather
				// than being raised inside the message loop.
				failure = error;
			}
			// A program that has already quit, as after an error box answered No, is not closed
			// again.
			if (!program.quitFlag)
				program.mainForm.Close();
		};
		System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer();
		// Every 50 ms, open message boxes are read through their private text field and answered
		// No, so no box holds up the run.
		answer.Interval = 50;
		answer.Tick += delegate(object sender, EventArgs e)
		{
			foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
			{
				if (box.GetType().Name != "MessageBoxForm")
					continue;
				errors.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
				box.DialogResult = DialogResult.No;
			}
		};
		answer.Start();
		Application.Idle += idle;
		// The constructor runs the program and returns only once it has ended.
		new b4p(new string[0]);
		answer.Dispose();
		if (failure != null)
			ExceptionDispatchInfo.Capture(failure).Throw();
		return errors;
	}
	public static CEnhancedImageButton Pile(b4p program, int pile)
	{
		return (CEnhancedImageButton)program.htControls["__main_imagebutton" + pile];
	}
	public static object Image(b4p program, int index)
	{
		return ((System.Collections.ArrayList)program.htControls["__main_imagelist1"])[index];
	}
	public static T Field<T>(b4p program, string name)
	{
		// The name must match a private instance field of b4p. Otherwise GetField gives null and
		// GetValue throws.
		return (T)typeof(b4p).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(program);
	}
	// Lays the deck out so that New deals it in order: the given ranks (1 = Ace .. 13 = King) come last, the unused cards first.
	public static void Arrange(b4p program, params int[] ranks)
	{
		int[] deck = new int[52];
		int[] suits = new int[13];
		List<int> unused = new List<int>();
		for (int card = 0; card < 52; card++)
			unused.Add(card);
		for (int i = 0; i < ranks.Length; i++)
		{
			// A card is suit × 13 + rank − 1, where the suit counts earlier uses of that rank: the
			// first King is 12 and the second is 25. More than four cards of one rank go past 51.
			deck[52 - ranks.Length + i] = suits[ranks[i] - 1]++ * 13 + ranks[i] - 1;
			unused.Remove(deck[52 - ranks.Length + i]);
		}
		// The unused cards fill the front in ascending order.
		unused.CopyTo(deck);
		typeof(b4p).GetField("var__main_deck", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(program, deck);
		typeof(b4p).GetField("rnd", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(program, new InOrder());
	}
	public static void Click(b4p program, params int[] piles)
	{
		foreach (int pile in piles)
			Pile(program, pile).PerformClick();
	}
	// A shuffle that leaves the deck as it is: each card is swapped with itself.
	class InOrder : Random
	{
		private int next;
		public override int Next(int minValue, int maxValue)
		{
			// This returns 0, 1, 2 and so on, each taken modulo maxValue.
			return next++ % maxValue;
		}
	}
}
