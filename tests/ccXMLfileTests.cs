/*
 * Exercises ccXML_File and ccXML_Element. The tests write a tree to a file or a string and parse
 * it back, look up and replace elements by path, and make deep copies. They also store typed
 * profile values as entries under named sections. GetValue and the ccGetProfile methods fall back
 * to the given default whenever a section or entry is absent.
 */
using System.IO;
using ccXML;
using Xunit;

namespace BackEnd.Tests
{
	public class ccXMLfileTests
	{
		[Fact]
		public void Writes_and_reads_back_a_file_and_a_string()
		{
			ccXML_File file = new ccXML_File();
			file.SetValue("Main", "Name", "a & <b> ä");
			file.SetValue("Main", "Count", 42);
			string filename = Path.GetTempFileName();
			file.Write_to_file(filename);
			ccXML_File from_file = new ccXML_File(filename);
			// The constructor has already parsed the file into memory, so the reads below still
			// work after the file is deleted.
			File.Delete(filename);
			Assert.Equal("a & <b> ä", from_file.GetValue("Main", "Name", ""));
			Assert.Equal(42, from_file.GetValue("Main", "Count", 0));

			ccXML_File from_string = new ccXML_File();
			Assert.True(from_string.Read_from_string(file.Convert_to_string()));
			Assert.Equal("a & <b> ä", from_string.GetValue("Main", "Name", ""));
			ccXML_File with_empty_elements = new ccXML_File();
			Assert.True(with_empty_elements.Read_from_string("<root><a/><b name=\"x\" /><c>v</c></root>"));
			Assert.Equal("v", with_empty_elements.RootElement["root/c"].tostring());

			// The file was deleted above, so reading it must fail.
			Assert.False(new ccXML_File().Read_from_file(filename));
			Assert.False(new ccXML_File().Read_from_string(""));
		}

		[Fact]
		public void Finds_adds_and_copies_elements()
		{
			ccXML_Element root = new ccXML_Element("root");
			ccXML_Element a = new ccXML_Element("a");
			a.Add(new ccXML_Element("b", "value"));
			root.Add(a);
			// find_subelement starts below the element itself and ignores letter case, while an
			// indexer path begins with the element's own name.
			Assert.Equal("value", root.find_subelement("A/B").tostring());
			Assert.Equal("value", root["root/a/b"].tostring());
			Assert.Null(root["a/c"]);

			ccXML_Element to = new ccXML_Element("to");
			a.copy_all_subelements(ref to);
			Assert.Equal("value", to["b"].tostring());
			to["b"].Add(new ccXML_Element("c"));
			// The copy is deep: a child added under the copied b does not appear under the source.
			Assert.Null(a["a/b/c"]);
			ccXML_Element copy = new ccXML_Element();
			copy.CopyFrom(a);
			Assert.Equal("value", copy["a/b"].tostring());
			copy["a/b"].set_value("changed");
			Assert.Equal("value", a["a/b"].tostring());

			ccXML_File file = new ccXML_File();
			file.SetValue("Main", "Count", 42);
			// Replacing the stored entry through its profile path changes what GetValue reads.
			file.RootElement["profile/section name=\"Main\"/entry name=\"Count\""] = new ccXML_Element("entry name=\"Count\"", 7);
			Assert.Equal(7, file.GetValue("Main", "Count", 0));
		}

		[Fact]
		public void Profile_values_of_each_type_and_their_defaults()
		{
			ccXML_File file = new ccXML_File();
			file.SetValue("Main", "Name", "text");
			file.SetValue("Main", "Count", 42);
			file.SetValue("Main", "Flag", false);
			file.ccSetProfileValue("Main", "Big", 12345678901L);
			file.ccSetProfileValue("Main", "Yes", "yes");
			Assert.Equal("text", file.ccGetProfileString("Main", "Name", ""));
			Assert.Equal(42, file.ccGetProfileInt("Main", "Count", 0));
			Assert.False(file.ccGetProfileBool("Main", "Flag", true));
			Assert.Equal(12345678901L, file.ccGetProfileLong("Main", "Big", 0));
			// The string yes is read back as true when a bool is requested.
			Assert.True(file.GetValue("Main", "Yes", false));
			Assert.Equal("default", file.GetValue("Other", "Name", "default"));
			Assert.Equal(-1, file.GetValue("Main", "Missing", -1));
			Assert.True(new ccXML_File().GetValue("Main", "Flag", true));
		}
	}
}
