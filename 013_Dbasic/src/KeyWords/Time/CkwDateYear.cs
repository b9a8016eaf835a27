/*
 * Returns the year of a date given as a tick count, as a string when interpreting and as a double
 * or string in generated code depending on rString.
 */
using System;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;
using Dbasic.KeyWords;

namespace Dbasic.KeyWords.Time
{
	public class CkwDateYear:CkeyWords
	{
		public CkwDateYear(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;
			RunReturn run=CRunner.RunCode(place,false,true,ref locals);
			place=run.place;
			long milisecs=(long)(run.vDouble);
			place.WordI ++;
			DateTime dt=new DateTime(milisecs);
			return new MethodReturn(place,dt.Year.ToString(CRunner.cul),0.0);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI ++;
			// In a numeric context the int year is cast to double; in a string context it is
			// formatted with cul, so 0 ticks give 1 or "1".
			if(!rString)data.Append("(double)");
			data.Append("(new DateTime((long)(");
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			data.Append("))).Year");
			if(rString)data.Append(".ToString(cul)");
			place.WordI ++;
		}
	}
}
