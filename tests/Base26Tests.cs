/*
 * Pins down Base26 behaviour through its operators and methods. The tests cover parsing of
 * letters, digits, a leading minus and other characters, and addition and subtraction across signs
 * with carries and borrows. They also cover ordering, equality, hashing and Random. Each check
 * builds fresh values, and several confirm that the operands are left unchanged afterwards.
 */
using Base26Calculations;
using Xunit;

namespace BackEnd.Tests
{
	public class Base26Tests
	{
		[Fact]
		public void Parses_letters_digits_and_sign()
		{
			Assert.Equal("BC", new Base26("abc").ToString());
			// Each digit maps to the letter at that index, so 1 becomes B and 9 becomes J.
			Assert.Equal("BJ", new Base26("19").ToString());
			// An unrecognised character counts as A, and an empty string yields A, the zero value;
			// leading A's are dropped as in abc.
			Assert.Equal("XAY", new Base26("x?y").ToString());
			Assert.Equal("A", new Base26("").ToString());
			Base26 negative = new Base26("-aac");
			Assert.True(negative.is_negative());
			Assert.Equal("-C", (string)negative);
		}

		[Fact]
		public void Adds_with_carry_and_mixed_signs_leaving_the_operands_alone()
		{
			// Z is 25 and B is 1, so the sum 26 carries into BA.
			Assert.Equal("BA", (new Base26("Z") + new Base26("B")).ToString());
			Assert.Equal("C", (new Base26("-B") + new Base26("D")).ToString());
			Assert.Equal("-C", (new Base26("B") + new Base26("-D")).ToString());
			Base26 a = new Base26("-B");
			Base26 b = new Base26("-C");
			Assert.Equal("-D", (a + b).ToString());
			Assert.Equal("-B", a.ToString());
			Assert.Equal("-C", b.ToString());
			// Adding a value to itself must not alter it partway through: -B plus -B is -C.
			Assert.Equal("-C", (a + a).ToString());
		}

		[Fact]
		public void Subtracts_with_borrow_and_negative_results_leaving_the_operands_alone()
		{
			Assert.Equal("Z", (new Base26("BA") - new Base26("B")).ToString());
			Assert.Equal("-C", (new Base26("B") - new Base26("D")).ToString());
			Assert.Equal("F", (new Base26("B") - new Base26("-E")).ToString());
			Base26 a = new Base26("-B");
			Assert.Equal("-D", (a - new Base26("C")).ToString());
			Assert.Equal("B", (a - new Base26("-C")).ToString());
			// Equal magnitudes cancel to A, which must compare equal to a plain, non-negative A.
			Assert.True(a - new Base26("-B") == new Base26("A"));
			Assert.Equal("-B", a.ToString());
		}

		[Fact]
		public void Compares_and_equates()
		{
			Assert.True(new Base26("BA") > new Base26("Z"));
			Assert.True(new Base26("B") < new Base26("C"));
			Assert.True(new Base26("B") > new Base26("-C"));
			Assert.False(new Base26("-C") > new Base26("B"));
			Assert.True(new Base26("-B") > new Base26("-C"));
			Assert.True(new Base26("-C") < new Base26("-B"));
			Assert.False(new Base26("-B") > new Base26("-B"));
			Assert.False(new Base26("-B") < new Base26("-B"));
			Assert.True(new Base26("ab") == new Base26("B"));
			Assert.True(new Base26("B") != new Base26("-B"));
			Assert.True(new Base26("B").Equals(new Base26("b")));
			Assert.False(new Base26("B").Equals("B"));
			Assert.Equal(new Base26("-CD").GetHashCode(), new Base26("-acd").GetHashCode());
		}

		[Fact]
		public void Random_gives_at_most_n_letters_never_negative()
		{
			Base26 number = new Base26("-B");
			for (int i = 0; i < 50; i++)
			{
				// Random overwrites the value in place and drops the earlier minus sign.
				number.Random(5);
				Assert.False(number.is_negative());
				Assert.Matches("^[A-Z]{1,5}$", number.ToString());
			}
		}
	}
}
