/*
 * Lets scripts create and drive timers, either interpreted at run time or emitted as C# source. At
 * run time, addTimer or ShortAdd register a disabled CEnhancedTimer under its lowercased name in
 * CRunner.htControls. Property reads or sets its enabled and interval values, and Tick runs the
 * sub "<name>_tick" with the timer's name as sender. Tzor and TzorProperty append C# text instead,
 * and register a placeholder with a null control so later lookups of the name still reach this
 * handler.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
	/// <summary>
	/// Summary description for Timer.
	/// </summary>
	public class CTimer : CControls, ITzorControl
	{
		public CTimer(CRunner CRunner)
			: base(CRunner)
		{
		}
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {

			CEnhancedTimer tmr;
			string prop;

			WrapControl wctrl = (WrapControl)CRunner.htControls[name];
            tmr = (CEnhancedTimer)wctrl.control;

			// Steps past the word after the control name so nextWord returns the property; on
			// assignment one more word is skipped so RunCode starts on the value expression.
			place.WordI++;
			Word word = CRunner.nextWord(true,ref place);
			prop = word.Value;
			
			if (assign) place.WordI++;

			switch (prop)
			{
				case "enabled":
					if (assign) 
					{
						RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
						place = rr.place;
						// bool.Parse accepts only true or false, in any letter case, and throws
						// otherwise; reading returns the lowercase form.
						tmr.Enabled = bool.Parse(rr.vString);
                        return new MethodReturn(place);
					}
					else 
					{
                        return new MethodReturn(place, tmr.Enabled.ToString(CRunner.cul).ToLower(CRunner.cul));
					}
				case "interval":
					if (assign)
					{
						RunReturn rr = CRunner.RunCode(place,false,true,ref locals);
						place = rr.place;
						// The cast truncates toward zero: 250.9 becomes 250.
						tmr.Interval = (int)rr.vDouble;
						return new MethodReturn(place);
					}
					return new MethodReturn(place,tmr.Interval.ToString(CRunner.cul));
			}


			// Any other property name is ignored and yields a return without a value.
			return new MethodReturn(place);
		}
		public MethodReturn addTimer(Place place, ref Locals locals)
		{
			place.WordI++;

            string name;
            RunReturn rrName = CRunner.RunCode(place, true, true, ref locals);
            place = rrName.place;
            name = rrName.vString.ToLower(CRunner.cul);

			place.WordI++;

			CEnhancedTimer tmr = new CEnhancedTimer();
			// Hashtable.Add throws when the name is already registered.
			CRunner.htControls.Add(name,new WrapControl(tmr, this));
			tmr.name = name;
			tmr.Enabled = false;

			AddEvents(tmr);

			return new MethodReturn(place);
		}

		private void AddEvents(CEnhancedTimer tmr)
		{
			// Attached only when a sub named "<name>_tick" exists; AddRunTimeEvent attaches the
			// handler without this check.
			if (CRunner.htSubs.Contains(tmr.name+"_tick"))
				tmr.Tick += new EventHandler(Tick);
		}
		private void Tick(object sender, System.EventArgs e)
		{
			CEnhancedTimer tmr = (CEnhancedTimer)sender;

			Place sub = (Place)CRunner.htSubs[tmr.name+"_tick"];

			Hashtable htSub = new Hashtable();
			htSub.Add("sender",tmr.name);
			CRunner.StartSub(sub,htSub);
		}
		public override void AddRunTimeEvent(object sender, string eventName)
		{
			CEnhancedTimer img = (CEnhancedTimer)sender;

			switch (eventName)
			{
				case "tick":
					img.Tick += new EventHandler(Tick);
					break;
			}
		}
		public void ShortAdd(string s)
		{
			CEnhancedTimer timer = new CEnhancedTimer();
			string name,interval,bla;
			int width,height;

			// Only name and interval are used from the designer string; interval must parse as an
			// int under CRunner.cul.
			CBuildDesigner.TimerGetProperties(s,out bla,out name,out width,out height,out interval);
			
			timer.name = name.ToLower(CRunner.cul);
			timer.Enabled = false;
			timer.Interval = int.Parse(interval,CRunner.cul);

			CRunner.htControls.Add(timer.name,new WrapControl(timer, this));
			
			AddEvents(timer);

		}

		public void Tzor(StringBuilder global, StringBuilder init, string s)
		{
			int width,height;
			string interval,name,bla;

			CBuildDesigner.TimerGetProperties(s,out bla,out name,out width,out height,out interval);
			
			// Generated fields get a leading underscore; removing first lets the placeholder
			// replace an existing entry instead of throwing.
			name = "_"+name.ToLower(CRunner.cul);

			CRunner.htControls.Remove(name);
			CRunner.htControls.Add(name,new WrapControl(null,this));
			
			global.Append("CEnhancedTimer "+name+" = null;\r\n");
			init.Append(name+" = new CEnhancedTimer(this);\r\n");
			init.Append(name+".name = \""+name+"\";\r\n");
			init.Append(name+".Enabled = false;\r\n");
			init.Append(name+".Interval = "+interval.ToString(CRunner.cul)+";\r\n");
			init.Append(name+".AddEvents();\r\n");
			init.Append("htControls.Add(\""+name+"\","+name+");\r\n");
		}

		public void TzorProperty(StringBuilder data, ref Place place, bool rString, string name, bool assign)
		{
			place.WordI++;
			string prop = CRunner.nextWord(true,ref place).Value;
			if (assign) place.WordI++;
			if (prop == "interval")
			{
				if (assign)
				{
					// The value expression is wrapped in an int cast so a numeric result fits
					// Interval.
					data.Append(name+".Interval = (int)(");
					CRunner.CMesharsher.TzorCode(ref place,false,data,true);
					data.Append(")");
				}
				else
				{
					if (rString) data.Append(name+".Interval.ToString(cul)");
					else data.Append(name+".Interval");
				}
			}
			else if (CRunner.htSharedProperties.Contains(prop))
				CRunner.CMesharsher.SharedProperties(prop,data,ref place,rString,name,assign);
			else
				throw new Exception("Unknown property.");

		}
	}
}
