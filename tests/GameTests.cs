/*
 * Plays whole games through the program's own controls: Arrange fixes the deck and stops the
 * shuffle so New deals it in order, clicks on pile 6 deal from the stock, and clicks on piles 1 to
 * 7 select, pair or move cards. Results are read back from the pile images and texts and from the
 * program's deck and tableaudepth fields, the latter holding each pile's depth as a string. The
 * imagelist is indexed by card number, so Image(program, deck[i]) is the face of the i-th card
 * dealt.
 */
using System;
using System.Linq;
using Dbasic;
using Dbasic.EnhancedControls;
using Xunit;

public class GameTests
{
	// Each deal can be cleared: Kings alone, pairs adding to 13, a card left over pairs with the next deal's.
	static readonly int[] clearable = {
		13, 1, 12, 2, 11,  13, 3, 10, 4, 5,  9, 8, 13, 6, 7,
		1, 12, 2, 11, 3,  10, 4, 9, 5, 8,  1, 12, 2, 11, 3,  10, 4, 9, 5, 8,  1, 12, 2, 11, 3,  10, 4, 9, 5, 8,
		6, 7, 6, 7, 6, 7, 13 };

	static CEnhancedButton Button(b4p program, string name)
	{
		return (CEnhancedButton)program.htControls["__main_" + name];
	}

	static void NewGame(b4p program, params int[] ranks)
	{
		// Arrange has to come before the click, since New deals from the deck and shuffle it has
		// just set.
		Thirteens.Arrange(program, ranks);
		Button(program, "newbutton").PerformClick();
	}

	static void Deal(b4p program, int times)
	{
		for (int i = 0; i < times; i++)
			Thirteens.Pile(program, 6).PerformClick();
	}

	[Fact]
	public void NewShufflesAndDealsFiveCards()
	{
		Assert.Empty(Thirteens.Run(delegate(b4p program)
		{
			Button(program, "newbutton").PerformClick();
			int[] deck = Thirteens.Field<int[]>(program, "var__main_deck");
			// The deck holds each of 0 to 51 once and is no longer in order.
			Assert.Equal(Enumerable.Range(0, 52), deck.OrderBy(card => card));
			Assert.NotEqual(Enumerable.Range(0, 52), deck);
			// New lays deck[0] to deck[4] on piles 1 to 5, one card each, leaving 47.
			for (int pile = 1; pile <= 5; pile++)
				Assert.Same(Thirteens.Image(program, deck[pile - 1]), Thirteens.Pile(program, pile).MyBitmap);
			for (int pile = 1; pile <= 6; pile++)
				Assert.True(Thirteens.Pile(program, pile).Enabled);
			Assert.Equal("47", ((CEnhancedLabel)program.htControls["__main_remainder"]).Text);
			Assert.Equal("Deal", Thirteens.Pile(program, 6).Text);
			Assert.False(Button(program, "newbutton").Enabled);
			Assert.False(((CEnhancedCheckBox)program.htControls["__main_hintsbox"]).Enabled);
			Assert.True(Button(program, "backsbutton").Enabled);
		}));
	}

	[Fact]
	public void TheStockDealsFiveCardsAndTheLastTwoOnPilesSixAndSeven()
	{
		Assert.Empty(Thirteens.Run(delegate(b4p program)
		{
			NewGame(program, clearable);
			int[] deck = Thirteens.Field<int[]>(program, "var__main_deck");
			// New dealt 5 cards and eight deals 40 more, so 45 are out, 7 remain, pile 5's top is
			// deck[44] and piles 1 to 5 each hold 9.
			Deal(program, 8);
			Assert.Equal("7", ((CEnhancedLabel)program.htControls["__main_remainder"]).Text);
			Assert.Same(Thirteens.Image(program, deck[44]), Thirteens.Pile(program, 5).MyBitmap);
			Assert.Equal(new[] { "9", "9", "9", "9", "9", "0", "0" }, Thirteens.Field<string[]>(program, "var__main_tableaudepth"));
			// The last deal spreads the 7 left: deck[45] to deck[49] on piles 1 to 5 and deck[50],
			// deck[51] on piles 6 and 7, so pile 6 stops being the stock and Card Back is
			// disabled.
			Deal(program, 1);
			Assert.Equal("0", ((CEnhancedLabel)program.htControls["__main_remainder"]).Text);
			Assert.Equal(new[] { "10", "10", "10", "10", "10", "1", "1" }, Thirteens.Field<string[]>(program, "var__main_tableaudepth"));
			Assert.Same(Thirteens.Image(program, deck[50]), Thirteens.Pile(program, 6).MyBitmap);
			Assert.Same(Thirteens.Image(program, deck[51]), Thirteens.Pile(program, 7).MyBitmap);
			Assert.True(Thirteens.Pile(program, 7).Visible);
			for (int pile = 1; pile <= 7; pile++)
				Assert.True(Thirteens.Pile(program, pile).Enabled);
			Assert.False(Button(program, "backsbutton").Enabled);
		}));
	}

