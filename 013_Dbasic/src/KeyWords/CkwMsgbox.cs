/*
 * Shows a Windows Forms message box and returns the pressed button's DialogResult as an integer.
 * The arguments are the text, then an optional title, a button code and an icon code; each is read
 * only if a comma follows the one before it. Omitted parts default to an empty title, OK and the
 * Question icon. Method evaluates the arguments and shows the box itself, while TzorCodeKatan
 * emits a MessageBox.Show call with the same defaults.
 */
using Dbasic;
using System.Windows.Forms;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Summary description for CkwMsgbox.
	/// </summary>
	public class CkwMsgbox : CkeyWords
	{
		public CkwMsgbox(CRunner CRunner)
			:base (CRunner)
		{
			
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

			RunReturn returnStruct;
			returnStruct = CRunner.RunCode(place, true, true, ref locals);
			string text = returnStruct.vString;

			string title="";

			place = returnStruct.place;

			MessageBoxButtons btns=MessageBoxButtons.OK;
			MessageBoxIcon icon=MessageBoxIcon.Question;

			Word nextWord = CRunner.nextWord(false, ref place);
			if (nextWord.Value == ",")
			{
				place.WordI++;

				returnStruct = new RunReturn();
				returnStruct = CRunner.RunCode(place, true, true, ref locals);

				place = returnStruct.place;
				title = returnStruct.vString;

				nextWord = CRunner.nextWord(false, ref place);
				if (nextWord.Value == ",")
				{
					place.WordI++;

					returnStruct = CRunner.RunCode(place, false, true, ref locals);

					place = returnStruct.place;
					int number = (int)(returnStruct.vDouble);

					// Codes 0 to 5 pick OK, OKCancel, AbortRetryIgnore, YesNoCancel, YesNo and
					// RetryCancel; any other code leaves OK.
					switch (number)
					{
						case 2:
							btns=MessageBoxButtons.AbortRetryIgnore;
							break;
						case 0:
							btns=MessageBoxButtons.OK;
							break;
						case 1:
							btns=MessageBoxButtons.OKCancel;
							break;
						case 5:
							btns=MessageBoxButtons.RetryCancel;
							break;
						case 4:
							btns=MessageBoxButtons.YesNo;
							break;
						case 3:
							btns=MessageBoxButtons.YesNoCancel;
							break;
					}
				}

				// The icon is looked for only after a title. Without a button argument no comma
				// remains here, so the icon keeps its default.
				nextWord = CRunner.nextWord(false, ref place);
				if (nextWord.Value == ",")
				{
					place.WordI++;

					returnStruct = CRunner.RunCode(place, false, true, ref locals);

					place = returnStruct.place;
					int number = (int)(returnStruct.vDouble);

					// Codes 0, 16, 32, 48 and 64 pick None, Hand, Question, Exclamation and
					// Asterisk; any other code leaves Question.
					switch (number)
					{
						case 48:
							icon=MessageBoxIcon.Exclamation;
							break;
						case 16:
							icon=MessageBoxIcon.Hand;
							break;
						case 0:
							icon=MessageBoxIcon.None;
							break;
						case 32:
							icon=MessageBoxIcon.Question;
							break;
						case 64:
							icon=MessageBoxIcon.Asterisk;
							break;
					}
				}
			}

			place.WordI++;

			// The DialogResult is cast to int, for example 1 for OK or 6 for Yes.
			int res = (int)MessageBox.Show(text, title, btns, icon);

			return new MethodReturn(place, res.ToString(CRunner.cul), 0);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;

			// position marks where the emitted call begins, so that a (double) cast can be
			// inserted in front of the whole call at the end.
			int position = data.Length;
			data.Append("((int)MessageBox.Show(");

			CRunner.CMesharsher.TzorCode(ref place, true, data, true);

			Word word = CRunner.nextWord(false, ref place);
			if (word.Value == ",")
			{
				place.WordI++;
				data.Append(",");
				CRunner.CMesharsher.TzorCode(ref place, true, data, true);

				Word nextWord = CRunner.nextWord(false, ref place);
				if (nextWord.Value == ",")
				{
					place.WordI++;

					// The generated code casts the code straight to the enum, whose values are the
					// same numbers the switches in Method accept.
					data.Append(",(MessageBoxButtons)");
					CRunner.CMesharsher.TzorCode(ref place, false, data, true);

					nextWord = CRunner.nextWord(false, ref place);
					if (nextWord.Value == ",")
					{
						place.WordI++;
						
						data.Append(",(MessageBoxIcon)");
						CRunner.CMesharsher.TzorCode(ref place, false, data, true);

						data.Append(",MessageBoxDefaultButton.Button1");
					}
					else
						data.Append(",MessageBoxIcon.Question,MessageBoxDefaultButton.Button1");
				}
				else
					data.Append(",MessageBoxButtons.OK,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1");
			}
			else
				data.Append(",\"\",MessageBoxButtons.OK,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1");

			place.WordI++;

			if (rString)
			{
				data.Append("))");
				data.Append(".ToString(cul)");
			}
			else
			{
				data.Append("))");
				data.Insert(position, "(double)");
			}
				
		}
	}
}
