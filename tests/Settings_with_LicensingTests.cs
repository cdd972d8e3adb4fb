/*
 * Checks the address helpers of Email_Utilities against inputs they accept and inputs they reject.
 * It also checks how the last server reply is pulled from session logs and what
 * Settings_with_Licensing_Init resets. Found addresses come back lower-cased. Rejection shows up
 * as false or as an empty string rather than as an exception.
 */
using System.Collections;
using Example;
using Seldenix;
using Xunit;

namespace BackEnd.Tests
{
	public class Settings_with_LicensingTests
	{
		[Fact]
		public void IsValidEmail()
		{
			Assert.True(Email_Utilities.IsValidEmail("john.doe@mail.example.com"));
			// A domain without a dot is not accepted.
			Assert.False(Email_Utilities.IsValidEmail("john.doe@example"));
			Assert.False(Email_Utilities.IsValidEmail(""));
		}

		[Fact]
		public void Parse_Mailaddresses_finds_every_address_in_order()
		{
			ArrayList found = Email_Utilities.Parse_Mailaddresses("\"John\" <John@Example.com>, jane@example.org; x@nodot, a.@b.com, -c@d.com");
			Assert.Equal(new object[] { "john@example.com", "jane@example.org" }, found.ToArray());
			Assert.Equal("john@example.com", Email_Utilities.ExtractAddressfromEmailString("To: <John@Example.com>"));
			Assert.Equal("", Email_Utilities.ExtractAddressfromEmailString("no address here"));
		}

		[Fact]
		public void Parse_Mailaddress_splits_the_first_address()
		{
			string fulladdress, localpart, domainpart;
			// Only the first address in the string is split, and the result is lower-cased like
			// the list parser's.
			Assert.True(Email_Utilities.Parse_Mailaddress("<Info@Example.com>, b@c.org", out fulladdress, out localpart, out domainpart));
			Assert.Equal(new[] { "info@example.com", "info", "example.com" }, new[] { fulladdress, localpart, domainpart });
			Assert.Equal("example.com", Email_Utilities.ExtractDomain("<info@example.com>"));
			Assert.False(Email_Utilities.Parse_Mailaddress("no address", out fulladdress, out localpart, out domainpart));
			Assert.Equal("", fulladdress + localpart + domainpart);
			Assert.Equal("", Email_Utilities.ExtractDomain("x@-y.com"));
			Assert.Equal("", Email_Utilities.ExtractDomain("x.@y.com"));
		}

		[Fact]
		public void Displayname_domain_and_characters()
		{
			Assert.Equal("John Doe", Email_Utilities.ExtractDisplaynamefromEmailString("\"John Doe\" <j@d.com>"));
			// A display name whose quote is never closed yields an empty string.
			Assert.Equal("", Email_Utilities.ExtractDisplaynamefromEmailString("\"John <j@d.com>"));
			Assert.True(Email_Utilities.is_a_domain("example.com"));
			Assert.False(Email_Utilities.is_a_domain("a@example.com"));
			Assert.False(Email_Utilities.is_a_domain(".com"));
			Assert.True(Email_Utilities.char_ok_in_mailaddress('#'));
			// The second argument narrows the accepted characters: # passes by default but not
			// when it is true.
			Assert.False(Email_Utilities.char_ok_in_mailaddress('#', true));
			Assert.False(Email_Utilities.char_ok_in_mailaddress('<'));
			Assert.False(Email_Utilities.char_ok_in_mailaddress('ä'));
		}

		[Fact]
		public void Extracts_the_last_server_response()
		{
			// The last non-blank line of the log is returned; when there is none, the second
			// argument is returned instead.
			Assert.Equal("250 OK", Email_Utilities.Chilkat_extract_Serverresponse_from_SMTP_Sessionlog("220 ready\r\nMAIL FROM:<a@b.com>\r\n250 OK\r\n", "421"));
			Assert.Equal("421", Email_Utilities.Chilkat_extract_Serverresponse_from_SMTP_Sessionlog(" \r\n", "421"));
			// A leading < on the last line is stripped before the line is returned.
			Assert.Equal("+OK bye", Email_Utilities.Chilkat_extract_Serverresponse_from_POP3_Sessionlog("+OK ready\r\n<+OK bye\r\n"));
		}

		[Fact]
		public void Settings_with_Licensing_Init_resets_the_licensing_fields()
		{
			// The constructor only stores the name, so no file is touched here.
			Program_Settings settings = new Program_Settings("unused.xml");
			settings.ID = settings.Code = settings.Init = settings.Activationcode = settings.LicensedUntil = "x";
			settings.Warned_about_5_days_left = settings.Warned_about_license_expired = true;
			settings.Settings_with_Licensing_Init();
			Assert.Equal("", settings.ID + settings.Code + settings.Init + settings.Activationcode + settings.LicensedUntil);
			Assert.False(settings.Warned_about_5_days_left || settings.Warned_about_license_expired);
		}
	}
}
