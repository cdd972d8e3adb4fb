/*
 * Stores an integer of any length as a sign flag plus a string of letters, where 'A' is digit 0
 * and 'Z' is 25, with the most significant digit first. Every constructor and arithmetic result
 * goes through Normalize, which strips leading 'A' digits from the magnitude so that comparison
 * can go by length first and then by character. The + and - operators reduce every mix of signs to
 * adding or subtracting non-negative magnitudes. They copy operands through the string cast and
 * the string constructor, so changesign never alters the caller's objects.
 */
using System;

namespace Base26Calculations
{
	public class Base26
	{
		/// <summary>
		/// Magnitude digits only, without the sign. After Normalize it is never empty and has no
		/// leading 'A' unless it is exactly "A".
		/// </summary>
		private string value;
		private bool sign_negative;

		private static Random autoRand;


		public Base26() 
		{
			value = "A";
			sign_negative = false;
			Normalize();		
		}

		/// <summary>
		/// A leading '-' is split off into the sign and the rest is normalized, so "-abc" becomes
		/// magnitude "BC" with the sign set.
		/// </summary>
		public Base26(string newval) 
		{
			if (newval == null) 
			{
				value = "NULL";
				sign_negative = false;
			}
			else 
			{
				if ((newval.Length > 1) && (newval.Substring(0,1) == "-"))
				{
					value = newval.Substring(1);
					sign_negative = true;
				}
				else 
				{
					value = newval;
					sign_negative = false;
				}
			}
			Normalize();
		}


		public static Base26 operator +(Base26 first, Base26 second) 
		{
			if (first.sign_negative && second.sign_negative)
			{
				Base26 tmp1 = new Base26((string)first);
				tmp1.changesign();
				Base26 tmp2 = new Base26((string)second);
				tmp2.changesign();
				Base26 tmp3 = tmp1 + tmp2;
				tmp3.changesign();
				return tmp3;
			}
			if (first.sign_negative && !second.sign_negative)
			{
				Base26 tmp1 = new Base26((string)first);
				tmp1.changesign();
				return (second - tmp1);
			}
			if (!first.sign_negative && second.sign_negative)
			{
				Base26 tmp2 = new Base26((string)second);
				tmp2.changesign();
				return (first - tmp2);
			}


			string result = "";
			int carry = 0;

			int maxlength = first.value.Length;
			if (second.value.Length > maxlength) maxlength = second.value.Length;

			// Adds digit by digit from the right end, treating missing digits of the shorter
			// operand as 0. Example: "BC" + "BBB" gives C+B=D, B+B=C and 0+B=B, so the result is
			// "BCD".
			for (int i=0; i<maxlength; i++)
			{
				int digit_first = 0;
				if (i<first.value.Length) digit_first = ((int)first.value[first.value.Length - 1 - i] - 65);
				int digit_second = 0;
				if (i<second.value.Length) digit_second = ((int)second.value[second.value.Length - 1 - i] - 65);

				int thisresult = digit_first + digit_second + carry;
				carry = 0;
				if (thisresult > 25) 
				{
					carry = 1;
					thisresult = thisresult - 26;
				}
				result = Convert.ToChar(65 + thisresult) + result;
			}

			// A leftover carry becomes a new leading digit 'B' (1). For example, Z + B is 25+1=26,
			// which is written "BA".
			if (carry > 0)
			{
				result = Convert.ToChar(65 + carry) + result;
			}

			Base26 After = new Base26(result);
			After.Normalize();
			return After;
		}


		public static Base26 operator -(Base26 first, Base26 second) 
		{
			if (first.sign_negative && second.sign_negative)
			{
				Base26 tmp1 = new Base26((string)first);
				tmp1.changesign();
				Base26 tmp2 = new Base26((string)second);
				tmp2.changesign();
				Base26 tmp3 = tmp1 - tmp2;
				// (-a)-(-b) equals -(a-b). The sign is flipped only for a nonzero result, so zero
				// is never stored as "-A".
				if (tmp3.value != "A") tmp3.changesign();
				return tmp3;
			}
			if (first.sign_negative && !second.sign_negative)
			{
				Base26 tmp1 = new Base26((string)first);
				tmp1.changesign();
				Base26 tmp3 = tmp1 + second;
				tmp3.changesign();
				return tmp3;
			}
			if (!first.sign_negative && second.sign_negative)
			{
				Base26 tmp2 = new Base26((string)second);
				tmp2.changesign();
				return (first + tmp2);
			}

			// Swapping puts the larger magnitude on the left, which keeps every result digit in
			// 0..25. For example, C - F is computed as -(F - C) = -D.
			if (second > first)
			{
				Base26 tmp3 = second - first;
			    tmp3.changesign();
			    return tmp3;
			}

			string result = "";
			int carry = 0;

			int maxlength = first.value.Length;
			if (second.value.Length > maxlength) maxlength = second.value.Length;

			for (int i=0; i<maxlength; i++)
			{
				int digit_first = 0;
				if (i<first.value.Length) digit_first = ((int)first.value[first.value.Length - 1 - i] - 65);
				int digit_second = 0;
				if (i<second.value.Length) digit_second = ((int)second.value[second.value.Length - 1 - i] - 65);

				// Borrow subtraction: a negative column gets 26 added and takes 1 from the next
				// column. Example: "BA" - "B" gives 0-1 → 25 'Z' with a borrow, then 1-0-1=0, so
				// "AZ", which normalizes to "Z".
				int thisresult = digit_first - digit_second - carry;
				carry = 0;
				if (thisresult < 0) 
				{
					carry = 1;
					thisresult = thisresult + 26;
				}
				result = Convert.ToChar(65 + thisresult) + result;
			}

			if (carry > 0)
			{
				result = Convert.ToChar(65 + carry) + result;
			}

			Base26 After = new Base26(result);
			After.Normalize();
			return After;
		}


