/*
 * Lets scripts use ArrayList objects in two ways: CArrayList.Property, reached through Run, acts
 * on a live list at run time, while Tzor and TzorProperty write matching C# source into
 * StringBuilders instead. Lists are kept in CRunner.htControls under a lower-cased name, wrapped
 * in a WrapControl. addArrayList and ShortAdd register them for the interpreter, and Tzor
 * registers an underscore-prefixed name with a null control. Both member paths step place.WordI
 * past the word after the list name, read the member name and switch on it, so they must consume
 * words in the same order.
 */
using System.Collections;
using System.Text;
using System.Windows.Forms;
using Dbasic.Other;

namespace Dbasic.Controls
{
	//  ***** CControlsمادر همه ****************************************
	public abstract class CControls
	{
		/// <summary>
		/// Passed as the mode flag to RunCode, nextWord and TzorCode: MATH calls are read back
		/// through vDouble, STRING calls through vString.
		/// </summary>
		protected const bool MATH = false;		protected const bool STRING = true;
		protected CRunner CRunner;

		// -----  اجرای متدها و خاصیت ها -----
		public MethodReturn Run(string name, Place place, bool assign, ref Locals locals)
		{	return Property(name, place, assign, ref locals);	}
		/// <summary>
		/// name is the key into CRunner.htControls, and assign is true when the member is the
		/// target of an assignment.
		/// </summary>
		protected abstract MethodReturn Property(string name, Place place, bool assign, ref Locals locals);

		// -----  اجرای رویدادها در زمان اجرای برنامه -----
		public abstract void AddRunTimeEvent(object sender, string eventName);

		/// <summary>
		/// Doubles the quotes of a text placed inside a verbatim string literal.
		/// </summary>
		protected static string EscapeVerbatim(string text)
		{
			// A null text is handed back as it is, so Replace is never called on it.
			if (text == null)
			{return text;}
			// Example: a"b becomes a""b.
			return text.Replace("\"", "\"\"");
		}

		// ----- محاسباتی CControl ساخت دو  -----
		public CControls()
		{	}
		public CControls(CRunner CRunner)
		{
			this.CRunner = CRunner;
		}
	}

	//  -----  ArrayListکنترل  -----
	public class CArrayList : CControls, ITzorControl
	{
		// ----- محاسباتی CControl ساخت دو  -----
		public CArrayList(CRunner CRunner):base(CRunner){}

		//  -----  خاصیت ها و متدها  -----
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			// The name must already be in htControls, and its WrapControl must hold an ArrayList,
			// or the casts throw.
			ArrayList c = (ArrayList)((WrapControl)this.CRunner.htControls[name]).control;
    		place.WordI++;
			Word w = CRunner.nextWord(STRING, ref place);		// خاصیت
			string nameProp = w.Value;
			// When assigning, one more word is skipped before the arguments are read.
			if (assign)	place.WordI++;

