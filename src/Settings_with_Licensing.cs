/*
 * Finds and checks email addresses in free text, reduces mail session logs to the server's last
 * reply line, and declares a base for settings objects that carry license fields. The address
 * scanners share one rule set: char_ok_in_mailaddress decides which characters may belong to an
 * address and, more strictly, which may start or end one. Parse_Mailaddresses and
 * Parse_Mailaddress then apply the same checks to the parts before and after '@'.
 * ExtractAddressfromEmailString and ExtractDomain are wrappers over these parsers. IsValidEmail
 * uses a separate regular expression, so it can judge a string differently.
 */
using System;

namespace Seldenix
{
	/// <summary>
	/// Routines useful in various programs for manipulating Email Adresses and delivery reports as well as other configuration classes.
	/// </summary>
	public class Email_Utilities
	{
		public static bool IsValidEmail(string email)
		{
			string pattern = @"
				^[a-zA-Z0-9]                 # Match a letter or digit at the beginning.
				([\w\.-]*                    # Followed by zero or more word characters or dots or dashes
				[a-zA-Z0-9])?                # and one characters or digit, unless the letter or digit stands alone.
				 @                           # Followed by an at sign.
				[a-zA-Z0-9]                  # followed by one character or digit.
				([\w\.-]*                    # Followed by zero or more word characters or dots or dashes
				[a-zA-Z0-9])?                # and one characters or digit, unless the character or digit stands alone.
				\.                           # Followed by one dot.
				[a-zA-Z]                     # Followed by one letter.
				[a-zA-Z\.]*                  # Followed by zero or more letters or dots.
				[a-zA-Z]                     # Followed by one letter.
				$
				";
			System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(pattern,
					 System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);

			bool isValid = false;
			if (String.IsNullOrEmpty(email))
			{
				isValid = false;
			}
			else
			{
				isValid = re.IsMatch(email);
			}
			return isValid;
		}

		public static string ExtractAddressfromEmailString(string instr)
		{
			// Parse_Mailaddresses already lowercases its input. The result is therefore the first
			// address that passes its checks, in lower case, or "" when none does.
			System.Collections.ArrayList a = Parse_Mailaddresses(instr);
			if (a.Count == 0) return "";
			return a[0].ToString().ToLower();
		}

		public static bool char_ok_in_mailaddress(char achar)
		{
			return char_ok_in_mailaddress(achar, false);
		}

		public static bool char_ok_in_mailaddress(char achar, bool firstchar)
		{
			// Space, control characters and anything beyond '~' (DEL and all non-ASCII) are never
			// part of an address. The listed delimiters, such as '<', ',' and ';', end an address.
			if (achar <= ' ') return false;
			if (achar > '~') return false;
			switch (achar)
			{
				case '\\':
				case '\"':
				case '|':
				case '(':
				case ')':
				case ';':
				case ':':
				case '[':
				case ']':
				case '<':
				case '>':
				case ',':
				case '?':
					return false; 
			}
			// The stricter first-character set is also used to trim the end of a candidate.
			// Punctuation such as '!' or an apostrophe is therefore dropped from both edges but
			// kept inside, as in "o'neil".
			if (firstchar)
			{
				switch (achar)
				{
					case '?':
					case '*':
					case '+':
					case '$':
					case '%':
					case '/':
					case '\'':
					case '~':
					case '=':
					case '&':
					case '!':
					case '#':
						return false;	
				}
			}
			return true;
		}

		public static string ExtractDisplaynamefromEmailString(string instr)
		{
			if (instr.IndexOf("\"") < 0) return "";
			instr = instr.Substring(instr.IndexOf("\"") + 1);
			if (instr.IndexOf("\"") < 0) return "";
			return instr.Substring(0, instr.IndexOf("\""));
		}