		public void Normalize()
		{
			value = value.ToUpper();
			value = value.Trim();
			string newvalue = "";
			for (int i=0; i<value.Length; i++)
			{
                // A '-' survives only in the first position and letters are kept. Digits 0-9 map
                // to 'A'-'J' (so "12" becomes "BC"), and every other character becomes the zero
                // digit 'A'.
                if ((value[i] == '-') && (i == 0)) 
                {
                    newvalue += value[i];
                }
                else 
                {
                    if ((value[i] >= 'A') && (value[i] <= 'Z')) 
                    {
                        newvalue += value[i];
                    }
                    else
                    {
                        if ((value[i] >= '0') && (value[i] <= '9'))
                        {
                            newvalue = newvalue + Convert.ToChar(value[i] + 65 - 48);
                        }
                        else
                        {
                            newvalue = newvalue + 'A';
                        }
                    }
				}
			}
			value = newvalue;
			// Stripping leading zero digits is what lets operator > compare magnitudes by length
			// first. An empty or all-zero value ends up as the single digit "A".
			while ((value.Length > 1) && (value.Substring(0,1) == "A"))
			{
				value = value.Substring(1);
			}		
			if (value == "") value = "A";
		}


		public static bool operator <(Base26 first, Base26 second) 
		{
            return (second > first);
		}


		/// <summary>
		/// Signs decide first, and two negatives compare with their magnitudes swapped. For
		/// magnitudes of equal length, the first differing letter decides because letters are in
		/// digit order, e.g. "BZ" &gt; "BC". Equal values give false.
		/// </summary>
		public static bool operator >(Base26 first, Base26 second) 
		{
			if (!first.sign_negative && second.sign_negative) return true;
			if (first.sign_negative && !second.sign_negative) return false;
			if (first.sign_negative && second.sign_negative) return (new Base26(second.value) > new Base26(first.value));

			if (first.value.Length > second.value.Length) return true;
			if (first.value.Length < second.value.Length) return false;

			for (int i=0; i<first.value.Length; i++)
			{
				if (first.value[i] > second.value[i]) return true;
				if (first.value[i] < second.value[i]) return false;
			}
			return false; //they are equal, none is greater than the other one
		}


		public void changesign()
		{
			sign_negative = !sign_negative;
		}

		public bool is_negative()
		{
			return sign_negative;
		}


		public void Random(int nr_of_digits)
		{
			// Each digit is uniform over 0..25 because NextDouble stays below 1. Leading 'A'
			// digits are then stripped, so the result may have fewer than nr_of_digits digits.
			if (autoRand == null) autoRand = new Random();
			sign_negative = false;
			value = "";
			for (int i=0; i<nr_of_digits; i++)
			{
				value = value + Convert.ToChar(65 + (int)(autoRand.NextDouble() * 26));
			}
			Normalize();
		}


		public static explicit operator string(Base26 from)
		{
		    if (!from.sign_negative) return from.value;
		    return "-" + from.value;
		}


		public override string ToString()
		{
		    if (!sign_negative) return value;
		    return "-" + value;
		}

		public static bool operator == (Base26 first, Base26 second)
		{
			// The object casts compare references, so a null operand does not recurse into this
			// operator. Two nulls are equal; one null is not.
			if (((object)first == null) || ((object)second == null)) return ((object)first == (object)second);
			return ((first.value == second.value) && (first.sign_negative == second.sign_negative));
		}

		public static bool operator != (Base26 first, Base26 second)
		{
			return !(first == second);
		}
		 
		public override bool Equals(object other)
		{
			return (other is Base26 && this == (Base26)other);
		}

		/// <summary>
		/// Sums the character codes of the magnitude and negates the sum for negative values, so
		/// values equal under == always hash equally.
		/// </summary>
		public override int GetHashCode()
		{
			int result = 0;
			for (int i=0; i<value.Length; i++)
			{
				result += value[i];
			}
			if (sign_negative) result = 0 - result;
			return result;
		}

		public void Testcode()
		{
			Base26 a1 = new Base26("abc");
			Base26 a2 = new Base26("bbb");
			Base26 a3 = a1 + a2;

			a1 = new Base26("UCXVDBNG");
			a2 = new Base26("BZCYXUY");
			a3 = a1 + a2;

			a1.Random(8);
			a2.Random(7);
			a3 = a1 + a2;
		}
   }
}
