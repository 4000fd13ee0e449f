/*
 * Parses text into numbered blocks. A line that is @ followed by a number starts a block, and the
 * lines after it become its body until the next marker. @999 ends parsing, keeps the open block
 * and returns true. Exec rebuilds the list on every call, and the results are read back through
 * GetElementNum and GetElement.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TextDataAnalyzer
{
	public class AtMarkIndexFormat
	{
		public class Element
		{
			public List<string> lines = new List<string>();
			public int index = -1;
		};
		List<Element> mElementList;
		
		public AtMarkIndexFormat()
		{
		}

		public Element GetElement(int no)
		{
			if(no < 0 || no >= mElementList.Count) return null;

			return mElementList[no];
		}

		public int GetElementNum()
		{
			// -1 means Exec has not run yet; after Exec an empty list gives 0.
			if(mElementList == null) return -1;
			
			return mElementList.Count;
		}
		
		public bool Exec(string allText)
		{
			mElementList = new List<Element>();

			// \r\n is listed first so that a CRLF pair counts as one break and does not produce an
			// empty line.
			string[] lines_delim = new string[]{"\r\n","\r","\n"};
			string[] lines = allText.Split(lines_delim, StringSplitOptions.None);

			Element element = null;

			foreach(string oneline in lines)
			{
				int element_index = -1;

				// Text from the first // onward is ignored only for marker detection; body lines
				// keep their comment because the raw line is stored.
				int cmt_pos = oneline.IndexOf("//");
				string parse_str = (cmt_pos >= 0) ? oneline.Substring(0, cmt_pos) : oneline;
				
				Match m = Regex.Match(parse_str, @"@.+");
				ushort no;
				// The number is parsed with every @ removed, and ushort.TryParse's default style
				// accepts surrounding spaces. So "@12 // note" gives 12, while "@abc" fails and is
				// treated as a body line.
				if(m.Success && ushort.TryParse(parse_str.Replace("@", string.Empty), out no))
				{
					parse_str = parse_str.Replace("@", string.Empty);
					
					if(no == 999)
					{
						// The block still open is stored before returning, so the last block
						// before @999 is kept.
						if(element != null) mElementList.Add(element);
						return true;
					}

					if(element != null) mElementList.Add(element);

					element = new Element();
					element.index = no;

					element_index = 0;
				}
				else
				{
					// Lines before the first marker have no element and are dropped.
					if(element != null) element.lines.Add(oneline);

					element_index++;
				}
			}

			// Ending without @999 returns false, and the block still open is not added to the
			// list.
			return false;
		}
	};
}