		public static System.Collections.ArrayList Parse_Mailaddresses(string instr) // extracts all mailadresses of a string
		{
			string s;
			string str = instr;
			str = str.ToLower();
			System.Collections.ArrayList result = new System.Collections.ArrayList();
			// Each pass skips characters that cannot start an address, collects the following run
			// of allowed characters, then trims trailing characters that cannot end one. Any
			// character fit to start an address is also allowed inside one, so every pass consumes
			// input and the loop ends.
			while (str.Length > 0)
			{
				s = "";
				while ((str.Length > 0) && (!char_ok_in_mailaddress(str[0], true))) str = str.Substring(1);
				while ((str.Length > 0) && (char_ok_in_mailaddress(str[0]))) { s = s + str[0]; str = str.Substring(1); }
				while ((s.Length > 0) && (!char_ok_in_mailaddress(s.Substring(s.Length - 1)[0], true))) s = s.Substring(0, s.Length - 1);
				s = s.ToLower();
				if ((s.IndexOf("@", 0) > 0) && (s.IndexOf("@", 0) < (s.Length - 1))) //at least one character before and after @
				{
					string domainpart = s.Substring(s.IndexOf("@", 0) + 1);
					if ((domainpart.IndexOf("@", 0) <= 0) && //not another @ in domainpart (although this should not happen, says RFC)
						(domainpart.IndexOf(".", 0) > 0) && //if there is at least one "." in domainpart
						(domainpart.Substring(0, 1) != "_") && // not at the beginning
						(domainpart.Substring(domainpart.Length - 1) != "_") && // and not at the end
						(domainpart.Substring(0, 1) != "-") &&
						(domainpart.Substring(domainpart.Length - 1) != "-") &&
						(domainpart.Substring(0, 1) != ".") &&
						(domainpart.Substring(domainpart.Length - 1) != ".")
					   )
					{
						string localpart = s.Substring(0, s.IndexOf("@", 0));
						if ((localpart.Length >= 1) && // at least one character in localpart
							(localpart.Substring(localpart.Length - 1) != "_") && // not ending with a _
							(localpart.Substring(0, 1) != "-") && // not at the beginning
							(localpart.Substring(localpart.Length - 1) != "-") && // not at the end
							(localpart.Substring(0, 1) != ".") && // not at the beginning
							(localpart.Substring(localpart.Length - 1) != ".") // not at the end
						   )
						result.Add(s);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Uses the same scan and checks as Parse_Mailaddresses but only on the first run of
		/// address characters. If that run fails, the method returns false even when a later run
		/// would pass, and all outputs stay "".
		/// </summary>
		public static bool Parse_Mailaddress(string instr, out string fulladdress, out string localpart, out string domainpart) // extracts first mailadress of a string
		{
			string s;
			string str = instr;
			str = str.ToLower();
			fulladdress = "";
			localpart = "";
			domainpart = "";
			s = "";
			while ((str.Length > 0) && (!char_ok_in_mailaddress(str[0], true))) str = str.Substring(1);
			while ((str.Length > 0) && (char_ok_in_mailaddress(str[0]))) { s = s + str[0]; str = str.Substring(1); }
			while ((s.Length > 0) && (!char_ok_in_mailaddress(s.Substring(s.Length - 1)[0], true))) s = s.Substring(0, s.Length - 1);
			s = s.ToLower();
			if (s.IndexOf("@", 0) <= 0) return false;
			if (s.IndexOf("@", 0) >= (s.Length - 1)) return false; //at least one character before and after @
			string domainpart_x = s.Substring(s.IndexOf("@", 0) + 1);
			if (domainpart_x.IndexOf("@", 0) > 0) return false; //not another @ in domainpart (although this should not happen, says RFC)
			if (domainpart_x.IndexOf(".", 0) <= 0) return false; //if there is no "." in domainpart
			if (domainpart_x.Substring(0, 1) == "_") return false; // not at the beginning
			if (domainpart_x.Substring(domainpart_x.Length - 1) == "_") return false; // and not at the end
			if (domainpart_x.Substring(0, 1) == "-") return false; // not at the beginning
			if (domainpart_x.Substring(domainpart_x.Length - 1) == "-") return false; // and not at the end
			if (domainpart_x.Substring(0, 1) == ".") return false; // not at the beginning
			if (domainpart_x.Substring(domainpart_x.Length - 1) == ".") return false; // and not at the end
			string localpart_x = s.Substring(0, s.IndexOf("@", 0));
			if (localpart_x.Length < 1) return false; // at least one character in localpart
			if (localpart_x.Substring(localpart_x.Length - 1) == "_") return false; // not ending with a _
			if (localpart_x.Substring(0, 1) == "-") return false; // not at the beginning
			if (localpart_x.Substring(localpart_x.Length - 1) == "-") return false; // not at the end
			if (localpart_x.Substring(0, 1) == ".") return false; // not at the beginning
			if (localpart_x.Substring(localpart_x.Length - 1) == ".") return false; // not at the end
			fulladdress = s;
			localpart = localpart_x;
			domainpart = domainpart_x;
			return true;
		}

		public static string ExtractDomain(string in_address) // return empty string if not a valid email or input_string
		// or return domain part of email address
		{
			string fulladdress = "";
			string localpart = "";
			string domainpart = "";
			if (!Parse_Mailaddress(in_address, out fulladdress, out localpart, out domainpart)) return "";
			return domainpart;
		}



		/// <summary>
		/// Unlike the address parsers, this does not skip leading delimiters: only the run of
		/// allowed characters at the very start of istr is examined. Any '@' in that run means an
		/// address, not a domain. An empty run fails the dot test before any Substring call.
		/// </summary>
		public static bool is_a_domain(string istr) // returns true if a domain is found
		{
			string s = "";
			while ((istr.Length > 0) && (char_ok_in_mailaddress(istr[0]))) { s = s + istr[0]; istr = istr.Substring(1); }
			if (s.IndexOf("@", 0) >= 0) return false;
			string domainpart = s;
			if (domainpart.IndexOf(".", 0) <= 0) return false; //if there is no "." in domainpart
			if (domainpart.Substring(0, 1) == "_") return false; // not at the beginning
			if (domainpart.Substring(domainpart.Length - 1) == "_") return false; // and not at the end
			if (domainpart.Substring(0, 1) == "-") return false; // not at the beginning
			if (domainpart.Substring(domainpart.Length - 1) == "-") return false; // and not at the end
			if (domainpart.Substring(0, 1) == ".") return false; // not at the beginning
			if (domainpart.Substring(domainpart.Length - 1) == ".") return false; // and not at the end
			return true;
		}

        /// <summary>
        /// Keeps only the last line of the trimmed log. Characters are dropped from the front until
        /// no "\r\n" remains, which leaves "\n" plus the final line, and that "\n" is then removed.
        /// Example: "220 ready\r\n250 OK" gives "250 OK".
        /// </summary>
        public static string Chilkat_extract_Serverresponse_from_SMTP_Sessionlog(string Sessionlog, string LastSmtpStatus) 
		{
			string result = Sessionlog;
			result = result.Trim();

			if (result.Length > 2) 
			{
				if (result.Substring(result.Length - 2, 2) == "\r\n") 
					result = result.Substring(0, result.Length - 2); //last \r\n

				while ((result.IndexOf("\r\n") >= 0) && (result.Length > 1))
					result = result.Substring(1);
				
				if (result.Length > 1) 
				{
					if (result.Substring(0,1) == "\n") 
						result = result.Substring(1);
				}
			} 
			else 
			{
				// A log of two characters or fewer after trimming is replaced by LastSmtpStatus.
				result = LastSmtpStatus; //better than empty rubbish
			}
			return result;
		}

        /// <summary>
        /// Uses the same last-line extraction as the SMTP variant and also removes one leading
        /// '&lt;'. Short logs are returned trimmed, with no fallback value.
        /// </summary>
        public static string Chilkat_extract_Serverresponse_from_POP3_Sessionlog(string Sessionlog) 
		{
			string result = Sessionlog;
			result = result.Trim();

			if (result.Length > 2) 
			{
				if (result.Substring(result.Length - 2, 2) == "\r\n") 
					result = result.Substring(0, result.Length - 2); //last \r\n

				while ((result.IndexOf("\r\n") >= 0) && (result.Length > 1))
					result = result.Substring(1);
				
				if (result.Length > 1) 
				{
					if (result.Substring(0,1) == "\n") 
						result = result.Substring(1);
				}

				if (result.IndexOf("<") == 0) //else return as it was in Log
				  result = result.Substring(1);
			} 
			return result;
		}
	}


	/// <summary>
	/// Base class for program settings that carry licensing information
	/// </summary>
	public abstract class Settings_with_Licensing 
	{
		public string ID;
		public string Code;
		public string Init;
		public string Activationcode;
		public string LicensedUntil;
		public bool Warned_about_5_days_left;
		public bool Warned_about_license_expired;

		/// <summary>
		/// Derived classes decide where settings are stored; nothing in this base class calls these
		/// two methods.
		/// </summary>
		public abstract void SaveSettings(); 
		public abstract void LoadSettings(bool ignore_cache);

		/// <summary>
		/// Resets every license string to "" and both warning flags to false. The constructor calls
		/// it, and it can be called again to clear an instance.
		/// </summary>
		public void Settings_with_Licensing_Init()
		{
			ID = "";
			Code = "";
			Init = "";
			Activationcode = "";
			LicensedUntil = "";
			Warned_about_5_days_left = false;
			Warned_about_license_expired = false;
		}


		public Settings_with_Licensing()
		{
			Settings_with_Licensing_Init();
		}

	}
}