			switch (nameProp)
			{
				case "add":
					w = CRunner.GetWord(place.LineI, place.WordI);
					if (w.Value != "(")
						CRunner.ThrowError("Missing \"(\".", place.LineI);
					// Evaluates the argument as a string, then resumes from the place RunCode
					// returns, and the increment steps past the word that follows it.
					RunReturn r0 = CRunner.RunCode(place, STRING, true, ref locals);
					place = r0.place;
					place.WordI++;
					c.Add(r0.vString);
					return new MethodReturn(place);

				case "insert":
					w = CRunner.GetWord(place.LineI, place.WordI);
					if (w.Value != "(")
						CRunner.ThrowError("Missing \"(\".", place.LineI);
					RunReturn r1 = CRunner.RunCode(place, MATH, true, ref locals);
					place = r1.place;
					place.WordI++;
					// The cast drops the fraction, so 2.7 becomes index 2.
					int index = (int) r1.vDouble;
					r1 = CRunner.RunCode(place, STRING, true, ref locals);
					place = r1.place;
					place.WordI++;
					c.Insert(index, r1.vString);
					return new MethodReturn(place);

				case "count":
					return new MethodReturn(place, c.Count.ToString(CRunner.cul), 0);

				case "removeat":
					w = CRunner.GetWord(place.LineI, place.WordI);
					if (w.Value != "(")
						CRunner.ThrowError("Missing \"(\".", place.LineI);
					RunReturn r3 = CRunner.RunCode(place, MATH, true, ref locals);
					place = r3.place;
					place.WordI++;
					c.RemoveAt((int)r3.vDouble);
					return new MethodReturn(place);

				case "remove":
					w = CRunner.GetWord(place.LineI, place.WordI);
					if (w.Value != "(")
						CRunner.ThrowError("Missing \"(\".", place.LineI);
					RunReturn r4 = CRunner.RunCode(place, STRING, true, ref locals);
					place = r4.place;
					place.WordI++;
					c.Remove(r4.vString);
					return new MethodReturn(place);

				case "clear":
					c.Clear();
					return new MethodReturn(place);

				case "item":
					if (assign)
					{
						RunReturn rr0 = CRunner.RunCode(place, MATH, true, ref locals);
						place = rr0.place;
						int i = (int) rr0.vDouble;
						place.WordI++;				//  =
						place.WordI++;				//  item
						// The literal true is the same flag as STRING.
						RunReturn rr01 = CRunner.RunCode(place, true, true, ref locals);
						place = rr01.place;
						c[i] = rr01.vString;
						return new MethodReturn(place);
					}
					else
					{
						place.WordI++;				//	(
						RunReturn rr1 = CRunner.RunCode(place, MATH, true, ref locals);
						place = rr1.place;
						int i = (int) rr1.vDouble;
						place.WordI++;				//	)
						// A bad index makes ArrayList throw ArgumentOutOfRangeException.
						return new MethodReturn(place, c[i].ToString(), 0);
					}

				case "indexof":
					place.WordI++;
					RunReturn rr2 = CRunner.RunCode(place, STRING, true, ref locals);
					place = rr2.place;
					string s = rr2.vString;
					
					// The word after the first argument picks the form: a comma reads two more
					// numbers and passes them to ArrayList.IndexOf as a start index and a count,
					// otherwise the whole list is searched. Either form gives -1 when nothing
					// matches.
					w = CRunner.nextWord(STRING, ref place);
					if (w.Value == ",")
					{
						RunReturn rr3 = CRunner.RunCode(place, MATH, true, ref locals);
						place = rr3.place;
						int index1 = (int) rr3.vDouble;
						place.WordI++;
						RunReturn rr4 = CRunner.RunCode(place, MATH, true, ref locals);
						place = rr4.place;
						place.WordI++;
						int index2 = (int) rr4.vDouble;
						return new MethodReturn(place, c.IndexOf(s, index1, index2).ToString(CRunner.cul), 0);
					} 
					else
						return new MethodReturn(place, c.IndexOf(s).ToString(CRunner.cul), 0);

				case "reverse":
					c.Reverse();
					return new MethodReturn(place);

				case "sort":					// sort%arraylist.sort(index)
					RunReturn r5 = CRunner.RunCode(place, MATH, true, ref locals);
					place = r5.place;
					int indexCompare = (int)r5.vDouble;
					// The comparers are built lazily, once per CRunner, and then reused. Any value
					// other than 0, 1 or 2 leaves the list as it is but still advances place.
					switch (indexCompare)
					{
						case 0:	// case sensitive
							if (this.CRunner.caseCompare == null)
								this.CRunner.caseCompare = new Comparer(CRunner.cul);
							c.Sort(this.CRunner.caseCompare);
							break;
						case 1:	// case insensitive
							if (this.CRunner.caseNotCompare == null)
								this.CRunner.caseNotCompare = new CaseInsensitiveComparer(CRunner.cul);
							c.Sort(this.CRunner.caseNotCompare);
							break;
						case 2:	// numbers
							if (this.CRunner.numbersCompare == null)
								this.CRunner.numbersCompare = new CCompareNumbers();
							c.Sort(this.CRunner.numbersCompare);
							break;
					}
					place.WordI++;
					return new MethodReturn(place);
			}
			// An unknown member name does nothing and only gives back the current place.
			return new MethodReturn(place);
		}

		//  -----  AddRunTimeEvent  -----
		public override void AddRunTimeEvent(object sender, string name)
		{	}

		// -----  اضافه کردن به زمان اجرا -----
		public MethodReturn addArrayList(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn r = CRunner.RunCode(place, STRING, true, ref locals);
			place = r.place;
			// Hashtable.Add throws if the lower-cased name is already registered.
			string name = r.vString.ToLower(CRunner.cul); //فعلا بزرگ و کوچکی حروف مهم نیست
			place.WordI++;

			ArrayList control = new System.Collections.ArrayList();
			this.CRunner.htControls.Add(name, new WrapControl(control, this));

			return new MethodReturn(place);
		}

		// -----  کاستوم کنترل tool box ساخت -----
		public void ShortAdd(string s)
		{
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			
			string par1, par2;
			int r1, c1, r2, c2;
			// Only par2, the list name, is used from the parsed text.
			CBuildDesigner.ArrayListGetProperties(s, out par1, out par2, out r1, out c1, out r2, out c2);

			this.CRunner.htControls.Add(par2.ToLower(CRunner.cul), new WrapControl(arrayList, this));		
		}