	[Fact]
	public void AKingAloneAndPairsAddingToThirteenAreRemoved()
	{
		Assert.Empty(Thirteens.Run(delegate(b4p program)
		{
			NewGame(program, clearable);
			Deal(program, 1);
			int[] deck = Thirteens.Field<int[]>(program, "var__main_deck");
			// Tops are now ranks 13, 3, 10, 4, 5 over 13, 1, 12, 2, 11, so the King on pile 1 is
			// removed alone and the King under it shows.
			Thirteens.Click(program, 1);
			Assert.Same(Thirteens.Image(program, deck[0]), Thirteens.Pile(program, 1).MyBitmap);
			Thirteens.Click(program, 1);
			// The second King goes too, leaving pile 1 empty with image 60, the image the piles
			// show at start.
			Assert.Same(Thirteens.Image(program, 60), Thirteens.Pile(program, 1).MyBitmap);
			Thirteens.Click(program, 2);
			Assert.Equal("Selected", Thirteens.Pile(program, 2).Text);
			// 3 and 10 add to 13, so both go and piles 2 and 3 show their first cards again.
			Thirteens.Click(program, 3);
			Assert.Same(Thirteens.Image(program, deck[1]), Thirteens.Pile(program, 2).MyBitmap);
			Assert.Same(Thirteens.Image(program, deck[2]), Thirteens.Pile(program, 3).MyBitmap);
			Assert.Equal(new[] { "0", "1", "1", "2", "2", "0", "0" }, Thirteens.Field<string[]>(program, "var__main_tableaudepth"));
		}));
	}

	[Fact]
	public void APairNotAddingToThirteenIsRefusedAndSelectionsAreUndone()
	{
		Assert.Empty(Thirteens.Run(delegate(b4p program)
		{
			NewGame(program, clearable);
			Thirteens.Click(program, 4);
			Deal(program, 1);
			// Ranks 4 and 5 add to 9: neither is removed and both texts fall back to their hints,
			// so the selection is dropped and the King on pile 1 then goes alone.
			Thirteens.Click(program, 4, 5);
			Assert.Equal("2C 2 Left", Thirteens.Pile(program, 4).Text);
			Assert.Equal("JC 2 Left", Thirteens.Pile(program, 5).Text);
			Thirteens.Click(program, 1);
			Assert.Equal(new[] { "1", "2", "2", "2", "2", "0", "0" }, Thirteens.Field<string[]>(program, "var__main_tableaudepth"));
			// Clicking the same pile twice clears the selection as well.
			Thirteens.Click(program, 4, 4);
			Assert.Equal("2C 2 Left", Thirteens.Pile(program, 4).Text);
			Thirteens.Click(program, 1);
			Assert.Equal(new[] { "0", "2", "2", "2", "2", "0", "0" }, Thirteens.Field<string[]>(program, "var__main_tableaudepth"));
		}));
	}

