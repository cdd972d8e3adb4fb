/*
 * Stores a program's licensing fields as profile values in an XML file and runs a round trip. Main
 * saves fixed values through one instance and reads them back through a fresh one. It then prints
 * the sum, difference and comparison of two Base26 numbers and the mail addresses found in a text.
 * Both Program_Settings methods share one ccXML_File that is built only when first needed. A save
 * followed by a load on the same instance can therefore skip the disk unless the load asks to
 * ignore the cache.
 */
using System;
using Base26Calculations;
using ccXML;
using Seldenix;

namespace Example
{
	/// <summary>
	/// The settings of a program that uses the library, kept as profile values in an XML file
	/// </summary>
	public class Program_Settings : Settings_with_Licensing
	{
		public string Filename;
		/// <summary>
		/// Parsed file shared by SaveSettings and LoadSettings; it stays null until one of them
		/// first needs it.
		/// </summary>
		private ccXML_File cache;

		public Program_Settings(string filename)
		{
			Filename = filename;
		}

		public override void SaveSettings()
		{
			// Built from the file on first use, so the values set below are added to whatever the
			// file already held rather than to an empty tree.
			if (cache == null) cache = new ccXML_File(Filename);
			cache.SetValue("Licensing", "ID", ID);
			cache.SetValue("Licensing", "Code", Code);
			cache.SetValue("Licensing", "Init", Init);
			cache.SetValue("Licensing", "Activationcode", Activationcode);
			cache.SetValue("Licensing", "LicensedUntil", LicensedUntil);
			cache.SetValue("Licensing", "Warned_about_5_days_left", Warned_about_5_days_left);
			cache.SetValue("Licensing", "Warned_about_license_expired", Warned_about_license_expired);
			cache.Write_to_file(Filename);
		}

		public override void LoadSettings(bool ignore_cache)
		{
			// Passing true re-reads the file even when a tree is cached, so values written since
			// the last read are seen, whether this instance or another one wrote them.
			if (ignore_cache || (cache == null)) cache = new ccXML_File(Filename);
			ID = cache.GetValue("Licensing", "ID", "");
			Code = cache.GetValue("Licensing", "Code", "");
			Init = cache.GetValue("Licensing", "Init", "");
			Activationcode = cache.GetValue("Licensing", "Activationcode", "");
			LicensedUntil = cache.GetValue("Licensing", "LicensedUntil", "");
			Warned_about_5_days_left = cache.GetValue("Licensing", "Warned_about_5_days_left", false);
			Warned_about_license_expired = cache.GetValue("Licensing", "Warned_about_license_expired", false);
		}
	}


	public class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length < 4)
			{
				Console.WriteLine("usage: dotnet run --project example -- FILE.xml A B \"TEXT\"");
				return 1;
			}

			Program_Settings saved = new Program_Settings(args[0]);
			saved.ID = "4711";
			// The ampersand, angle brackets and non-ASCII letter must survive the write and the
			// read unchanged.
			saved.Code = "Example & Co. <Büro>";
			saved.Init = "2026-12-11";
			saved.Activationcode = "";
			saved.LicensedUntil = "2027-12-31";
			saved.Warned_about_5_days_left = true;
			saved.SaveSettings();

			Program_Settings loaded = new Program_Settings(args[0]);
			// A fresh instance has no cache, so every value printed below comes from the file just
			// written.
			loaded.LoadSettings(true);
			Console.WriteLine("Settings loaded from " + args[0] + ":");
			Console.WriteLine("  ID = " + loaded.ID);
			Console.WriteLine("  Code = " + loaded.Code);
			Console.WriteLine("  Init = " + loaded.Init);
			Console.WriteLine("  Activationcode = " + loaded.Activationcode);
			Console.WriteLine("  LicensedUntil = " + loaded.LicensedUntil);
			Console.WriteLine("  Warned_about_5_days_left = " + loaded.Warned_about_5_days_left);
			Console.WriteLine("  Warned_about_license_expired = " + loaded.Warned_about_license_expired);

			Base26 a = new Base26(args[1]);
			Base26 b = new Base26(args[2]);
			Console.WriteLine(a + " + " + b + " = " + (a + b));
			Console.WriteLine(a + " - " + b + " = " + (a - b));
			Console.WriteLine(a + " > " + b + ": " + (a > b));

			Console.WriteLine("Addresses in the text:");
			foreach (string address in Email_Utilities.Parse_Mailaddresses(args[3]))
				Console.WriteLine("  " + address);
			return 0;
		}
	}
}
