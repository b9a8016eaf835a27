/*
 * Resolves the sender of an event handler. Without a following dot, its name is converted and
 * either returned (Method) or emitted (TzorCodeKatan). With a dot, the member access is handed to
 * the sender's control. Both helpers are public and take the name conversion as a parameter.
 */
using System;
using Dbasic;
using System.Text;
using Dbasic.Controls;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Summary description for CkwSender.
	/// </summary>
	public class CkwSender : CkeyWords
	{
		public CkwSender(CRunner CRunner)
			:base (CRunner)
		{
			
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return MethodHelper(place, ref locals, false);
		}

		/// <summary>
		/// fullName gives the name with its module (CkwSenderFullName).
		/// </summary>
		public MethodReturn MethodHelper(Place place, ref Locals locals, bool fullName)
		{
			string sender = (string)locals.Reg["sender"];

			if (CRunner.CheckNextWord(place))
			{
				Word nextWord = CRunner.nextWord(false, ref place);
				if (nextWord.Value == ".")
				{
                    CControls cControl = ((WrapControl)CRunner.htControls[sender]).cControl;

					bool visualVersion;

					// visualVersion is true when the dot expression starts a statement, that is,
					// when it is the first word of the line or follows for, then or else.
					if (place.WordI == 0)
						visualVersion = true;
					else
					{
						string lastWord = CRunner.GetWord(place.LineI, place.WordI-1).Value;
						if (lastWord == "for" || lastWord == "then" || lastWord == "else")
							visualVersion = true;
						else
							visualVersion = false;
					}

					// The control's own Run parses the rest from place, and its result is returned
					// directly.
					MethodReturn methodReturn = cControl.Run(sender, place, visualVersion, ref locals);
					return methodReturn;
				}
			}

			return new MethodReturn(place, fullName ? CRunner.ReturnFullName(sender) : CRunner.UnfixModuleNames(sender), 0);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			TzorHelper(data, ref place, rString, "UnfixModuleName");
		}

		/// <summary>
		/// methodName is the Other method that turns the sender into the name returned.
		/// </summary>
		public void TzorHelper(System.Text.StringBuilder data, ref Place place, bool rString, string methodName)
		{
            // Without a member access, the generated code drops the first character of sender
            // before converting it: a sender of "xbtn" yields "btn".
            if (CRunner.CheckNextWord(place))
			{
				Word nextWord = CRunner.nextWord(false, ref place);
				if (nextWord.Value == ".")
				{
					bool visualVersion;

					if (place.WordI == 0)
						visualVersion = true;
					else
					{
						string lastWord = CRunner.GetWord(place.LineI, place.WordI-1).Value;
						if (lastWord == "for" || lastWord == "then" || lastWord == "else")
							visualVersion = true;
						else
							visualVersion = false;
					}

					// Skips the dot and reads the member name; in statement form, one more word
					// after the member is skipped as well.
					place.WordI++;

					Word word = CRunner.nextWord(true, ref place);
					string fun = word.Value;
					if (visualVersion)
						place.WordI++;

                    // The C# expression that fetches the sender's control from htControls in the
                    // generated program.
                    const string strControlAccecc = "((Control)htControls[sender])";

					// Only members listed in CRunner.htSharedProperties can be generated on a
					// sender; any other member throws.
					if (CRunner.htSharedProperties.Contains(fun))
						CRunner.CMesharsher.SharedProperties(fun, data, ref place, rString, strControlAccecc, visualVersion);
					else
						throw new Exception("Unknown control type. You should use Control(Sender,Type) instead.");

				}
				else
					data.Append("Other." + methodName + "(sender.Substring(1,sender.Length-1))");
			}
			else
				data.Append("Other." + methodName + "(sender.Substring(1,sender.Length-1))");

		}
	}
}
