/*
 * Keeps an XML-like document as a tree of elements, reads it from a file or string with a
 * character-by-character scanner, writes it back indented, and serves as a sectioned settings
 * store. Each element's Name holds the whole opening-tag text including attributes. Lookups
 * therefore match tags such as section name="Mail" as plain text, case-insensitively, while
 * closing tags use only the first word. Profile values live under profile, then section name="…",
 * then entry name="…" below the root. The getters fall back to a default when any level is
 * missing, while the setters create missing levels first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace ccXML
{
	public class ccXML_File
	{
		public ccXML_Element RootElement;

		public ccXML_File()
		{
			RootElement = new ccXML_Element();
		}

		public ccXML_File(string import_from_filename) 
		{
			RootElement = new ccXML_Element();
			Read_from_file(import_from_filename);
		}

		public bool Read_from_file(string filename)
		{		
			// A missing file gives false and leaves RootElement empty; the path constructor
			// ignores this result.
			if (!File.Exists(filename)) return false;
			using (StreamReader infile = new StreamReader(filename))
			{
			 	return Read_from_TextReader(infile);
			}
		}

		public bool Read_from_string(string instr)
		{		
			StringReader infile = new StringReader(instr);
			return Read_from_TextReader(infile);
		}

        //read until opening tag (which is first_tag)
		private bool Read_from_TextReader(TextReader infile) 
		{
		    int current;
		    char character;
		    string first_tag;
		    // Skips text and any tag beginning with "?xml" or "!" until the first real tag, which
		    // becomes the root name. End of input before that tag returns false. A self-closing
		    // root such as <settings/> is complete at once; otherwise the root reads its own
		    // children up to its closing tag.
		    do 
			{
			    current = infile.Read();
			    if (current < 0) return false;
			    character = (char)current;
				if (character == '<') 
				{
					first_tag = "";
					do 
					{
				 	  	current = infile.Read();
			   			if (current < 0) return false;
			   			character = (char)current;
					    if (character != '>') first_tag = first_tag + character;
					
					} while (character != '>');
					first_tag = first_tag.Trim();
					if (!first_tag.StartsWith("?xml", StringComparison.Ordinal) && !first_tag.StartsWith("!", StringComparison.Ordinal)) break;
				}
			} while (true);
			
			RootElement.Name = first_tag.TrimEnd('/').Trim();
			if (first_tag.EndsWith("/", StringComparison.Ordinal)) return true;
			return RootElement.Read_from_file(infile);
		}

		private void Write_to_TextWriter(TextWriter outfile) 
		{
			outfile.WriteLine("<?xml version = \"1.0\" encoding = \"UTF-8\" standalone = \"yes\" ?>");
			RootElement.Write_to_file(outfile, 0);
			// The writer is closed here. Convert_to_string still works because the StringBuilder
			// keeps the text after its StringWriter is closed.
			outfile.Close();
		}

		public void Write_to_file(string filename)
		{
			using (StreamWriter outfile = new StreamWriter(filename))
			{
				Write_to_TextWriter(outfile);
			}
		}

		public string Convert_to_string()
		{
  		   System.Text.StringBuilder result = new StringBuilder();
		   System.IO.StringWriter sw = new StringWriter(result);
		   Write_to_TextWriter(sw);
		   return result.ToString();

		}


		/// <summary>
		/// Tag texts are matched whole, so an entry is found only if it was stored with exactly
		/// this spelling, e.g. entry name="Port".
		/// </summary>
		private ccXML_Element ccGetProfileValue(string section, string entry)
		{
			ccXML_Element profile = RootElement.find_subelement("profile");
			if (profile == null) return null;
			ccXML_Element profile_section = profile.find_subelement("section name=\"" + section + "\"");
			if (profile_section == null) return null;
			ccXML_Element profile_entry = profile_section.find_subelement("entry name=\"" + entry + "\"");
			return profile_entry;
		}

		public string ccGetProfileString(string section, string entry, string defaultvalue)
		{
			ccXML_Element val = ccGetProfileValue(section, entry);
			if (val == null) return defaultvalue;
			return val.tostring();
		}

		/// <summary>
		/// The default applies only when the entry is missing. A present but non-numeric value
		/// makes Int32.Parse throw.
		/// </summary>
		public int ccGetProfileInt(string section, string entry, int defaultvalue)
		{
			ccXML_Element val = ccGetProfileValue(section, entry);
			if (val == null) return defaultvalue;
			return val.toint();
		}

		public long ccGetProfileLong(string section, string entry, long defaultvalue)
		{
			ccXML_Element val = ccGetProfileValue(section, entry);
			if (val == null) return defaultvalue;
			return val.tolong();
		}

		/// <summary>
		/// tobool treats anything except "false" as true, so an empty entry reads as true.
		/// </summary>
		public bool ccGetProfileBool(string section, string entry, bool defaultvalue)
		{
			ccXML_Element val = ccGetProfileValue(section, entry);
			if (val == null) return defaultvalue;
			return val.tobool();
		}


		/// <summary>
		/// Each level is looked up first and created only if absent, so repeated calls reuse one
		/// path and return the same entry element.
		/// </summary>
		private ccXML_Element ccMakeProfileValue(string section, string entry)
		{
			ccXML_Element profile = RootElement.find_subelement("profile");
			if (profile == null) 
			{
				profile = new ccXML_Element("profile");
				RootElement.Add(profile);
			}
			ccXML_Element profile_section = profile.find_subelement("section name=\"" + section + "\"");
			if (profile_section == null) 
			{
				profile_section = new ccXML_Element("section name=\"" + section + "\"");
				profile.Add(profile_section);
			}
			ccXML_Element profile_entry = profile_section.find_subelement("entry name=\"" + entry + "\"");
			if (profile_entry == null) 
			{
				profile_entry = new ccXML_Element("entry name=\"" + entry + "\"");
				profile_section.Add(profile_entry);
			}
			return profile_entry;
		}

		public void ccSetProfileValue(string section, string entry, string stringvalue)
		{
			ccXML_Element profile_entry = ccMakeProfileValue(section, entry);
			profile_entry.set_value(stringvalue);
		}

		public void ccSetProfileValue(string section, string entry, int intvalue)
		{
			ccXML_Element profile_entry = ccMakeProfileValue(section, entry);
			profile_entry.set_value(intvalue);
		}

		public void ccSetProfileValue(string section, string entry, long longvalue)
		{
			ccXML_Element profile_entry = ccMakeProfileValue(section, entry);
			profile_entry.set_value(longvalue);
		}

		public void ccSetProfileValue(string section, string entry, bool boolvalue)
		{
			ccXML_Element profile_entry = ccMakeProfileValue(section, entry);
			profile_entry.set_value(boolvalue);
		}

		new public void SetValue(string section, string entry, string stringvalue)
		{
			ccSetProfileValue(section, entry, stringvalue);
		}

		new public void SetValue(string section, string entry, int intvalue)
		{
			ccSetProfileValue(section, entry, intvalue);
		}

		new public void SetValue(string section, string entry, bool boolvalue)
		{
			ccSetProfileValue(section, entry, boolvalue);
		}

		new public string GetValue(string section, string entry, string defaultval)
		{
			return ccGetProfileString(section, entry, defaultval);
		}

		new public int GetValue(string section, string entry, int defaultval)
		{
			return ccGetProfileInt(section, entry, defaultval);
		}

		new public bool GetValue(string section, string entry, bool defaultval)
		{
			return ccGetProfileBool(section, entry, defaultval);
		}
		
	}


	public class ccXML_Element
	{
		public string Name;
		private string Value;
		public System.Collections.Generic.List<ccXML_Element> sub_elements;
		
		public ccXML_Element()
		{
			Name = "";
			Value = "";
			sub_elements = new List<ccXML_Element>();
		}

		public ccXML_Element(string newName, string newValue)
		{
			Name = newName;
			set_value(newValue);
			sub_elements = new List<ccXML_Element>();
		}

		public ccXML_Element(string newName, int newValue)
		{
			Name = newName;
			set_value(newValue);
			sub_elements = new List<ccXML_Element>();
		}

		public ccXML_Element(string newName, long newValue)
		{
			Name = newName;
			set_value(newValue);
			sub_elements = new List<ccXML_Element>();
		}

		public ccXML_Element(string newName, bool newValue)
		{
			Name = newName;
			set_value(newValue);
			sub_elements = new List<ccXML_Element>();
		}

		public ccXML_Element(string newName)
		{
			Name = newName;
			Value = "";
			sub_elements = new List<ccXML_Element>();
		}

		/// <summary>
		/// Deep copy: children are copied recursively, so changing the copy's tree never alters the
		/// source.
		/// </summary>
		public ccXML_Element(ccXML_Element from)
		{
			Name = from.Name;
			Value = from.Value;
			sub_elements = from.sub_elements.ConvertAll(element => new ccXML_Element(element));
		}

		/// <summary>
		/// Goes through the copy constructor so that the new children are copies rather than the
		/// source's own list.
		/// </summary>
		public void CopyFrom(ccXML_Element from)
		{
			Name = from.Name;
			Value = from.Value;
			sub_elements = new ccXML_Element(from).sub_elements;
		}

		public ccXML_Element this[string index]
		{
		   get
		   {
		   		return find_subelement(index);
		   }
		   set
		   {
		   		// The path must already resolve to an element. That element's name, value and
		   		// children are overwritten in place; the element itself is not replaced.
		   		find_subelement(index).CopyFrom(value);
		   }	
		}


		/// <summary>
		/// A path such as profile/section name="Mail" is split at the first '/'. The first part is
		/// matched against this element's own name before its direct children, and the rest is
		/// looked up recursively in the match. Case is ignored, the first matching child wins, and
		/// null means no match.
		/// </summary>
		public ccXML_Element find_subelement(string index)
		{
			string subtag = index;
			if (index.IndexOf('/') > -1)
			{
			   subtag = index.Substring(0, index.IndexOf("/"));
			   index = index.Substring(subtag.Length + 1);
			}
			else
			{
			   index = "";
			}

			// is index something within this object?
			if (Name.ToLower() == subtag.ToLower())
			    if (index != "") return find_subelement(index);
			    else return this;

			// must a sub_element contain it?
			foreach (ccXML_Element element in sub_elements)
			{
				if (element.Name.ToLower() == subtag.ToLower()) 
				{
				      if (index != "") return element.find_subelement(index);
				      else return element;
				}
			}
			return null;
		}


		public void Add(ccXML_Element addthis)
		{
	        sub_elements.Add(addthis);
		}

		/// <summary>
		/// An element with children writes its full tag text, then the children two spaces deeper,
		/// then a closing tag with just the first word; its own Value is not written. A root with
		/// an empty Name emits only its children. A leaf is written on one line with HTML-encoded
		/// text, e.g. &lt;entry name="Port"&gt;25&lt;/entry&gt;.
		/// </summary>
		public void Write_to_file(TextWriter outfile, int indent)
		{
			string blanks = "";
			int i;
			for (i=0; i<indent; i++) blanks = blanks + " ";
			string Name_without_attributes;
			if (Name.IndexOf(" ") < 0) 
			    Name_without_attributes = Name;
			else
			    Name_without_attributes = Name.Substring(0, Name.IndexOf(" "));

			if (sub_elements.Count > 0) //write sub elements
			{
				if (Name != "") outfile.WriteLine(blanks + "<" + Name + ">");
				foreach(ccXML_Element element in sub_elements)
				   element.Write_to_file(outfile, indent + 2);
				if (Name != "") outfile.WriteLine(blanks + "</" + Name_without_attributes + ">");

			}
			else //write element itself including its value
			   outfile.WriteLine(blanks + "<" + Name + ">" + Globals.HtmlEncode(Value) + "</" + Name_without_attributes + ">");
		}

        //assumes the outer container has been read already, starts
       	//with next external element
		public bool Read_from_file(TextReader infile)
		{
			string End_tag = "";
			string inner;
			string Name_without_attributes = "";
			// Each pass reads the text up to the next '<', then the tag up to '>'. Value is
			// overwritten on every pass, so it ends as the decoded text just before this element's
			// closing tag. For a parent that text is usually whitespace, which is trimmed to "".
			do
			{
				int current;
				string beginning = "";
				char character;
				do {
			    	current = infile.Read();
			    	if (current < 0) return false;
			    	character = (char)current;
					if (character != '<') 
					    beginning += character;
			    } while (character != '<');
				beginning = beginning.Trim();

				inner = "";
				do 
				{
					current = infile.Read();
					if (current < 0) return false;
					character = (char)current;
					if (character != '>') inner = inner + character;
				
				} while (character != '>');
				inner = inner.Trim();

                Value = Globals.HtmlDecode(beginning); 
				if (inner.IndexOf(" ") < 0) 
				    End_tag = inner;
				else
				    End_tag = inner.Substring(0, inner.IndexOf(" "));
				    
				if (Name.IndexOf(" ") < 0) 
				    Name_without_attributes = Name;
				else
				    Name_without_attributes = Name.Substring(0, Name.IndexOf(" "));
				//unless we reached the end of this element, read a sub element
				if (End_tag.ToLower() != "/" + Name_without_attributes.ToLower())
				{
				    // Any tag other than this element's closing tag opens a child, built from the
				    // tag text with a self-closing '/' removed. A self-closing child needs no
				    // further reading. End of input anywhere returns false and leaves the children
				    // read so far in place.
				    ccXML_Element New = new ccXML_Element(inner.TrimEnd('/').Trim());
				    if (!inner.EndsWith("/", StringComparison.Ordinal) && !New.Read_from_file(infile)) return false;
				    Add(New);
				}
				

			} while (End_tag.ToLower() != "/" + Name_without_attributes.ToLower());
			return true;
		}

		public int toint()
		{
			return Int32.Parse(Value);
		}

		public long tolong()
		{
			return Int64.Parse(Value);
		}

		public bool tobool()
		{
			return (Value.ToLower() != "false");
		}

		public string tostring()
		{
			return Value;
		}

		/// <summary>
		/// Appends deep copies, so to keeps any elements it already had.
		/// </summary>
		public void copy_all_subelements(ref ccXML_Element to)
		{
			foreach (ccXML_Element element in sub_elements)
			{
				ccXML_Element copyelement = new ccXML_Element(element);
				to.Add(copyelement);
			}
		}

		new public void set_value(string newval) 
		{
			Value = newval;
		}

		new public void set_value(int newval) 
		{
			Value = newval.ToString();
		}

		new public void set_value(long newval) 
		{
			Value = newval.ToString();
		}

		new public void set_value(bool newval) 
		{
			// Stores "True" or "False", which tobool reads back correctly because it compares with
			// "false" case-insensitively.
			if (newval) Value = "True"; else Value = "False";
		}
	}


	public class Globals 
	{
		/// <summary>
		/// Writing encodes and reading decodes with the matching System.Web helpers, so characters
		/// such as '&lt;' and '&amp;' in values survive a save and reload.
		/// </summary>
		public static string HtmlEncode(string Value)
		{
			return System.Web.HttpUtility.HtmlEncode(Value);
		}

		public static string HtmlDecode(string elementstr)
		{			
			return System.Web.HttpUtility.HtmlDecode(elementstr);
		}
	}

}
