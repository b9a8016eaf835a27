/*
 * Returns the weekday name, such as "Monday", for a date given as a tick count, at run time or as
 * an emitted DateTime expression.
 */
using System;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;
using Dbasic.KeyWords;

namespace Dbasic.KeyWords.Time
{
	public class CkwDateDayOfWeek:CkeyWords
	{
		public CkwDateDayOfWeek(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;
			RunReturn run=CRunner.RunCode(place,false,true,ref locals);
			place=run.place;
			long milisecs=(long)(run.vDouble);
			place.WordI ++;
			// new DateTime(long) reads the value as 100-nanosecond ticks and throws
			// ArgumentOutOfRangeException outside the DateTime range.
			DateTime dt=new DateTime(milisecs);
			return new MethodReturn(place,dt.DayOfWeek.ToString(CRunner.cul),0.0);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI ++;
			data.Append("(new DateTime((long)(");
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			data.Append("))).DayOfWeek.ToString(cul)");
			place.WordI ++;
		}
	}
}
