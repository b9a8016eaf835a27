/*
 * Runs a Do...Loop whose condition sits on the Loop line after "while" or "until". Method reruns
 * the body from the line after Do until the condition ends it or an exit or return flag is raised,
 * then resumes after the place stored for this nesting level. TzorCodeKatan emits a while(true)
 * block with a top label and a goto back or out after the test.
 */
using System;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;
using Dbasic.KeyWords;
using Microsoft.CSharp;

namespace Dbasic.KeyWords
{
	public class CkwDo:CkeyWords
	{
		public CkwDo(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			// Clearing the flag here and again after the loop keeps an Exit from leaking into this
			// or an enclosing loop.
			CRunner.blnExitFlag=false;
			Word word1=CRunner.GetWord(place.LineI,place.WordI);
			int level=word1.Level;
			Place sp=new Place(place.LineI+1,-1);
			RunReturn run;
			bool trueOne;
			while(true)
			{
				run=CRunner.RunCode(sp,true,false,ref locals);
				place=run.place;
				place.WordI ++;
				if(CRunner.blnReturnFlag||CRunner.blnExitFlag)
					break;
				else if(run.word.Value!="loop")
					CRunner.ThrowError("Syntax error.",run.place.LineI);
				trueOne=(CRunner.nextWord(true,ref place).Value=="while");

				// trueOne is true for while and false for until, so "while x" repeats while x
				// holds and "until x" repeats while it does not.
				if(CRunner.Condition(ref place,ref locals)!=trueOne)
				{
					break;
				}
				place=sp;
			}
			
			CRunner.blnExitFlag=false;

			// alGotoWords holds a place per nesting level; execution resumes at word -1 of the
			// line after it.
			place=(Place)CRunner.alGotoWords[level];
			place.LineI=place.LineI+1;
			place.WordI=-1;
			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			data.Append("while (true)\r\n{");
			string label="_Label"+place.LineI.ToString(CRunner.cul);
			data.Append(label+":\r\n");
			place.LineI ++;//Go to the next line
			place.WordI=-1;//Reset the words
			CRunner.CMesharsher.TzorCode(ref place,true,data,false);
			if(CRunner.nextWord(true,ref place).Value!="loop")
				throw new Exception("Syntax error.");
			string trueOne=CRunner.nextWord(true,ref place).Value;
			data.Append("if ");
			if(trueOne=="until") data.Append("(!");
			CRunner.CMesharsher.Condition(ref place,data);
			if(trueOne=="until") data.Append(")");
			data.Append(" goto "+label+";");
			// Labels take place.LineI values: a Do at LineI 10 closed at LineI 14 gives _Label10
			// and _LabelOut14, and an emitted break also leaves the while block.
			data.Append("else goto _LabelOut"+place.LineI.ToString(CRunner.cul)+";\r\n");
			data.Append("}\r\n_LabelOut"+place.LineI.ToString(CRunner.cul)+":");
		}
	}
}