	[Fact]
	public void ASelectedCardMovesToAnEmptyPile()
	{
		Assert.Empty(Thirteens.Run(delegate(b4p program)
		{
			NewGame(program, clearable);
			int[] deck = Thirteens.Field<int[]>(program, "var__main_deck");
			// The King on pile 1 goes, then the Ace on pile 2 is selected and moved onto the now
			// empty pile 1.
			Thirteens.Click(program, 1, 2, 1);
			Assert.Same(Thirteens.Image(program, deck[1]), Thirteens.Pile(program, 1).MyBitmap);
			Assert.Same(Thirteens.Image(program, 60), Thirteens.Pile(program, 2).MyBitmap);
			Assert.Equal(new[] { "1", "0", "1", "1", "1", "0", "0" }, Thirteens.Field<string[]>(program, "var__main_tableaudepth"));
		}));
	}

	[Fact]
	public void HintsShowTheCardUnderTheTopAndTheCount()
	{
		Assert.Empty(Thirteens.Run(delegate(b4p program)
		{
			NewGame(program, clearable);
			// With hints on, a text is the card under the top and the pile's depth; with nothing
			// under the top, three spaces take the card's place.
			Assert.Equal("   1 Left", Thirteens.Pile(program, 1).Text);
			Deal(program, 1);
			Assert.Equal("KC 2 Left", Thirteens.Pile(program, 1).Text);
			Assert.Equal("AC 2 Left", Thirteens.Pile(program, 2).Text);
		}));
		// This run keeps the random shuffle, since blank texts don't depend on the cards.
		Assert.Empty(Thirteens.Run(delegate(b4p program)
		{
			((CEnhancedCheckBox)program.htControls["__main_hintsbox"]).Checked = false;
			Button(program, "newbutton").PerformClick();
			Deal(program, 1);
			for (int pile = 1; pile <= 5; pile++)
				Assert.Equal("", Thirteens.Pile(program, pile).Text);
		}));
	}

	[Fact]
	public void AClearedTableEndsTheGame()
	{
		Assert.Empty(Thirteens.Run(delegate(b4p program)
		{
			NewGame(program, clearable);
			Thirteens.Click(program, 1, 2, 3, 4, 5);
			Deal(program, 1);
			Thirteens.Click(program, 1, 2, 3);
			Deal(program, 1);
			Thirteens.Click(program, 3, 4, 5, 4, 1, 5, 2);
			for (int i = 0; i < 3; i++)
			{
				Deal(program, 1);
				Thirteens.Click(program, 1, 2, 3, 4);
				Deal(program, 1);
				Thirteens.Click(program, 2, 3, 4, 5, 5, 1);
			}
			Deal(program, 1);
			// Pile 7 holds the last King of clearable, which goes alone and hides the pile.
			Thirteens.Click(program, 7);
			Assert.False(Thirteens.Pile(program, 7).Visible);
			// The six tops are ranks 6, 7, 6, 7, 6, 7, cleared as the pairs 1 and 2, 3 and 4, 5
			// and 6.
			Thirteens.Click(program, 1, 2, 3, 4, 5, 6);
			Assert.Same(Thirteens.Image(program, 59), Thirteens.Pile(program, 6).MyBitmap);
			Assert.All(Thirteens.Field<string[]>(program, "var__main_tableaudepth"), depth => Assert.Equal("0", depth));
			AssertGameOver(program);
		}));
	}

	[Fact]
	public void ATableWithNoMoveLeftEndsTheGame()
	{
		Assert.Empty(Thirteens.Run(delegate(b4p program)
		{
			// Arrange puts the four Aces and three 2s last, so after all nine deals Aces top piles
			// 1 to 4 and 2s top piles 5 to 7; with no King and no pair adding to 13, the game
			// ends.
			NewGame(program, 1, 1, 1, 1, 2, 2, 2);
			Deal(program, 9);
			Assert.Equal(new[] { "10", "10", "10", "10", "10", "1", "1" }, Thirteens.Field<string[]>(program, "var__main_tableaudepth"));
			AssertGameOver(program);
		}));
	}

	/// <summary>
	/// A finished game disables all seven piles and enables New and the hints box again.
	/// </summary>
	static void AssertGameOver(b4p program)
	{
		for (int pile = 1; pile <= 7; pile++)
			Assert.False(Thirteens.Pile(program, pile).Enabled);
		Assert.True(Button(program, "newbutton").Enabled);
		Assert.True(((CEnhancedCheckBox)program.htControls["__main_hintsbox"]).Enabled);
	}
}