		// ----- ساخت متغیر در برنامه زمان اجرا tzor -----
		public void Tzor(StringBuilder global, StringBuilder init, string s)
		{
			string par1, par2;
			int r1, c1, r2, c2;
			CBuildDesigner.ArrayListGetProperties(s, out par1, out par2, out r1, out c1, out r2, out c2);
			
			// Example: List1 becomes _list1. Removing the key before adding it lets a repeated
			// call replace the entry instead of throwing. The null control records the name only,
			// because the real list lives in the generated program.
			par2 = "_" + par2.ToLower(CRunner.cul);
			this.CRunner.htControls.Remove(par2);
			this.CRunner.htControls.Add(par2, new WrapControl(null, this));			// برای تز

			// global gets the field declaration, and init creates the list and adds it to the
			// generated program's own htControls.
			global.Append("ArrayList " + par2 + " = null;\r\n");
			init.Append(par2 + " = new ArrayList();\r\n");
			init.Append("htControls.Add(\"" + par2 + "\"," + par2 + ");\r\n");
		}

		//  -----  TzorProperty  -----
		public void TzorProperty(StringBuilder data, ref Place place, bool rString, string name, bool assign)
		{
			// rString says whether the emitted expression must give a string (true) or a double
			// (false).
			place.WordI++;
			Word w = CRunner.nextWord(STRING, ref place);		// خاصیت
			string nameProp = w.Value;
			if (assign)	place.WordI++;

			switch (nameProp)
			{
				case "add":
					data.Append(name + ".Add(");
					CRunner.CMesharsher.TzorCode(ref place, STRING, data, true);
					data.Append(")");
					place.WordI++;
					return;

				case "insert":
					// The (int)( ) wrapper truncates the index just as the interpreter's cast
					// does.
					data.Append(name + ".Insert((int)(");
					CRunner.CMesharsher.TzorCode(ref place, MATH, data, true);
					data.Append("),");
					place.WordI++;
					CRunner.CMesharsher.TzorCode(ref place, STRING, data, true);
					data.Append(")");
					place.WordI++;
					return;

				case "count":
					// Example for list _a: a string context gives _a.Count.ToString(cul), a
					// numeric one gives (double)_a.Count.
					if (rString)
						data.Append(name + ".Count.ToString(cul)");
					else
						data.Append("(double)" + name + ".Count");
					return;

				case "removeat":
					data.Append(name + ".RemoveAt((int)(");
					CRunner.CMesharsher.TzorCode(ref place, MATH, data, true);
					place.WordI++;
					data.Append("))");
					return;

				case "remove":
					data.Append(name + ".Remove(");
					CRunner.CMesharsher.TzorCode(ref place, STRING, data, true);
					place.WordI++;
					data.Append(")");
					return;

				case "clear":
					data.Append(name + ".Clear()");
					return;

				case "item":
					if (assign)
					{
						data.Append(name + "[(int)(");
						CRunner.CMesharsher.TzorCode(ref place, MATH, data, true);
						data.Append(")] = ");
						place.WordI++;				//  =
						place.WordI++;				//  item
						CRunner.CMesharsher.TzorCode(ref place, STRING, data, true);
					}
					else
					{
						// In a numeric context the element text is wrapped as Double.Parse(…,
						// cul).
						if (!rString)
							data.Append("Double.Parse(");
						place.WordI++;				//	(
						data.Append(name + "[(int)(");
						CRunner.CMesharsher.TzorCode(ref place, MATH, data, true);
						data.Append(")].ToString()");
						place.WordI++;				//	)
						if (!rString)
							data.Append(",cul)");
					}
					return;

				case "indexof":
					place.WordI++;
					if (!rString)
						data.Append("(double)");
					data.Append(name + ".IndexOf(");
					CRunner.CMesharsher.TzorCode(ref place, STRING, data, true);
					// As in Property, a comma adds the start index and count arguments.
					w = CRunner.nextWord(STRING, ref place);
					if (w.Value == ",")
					{
						data.Append(",(int)(");
						CRunner.CMesharsher.TzorCode(ref place, MATH, data, true);
						data.Append("),(int)(");
						place.WordI++;
						CRunner.CMesharsher.TzorCode(ref place, MATH, data, true);
						place.WordI++;
						data.Append(")");
					}
					data.Append(")");
					if (rString)
						data.Append(".ToString(cul)");
					return;

				case "reverse":
					data.Append(name + ".Reverse()");
					return;

				case "sort":
					// The emitted code asks Other.GetComparar for a comparer by the truncated
					// index.
					data.Append(name + ".Sort(Other.GetComparar((int)(");
					CRunner.CMesharsher.TzorCode(ref place, MATH, data, true);
					data.Append(")))");
					place.WordI++;
					return;
			}
		}
	}
}
