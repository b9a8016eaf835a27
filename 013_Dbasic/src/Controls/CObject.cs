/*
 * Lets a script create and drive any .NET class through reflection, either by running statements
 * directly or by writing equivalent C# source. At run time, AddObject or ShortAdd puts a wrapper
 * with a null Object into CRunner.htControls under a lowercased name. A constructor word handled
 * by Property then creates the instance, records it against that name in htShemotAzamim, and hooks
 * each event that has a matching "name_event" sub. Values going into members pass through
 * YazeEreh, and results coming out pass through KabelEreh, which also leaves the raw result in
 * CRunner.returnObject. Events reach MetapelEruim, which switches to the main form's thread
 * through doMethod and eventObject when needed. The Tzor methods append C# text instead, with
 * TzorYazeEreh and TzorKabelEreh doing the same conversions as text.
 */
using System;
using System.Text;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using Dbasic;
using Dbasic.Other;

namespace Dbasic.Controls
{
	public class CObject : CControls,ITzorControl
	{
		/// <summary>
		/// Maps each constructed object to the script name it was created under, so an event
		/// handler can rebuild the sub name and the "sender" local; it is created on the first
		/// construction.
		/// </summary>
		public Hashtable htShemotAzamim;

		public CObject(CRunner CRunner):base(CRunner)
		{
			// Kept as a field so MetapelEruim can hand this same delegate to mainForm.Invoke and
			// run MetapelEruim2 on the form's thread.
			doMethod = new EventHandler(MetapelEruim2);
		}

		/// <summary>
		/// The word after the dot picks the member, tried as field, then method, then property,
		/// then constructor, then "dispose", so the first table holding the name wins; hasama true
		/// means the member is being assigned.
		/// </summary>
		protected override MethodReturn Property(String name,Place place,bool hasama,ref Locals locals)
		{
			SWrapObject wo = (SWrapObject)(((WrapControl)CRunner.htControls[name])).control;
			Object o = wo.Object;
			CClassInfo ci = wo.ClassInfo;

			place.WordI++;
			string name1 = CRunner.nextWord(true,ref place).Value;

			// Until the object exists, only member words starting with "new" pass, e.g. "newtimer"
			// passes but "start" raises the error; words shorter than three characters are
			// rejected before Substring could throw.
			if (o==null)
				if ((name1.Length<3)||(name1.Substring(0,3)!="new"))
					CRunner.ThrowError("Object must first be created using New method.",place.LineI);
		
			if (ci.htFields.Contains(name1))
			{
				FieldInfo fi = (FieldInfo)ci.htFields[name1];
				if (hasama)
				{
					// Steps one word further before reading, so that YazeEreh starts at the value
					// being assigned.
					place.WordI++;
					RunReturn rr;
					fi.SetValue(o,YazeEreh(fi.FieldType,ref place,out rr,ref locals));
					place=rr.place;
					return new MethodReturn(place);
				}
				return new MethodReturn(place,KabelEreh(fi.GetValue(o)),0d);
			}
			if (ci.htMethods.Contains(name1))
			{
				SMethodInfo smi = (SMethodInfo)ci.htMethods[name1];

				MethodInfo mi = smi.methodInfo;
				object[] args = null;
				// One script expression is read per declared parameter type, and the word after
				// each one is skipped; a method with no parameters keeps args null, which
				// MethodInfo.Invoke accepts for zero parameters.
				if (smi.alParameters.Count>0)
				{
					RunReturn rr;
					place.WordI++;
					args = new object[smi.alParameters.Count];
					for (int i=0;i<smi.alParameters.Count;i++)
					{
						Type t = (Type)smi.alParameters[i];
						args[i]=YazeEreh(t,ref place,out rr,ref locals);
						place=rr.place;
						place.WordI++;
					}
				}
				object rt=null;
				rt = mi.Invoke(o,args);
				string answer;
				// A null result, as from a void method, gives "" without calling KabelEreh, so
				// CRunner.returnObject keeps whatever it held before.
				if (rt!=null)
				{
					answer=KabelEreh(rt);
				}
				else
				{
					answer="";
				}

				return new MethodReturn(place,answer,0d);
			}
			if (ci.htProperties.Contains(name1))
			{
				PropertyInfo pi = (PropertyInfo)ci.htProperties[name1];
				if (hasama)
				{

					place.WordI++;
					RunReturn rr;
					pi.SetValue(o,YazeEreh(pi.PropertyType,ref place,out rr,ref locals),null);
					// As in the field branch, the position is taken from rr so parsing resumes
					// after the assigned expression.
					place=rr.place;
					return new MethodReturn(place);
				}
				return new MethodReturn(place,KabelEreh(pi.GetValue(o,null)),0d);
			}

			// Arguments are read the same way as for methods, and the new instance is stored in
			// the wrapper, which is written back into htControls under the same name.
			if (ci.htConstructors.Contains(name1))
			{
				SConstructInfo smi = (SConstructInfo)ci.htConstructors[name1];

				ConstructorInfo mi = smi.constructInfo;
				object[] args = null;
				if (smi.alParameters.Count>0)
				{
					RunReturn rr;
					place.WordI++;
					args = new object[smi.alParameters.Count];
					for (int i=0;i<smi.alParameters.Count;i++)
					{
						Type t = (Type)smi.alParameters[i];
						args[i]=YazeEreh(t,ref place,out rr,ref locals);
						place=rr.place;
						place.WordI++;
					}
				}
				o=mi.Invoke(args);

				wo.Object=o;
				WrapControl wc = (WrapControl)CRunner.htControls[name];
				wc.control = wo;
				CRunner.htControls[name]=wc;

				if (htShemotAzamim==null)
					htShemotAzamim = new Hashtable();
				// The Contains check keeps Hashtable.Add from throwing when the same instance is
				// already recorded.
				if (!htShemotAzamim.Contains(o))
					htShemotAzamim.Add(o,name);
				
				// Only events that already have a sub named "name_event" are hooked at this point.
				HosefErua(name,ci,o);
				
			}
			else if (name1 =="dispose")
			{
				if ((o!=null)&&(o is IDisposable))
					((IDisposable)o).Dispose();
				htShemotAzamim.Remove(name);
				CRunner.htControls.Remove(name);
			}
			else
				throw new Exception("Invalid property.");
			return new MethodReturn(place);
		}

		/// <summary>
		/// Reads the next script expression and converts it to parameter type t; rr returns the
		/// position after the expression. A string result feeds String, Char and Boolean through
		/// Convert.ChangeType, so "true" becomes true and "x" becomes 'x', while a longer string
		/// fails for Char. Other primitives come from the double result, e.g. 3.7 into Int32 gives
		/// 4, because Convert rounds.
		/// </summary>
		private object YazeEreh(Type t,ref Place place,out RunReturn rr,ref Locals locals)
		{
			if ((t==typeof(System.String))||(t==typeof(System.Char))||(t==typeof(System.Boolean)))
			{
				rr = CRunner.RunCode(place,true,true,ref locals);
				return Convert.ChangeType(rr.vString,t,Dbasic.CRunner.cul);
			}
			else if (t==typeof(System.IntPtr))
			{
				rr = CRunner.RunCode(place,false,true,ref locals);
				return new IntPtr((int)rr.vDouble);
			}
			else if (t.IsPrimitive)
			{
				rr = CRunner.RunCode(place,false,true,ref locals);
				return Convert.ChangeType(rr.vDouble,t,Dbasic.CRunner.cul);
			}
			else if (typeof(Control).IsAssignableFrom(t))
			{
				rr = CRunner.RunCode(place,true,true,ref locals);
				rr.vString = rr.vString.ToLower(Dbasic.CRunner.cul);
				string oname = ((Line)CRunner.lines[place.LineI]).page.nameToLower;
				oname = Dbasic.CRunner.FixRuntimeControlName(rr.vString,oname);
				Control c;
				if (CRunner.htControls.Contains(oname))
				{
					c = (Control)((WrapControl)CRunner.htControls[oname]).control;
				}
				else
				{
					c = (Control)CRunner.returnObject;
				}
				return c;
			}
			else if (t==typeof(System.Drawing.Color))
			{
				// The number is a packed ARGB value, e.g. -16777216 (0xFF000000) gives opaque
				// black, which matches what KabelEreh returns for a Color.
				rr = CRunner.RunCode(place,false,true,ref locals);
				return System.Drawing.Color.FromArgb((int)rr.vDouble);
			}
			else if (typeof(System.IO.Stream).IsAssignableFrom(t))
			{
				// A bare word naming an entry in htStreams is passed directly without evaluation,
				// so rr is built by hand with the position already moved past that word.
				string name = CRunner.nextWord(false,ref place).Value.ToLower(Dbasic.CRunner.cul);
				
				if (CRunner.htStreams.Contains(name))
				{
					place.WordI++;
					rr = new RunReturn(place,"",0,new Word(Word.SugMila.Else,"",0,0));
					return CRunner.htStreams[name];	
				}

				rr = CRunner.RunCode(place,true,true,ref locals);
				
				return CRunner.returnObject;
			}
			else if (t==typeof(System.Collections.ArrayList))
			{
				// The expression names a registered entry, and its wrapped object is passed as the
				// list.
				rr = CRunner.RunCode(place,true,true,ref locals);
				object answer = ((WrapControl)CRunner.htControls[rr.vString.ToLower(Dbasic.CRunner.cul)]).control;
				return answer;
			}
			// For any other type the expression is evaluated only for the object it leaves in
			// CRunner.returnObject.
			rr = CRunner.RunCode(place,true,true,ref locals);
			return CRunner.returnObject;
		}

		/// <summary>
		/// Turns a reflected result into script text and always sets CRunner.returnObject to the
		/// raw value, or to null for null, so a following expression can still reach the object.
		/// Text comes back only for primitives, strings and Color; arrays and images return fixed
		/// markers, and everything else returns "".
		/// </summary>
		private string KabelEreh(object rt)
		{
			if (rt==null)
			{
				CRunner.returnObject=null;
				return "";
			}
			Type type = rt.GetType();
			CRunner.returnObject=rt;
			
			if (type.IsPrimitive|| (type == typeof(System.String)))
			{
			    string answer;
			    // IntPtr is not convertible through Convert.ChangeType, so its own ToString is
			    // used.
			    if (type == typeof(System.IntPtr))
			        answer = ((IntPtr)rt).ToString();
			    else
			        answer = (String)Convert.ChangeType(rt, typeof (System.String), Dbasic.CRunner.cul);
		        // Booleans are lowercased, so True becomes "true", matching the lowercase form
		        // that TzorYazeEreh parses.
		        if (type == typeof(System.Boolean))
			        answer = answer.ToLower(Dbasic.CRunner.cul) ;
		        
			    return answer;
			}
			else if (type.IsArray)
			{
				return "Array";
			}
			else if (typeof(System.Drawing.Image).IsAssignableFrom(type))
			{
				return "~~";
			}
			else if (type== (typeof(System.Drawing.Color)))
			{
				System.Drawing.Color color = (System.Drawing.Color)Convert.ChangeType(rt, typeof (System.Drawing.Color), Dbasic.CRunner.cul);
				// Gives the ARGB integer as text, the inverse of the Color branch in YazeEreh.
				return color.ToArgb().ToString(Dbasic.CRunner.cul);
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Attaches MetapelEruim to the event looked up under eventName in htEvents, and needs the
		/// object to have been constructed first.
		/// </summary>
		public override void AddRunTimeEvent(Object sender,String eventName)
		{
			SWrapObject wo = (SWrapObject)sender;
			Object o = wo.Object;
			if (o==null)
				throw new Exception("Object must first be created using New method.");
			CClassInfo ci = wo.ClassInfo;

			if (ci.htEvents.Contains(eventName))
			{
				EventInfo ei = (EventInfo)ci.htEvents[eventName];
				ei.AddEventHandler(o,new EventHandler(MetapelEruim));
			}
			else
				throw new Exception("Event does not exist in object.");
		}

		private EventHandler doMethod;
		/// <summary>
		/// Runs on the main form's thread: it takes the pending sender out of eventObject and
		/// clears it, then starts the sub. The sender is used as an object array holding the source
		/// object at [0] and the event name at [1], so object "btn" with event "Click" runs sub
		/// "btn_click" with local sender = "btn".
		/// </summary>
		private void MetapelEruim2(object sender,EventArgs e)
		{
			object[] obj = (object[])eventObject;
			eventObject=null;
			string name = (string)htShemotAzamim[obj[0]];
			Place p = (Place)CRunner.htSubs[String.Concat(name,"_",((string)obj[1]).ToLower(Dbasic.CRunner.cul))];
			Hashtable locals = new Hashtable();
			locals.Add("sender",name);
			CRunner.StartSub(p,locals);
		}
		/// <summary>
		/// Holds the sender between MetapelEruim and MetapelEruim2; Control.Invoke waits until
		/// MetapelEruim2 has read and cleared it.
		/// </summary>
		object eventObject=null;
		private void MetapelEruim(object sender,EventArgs e)
		{
			// Events raised on any thread other than the interpreter thread tdRunning are moved to
			// the main form's thread; events on tdRunning start the sub directly.
			if (CRunner.tdRunning!=System.Threading.Thread.CurrentThread)
			{
				eventObject = sender;
				CRunner.mainForm.Invoke(doMethod);
			}
			else
			{
				object[] obj = (object[])sender;
				string name = (string)htShemotAzamim[obj[0]];
				Place p = (Place)CRunner.htSubs[String.Concat(name,"_",((string)obj[1]).ToLower(Dbasic.CRunner.cul))];
				Hashtable locals = new Hashtable();
				locals.Add("sender",name);
				CRunner.StartSub(p,locals);
			}
		}

		/// <summary>
		/// Hooks MetapelEruim only to events with a sub named after the object and the lowercased
		/// event, e.g. "obj1_tick"; events without such a sub stay unhooked.
		/// </summary>
		private void HosefErua(String name,CClassInfo ci,Object o)
		{
			foreach (DictionaryEntry de in ci.htEvents)
			{
				EventInfo ei = (EventInfo)de.Value;
				string lowName = ei.Name.ToLower(Dbasic.CRunner.cul);
				if (CRunner.htSubs.Contains(String.Concat(name,"_",lowName)))
				{
					ei.AddEventHandler(o,new EventHandler(MetapelEruim));
				}
			}
		}

		/// <summary>
		/// Reads two string expressions, the new script name and the class name, both lowercased.
		/// An unknown class raises an error with the line, and a name already present makes
		/// Hashtable.Add throw.
		/// </summary>
		public MethodReturn AddObject(Place place,ref Locals locals)
		{
			place.WordI++;
			RunReturn intype = CRunner.RunCode(place,true,true,ref locals);
			string name = intype.vString.ToLower(Dbasic.CRunner.cul);
			place=intype.place;
			place.WordI++;
		
			intype = CRunner.RunCode(place,true,true,ref locals);
			place=intype.place;
			place.WordI++;
			if (!CRunner.htClassInfo.Contains(intype.vString.ToLower(Dbasic.CRunner.cul)))
				CRunner.ThrowError("Class name does not exist.",place.LineI);
		
			CClassInfo ci = (CClassInfo)CRunner.htClassInfo[intype.vString.ToLower(Dbasic.CRunner.cul)];

			SWrapObject wo = new SWrapObject();
			wo.ClassInfo=ci;
			wo.Object=null;
			CRunner.htControls.Add(name,new WrapControl(wo,this));

			return new MethodReturn(place);
		}

		/// <summary>
		/// s has the form "name:type", e.g. "obj1:Timer" gives "obj1" and "timer". Without a colon
		/// IndexOf returns -1 and Substring throws; an unknown type leaves ClassInfo null.
		/// </summary>
		public void ShortAdd(string s)
		{
			int i = s.IndexOf(':');
			string name = s.Substring(0,i).ToLower(Dbasic.CRunner.cul);
			string type = s.Substring(i+1).ToLower(Dbasic.CRunner.cul);

			CClassInfo ci = (CClassInfo)CRunner.htClassInfo[type];

			SWrapObject wo = new SWrapObject();
			wo.ClassInfo=ci;
			wo.Object=null;
			CRunner.htControls.Add(name,new WrapControl(wo,this));
		}

		/// <summary>
		/// Writes C# for one member access on the variable name. Static members use the type name
		/// from htObjectsType instead of the variable, and hasama writes an assignment such as
		/// "_obj1.Interval = " followed by the value.
		/// </summary>
		public void TzorProperty(StringBuilder data,ref Place place,bool rString,string name,bool hasama)
		{
			WrapControl wc = (WrapControl)CRunner.htControls[name];
			SWrapObject wo = (SWrapObject)wc.control;
			CClassInfo ci = wo.ClassInfo;

			place.WordI++;

			Word w=CRunner.nextWord(true,ref place);
			String type = w.Value;
			if (ci.htFields.Contains(type))
			{
				FieldInfo fi = (FieldInfo)ci.htFields[type];
				if (fi.IsStatic)
				{
					name=CRunner.CMesharsher.htObjectsType[name].ToString();
				}
				if (hasama)
				{
					place.WordI++;
					data.Append(String.Concat(name,".",fi.Name," = "));
					TzorYazeEreh(fi.FieldType,ref place,data);
				}
				else
				{
					TzorKabelEreh(rString,fi.FieldType,String.Concat(name,".",fi.Name),data);
				}
				return;
			}
			if (ci.htMethods.Contains(type))
			{
				SMethodInfo smi = (SMethodInfo)ci.htMethods[type];

				MethodInfo mi = smi.methodInfo;
				if (mi.IsStatic)
				{
					name=CRunner.CMesharsher.htObjectsType[name].ToString();
				}
				// Builds a call such as "_obj1.Start(a,b)": each argument is followed by a comma
				// and the last comma is removed. Unless the call is being assigned, the text is
				// wrapped through TzorKabelEreh.
				StringBuilder answer = new StringBuilder();
				answer.Append(String.Concat(name,".",mi.Name,"("));
				if (smi.alParameters.Count>0)
				{
					place.WordI++;
					for (int i=0;i<smi.alParameters.Count;i++)
					{
						Type t = (Type)smi.alParameters[i];
						TzorYazeEreh(t,ref place,answer);
						place.WordI++;
						answer.Append(",");
					}
					answer.Remove(answer.Length-1,1);
				}
				answer.Append(")");

				if ((mi.ReturnType!=null)&&(!hasama))
				TzorKabelEreh(rString,mi.ReturnType,answer.ToString(),data);
				else
					data.Append(answer.ToString());
				return;
			}
			if (ci.htProperties.Contains(type))
			{
				PropertyInfo pi = (PropertyInfo)ci.htProperties[type];
				if (hasama)
				{
					// The static check uses the set or get accessor, depending on the direction of
					// the access.
					MethodInfo mi = pi.GetSetMethod();
					if (mi.IsStatic)
					{
						name=CRunner.CMesharsher.htObjectsType[name].ToString();
					}
					place.WordI++;
					data.Append(String.Concat(name,".",pi.Name," = "));
					TzorYazeEreh(pi.PropertyType,ref place,data);
				}
				else
				{
					MethodInfo mi = pi.GetGetMethod();
					if (mi.IsStatic)
					{
						name=CRunner.CMesharsher.htObjectsType[name].ToString();
					}
					TzorKabelEreh(rString,pi.PropertyType,String.Concat(name,".",pi.Name),data);
				}
				return;
			}

			if (ci.htConstructors.Contains(type))
			{
				SConstructInfo smi = (SConstructInfo)ci.htConstructors[type];
				string oldName=name;
				string dispose;
				int ets=name.IndexOf("[");
				if (ets>-1)
				{
					int ets2 = name.IndexOf("]",ets);
					dispose = name.Substring(ets+1,ets2-ets-1);
					string tempName = "_"+place.LineI.ToString(Dbasic.CRunner.cul);
					data.Append("string "+tempName+" = "+dispose+";\r\n");
					name = name.Remove(ets+1,ets2-ets-1);
					name = name.Insert(ets+1,tempName);
					dispose = tempName;
					data.Append("htControls.Remove("+dispose+");\r\n");
					data.Append("htControls.Add("+dispose+",new ");
				}
				else
				{
					dispose = "\""+name+"\"";
					data.Append("htControls.Remove(\""+name+"\");\r\n");
					data.Append(name+" = new ");
				}
				// The type is looked up with oldName, because the rewritten bracketed name is not
				// a key in htObjectsType.
				data.Append(CRunner.CMesharsher.htObjectsType[oldName].ToString()+" (");
				if (smi.alParameters.Count>0)
				{
					place.WordI++;
					for (int i=0;i<smi.alParameters.Count;i++)
					{
						Type t = (Type)smi.alParameters[i];
						TzorYazeEreh(t,ref place,data);
						data.Append(",");
						place.WordI++;
					}
					data.Remove(data.Length-1,1);
				}
				if (ets>-1)
					data.Append(")");
				data.Append(");\r\n");
				if (ets==-1)
					data.Append(String.Concat("htControls.Add(",dispose,",",name,");\r\n"));
				data.Append("if (!CEnhancedObject.htShemotAzamim.Contains("+name+"))\r\n");
				data.Append(String.Concat("CEnhancedObject.htShemotAzamim.Add(",name,",",dispose,");\r\n"));
				// Plain names get their event hooks written out now; bracketed names are not known
				// until run time, so AddEventsForUnknownControls does it then.
				if (ets==-1)
					TzorHosefErua(name,oldName,ci,data);
				else
					data.Append(String.Concat("CEnhancedObject.AddEventsForUnknownControls(",name,",",dispose,");\r\n"));
			}
			else if (type=="dispose")
			{
				data.Append("if ("+name+" != null && "+name+" is IDisposable)\r\n");
				data.Append("((IDisposable)"+name+").Dispose()");
			}
		}

		/// <summary>
		/// realName.Remove(0,1) drops the "_" that Tzor adds, so "_obj1" matches a sub
		/// "obj1_click"; a "+=" line is written for each such event.
		/// </summary>
		private void TzorHosefErua(String name,string realName,CClassInfo ci,StringBuilder data)
		{
			foreach (DictionaryEntry de in ci.htEvents)
			{
				EventInfo ei = (EventInfo)de.Value;
				string lowName = ei.Name.ToLower(Dbasic.CRunner.cul);
				if (CRunner.htSubs.Contains(String.Concat(realName.Remove(0,1),"_",lowName)))
				{
					data.Append(String.Concat(name,".",ei.Name,"+= new EventHandler(CEnhancedObject.MetapelEruim);\r\n"));
				}
			}
		}

		/// <summary>
		/// Declares a generated field for "name:type", e.g. "obj1:timer" becomes "_obj1" of the
		/// type given by KnownRTC, initialised to null. "_obj1" is then recorded in htObjectsType
		/// so static members and constructors can find the type later.
		/// </summary>
		public void Tzor(StringBuilder global,StringBuilder init,string s)
		{
			int i = s.IndexOf(':');
			string name = "_"+s.Substring(0,i).ToLower(Dbasic.CRunner.cul);
			string type = s.Substring(i+1).ToLower(Dbasic.CRunner.cul);

			CClassInfo ci = (CClassInfo)CRunner.htClassInfo[type];
			if (ci==null)
				throw new Exception("No match was found to type: "+type+".\nA desktop reference is missing.");

			SWrapObject wo = new SWrapObject();
			wo.ClassInfo=ci;
			wo.Object=null;
			CRunner.htControls.Add(name,new WrapControl(wo,this));
			
			string rtc = ((KnownRTC)CRunner.CMesharsher.htObjectsType[type]).Type;
			global.Append(rtc+" "+name+" = null;\r\n");
			CRunner.CMesharsher.htObjectsType.Add(name,rtc);
		}

		/// <summary>
		/// Writes the value conversions of YazeEreh as C# text: Char takes "(expr)[0]", Boolean
		/// lowercases and then parses, and other primitives cast by short type name, e.g.
		/// "(Int32)(expr)".
		/// </summary>
		private void TzorYazeEreh(Type t,ref Place place,StringBuilder data)
		{
			if (t==typeof(System.String))
			{
				CRunner.CMesharsher.TzorCode(ref place,true,data,true);
			}
			else if (t==typeof(System.Char))
			{
				data.Append("(");
				CRunner.CMesharsher.TzorCode(ref place,true,data,true);
				data.Append(")[0]");
			}
			else if (t==typeof(System.Boolean))
			{
				data.Append("bool.Parse((");
				CRunner.CMesharsher.TzorCode(ref place,true,data,true);
				data.Append(").ToLower(cul))");
			}
			else if (t==typeof(System.IntPtr))
			{
				data.Append("new IntPtr((int)(");
				CRunner.CMesharsher.TzorCode(ref place,false,data,true);
				data.Append("))");
			}
			else if (t.IsPrimitive)
			{
				data.Append("("+t.Name+")(");
				CRunner.CMesharsher.TzorCode(ref place,false,data,true);
				data.Append(")");
			}
			else if (typeof(Control).IsAssignableFrom(t))
			{
				ForceObject fo = new ForceObject();
				try
				{
					Line l = (Line)CRunner.lines[place.LineI];	
					string oname = l.page.nameToLower;
					data.Append("("+CRunner.CMesharsher.FixFullName(t.FullName)+") CEnhancedObject.GetControlStringOrRef(\""+oname+"\",");
					CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					data.Append(")");
				}	
				finally
				{
					if (fo!=null)
						((IDisposable)fo).Dispose();
				}
			}
			else if (t==typeof(System.Drawing.Color))
			{
				data.Append("Color.FromArgb((int)(");
				CRunner.CMesharsher.TzorCode(ref place,false,data,true);
				data.Append("))");
			}
			else if (typeof(System.IO.Stream).IsAssignableFrom(t))
			{
				Word w = CRunner.nextWord(false,ref place);
				// An immediate word is treated as a stream name and looked up in htStreams in the
				// generated code; anything else is cast to Stream.
				if ((w.KeyWord&Other.CConstants.Immediate)==Other.CConstants.Immediate)
				{
					data.Append("(Stream)htStreams[\""+w.Value+"\"]");
					place.WordI++;
				}
				else
				{
					ForceObject fo = new ForceObject();
					try
					{
						data.Append("(Stream)(");
						CRunner.CMesharsher.TzorCode(ref place,true,data,true);
						data.Append(")");
					}	
					finally
					{
						if (fo!=null)
							((IDisposable)fo).Dispose();
					}
				}
			}
			else
			{
				ForceObject fo = new ForceObject();
				try
				{
					using (new ForceReferenceBitmap())
					{
						// The cast is left out for System.Object, because the expression already
						// has that type.
						if (t.FullName!="System.Object")
							data.Append("("+CRunner.CMesharsher.FixFullName(t.FullName)+")");
						CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					}
				}	
				finally
				{
					if (fo!=null)
						((IDisposable)fo).Dispose();
				}
			}
		}

		/// <summary>
		/// rString chooses a text result or a double result. For example, an Int32 field gives
		/// "(double)_o.Count" or "_o.Count.ToString(cul)", and a string result uses Double.Parse
		/// when a number is needed.
		/// </summary>
		private void TzorKabelEreh(bool rString,Type rtType,string nameAndField,StringBuilder data)
		{
			if (rtType.IsPrimitive)
			{
				if (rtType == typeof(System.IntPtr))
				{
					if (!rString)
						data.Append("(double)((IntPtr)"+nameAndField+").ToInt64()");
					else
						data.Append("((IntPtr)"+nameAndField+").ToString()");
				}
				else if (!rString)
					data.Append("(double)"+nameAndField);
				else if (rtType == typeof(System.Boolean))
					data.Append(nameAndField+".ToString(cul).ToLower(cul)");
				else
					data.Append(String.Concat(nameAndField,".ToString(cul)"));
			}
			else if (rtType == typeof(System.String))
			{
				if (!rString)
					data.Append("Double.Parse("+nameAndField+",cul)");
				else
					data.Append(nameAndField);
			}
			else if (rtType.IsArray)
			{
				// An array is passed through unchanged, and its type name is stored in objectType.
				CRunner.CMesharsher.objectType=rtType.Name;
				data.Append(nameAndField);
			}
			else if (rtType == typeof(System.Drawing.Color))
			{
				if (!rString)
					data.Append("(double)"+nameAndField+".ToArgb()");
				else
					data.Append(nameAndField+".ToArgb().ToString(cul)");
			}
			else if (CMesharsher.forceObject)
			{
				data.Append(nameAndField);
			}
			else if (rString)
				data.Append("Other.GetStringFromObject("+nameAndField+")");
			else
				data.Append("Other.GetDoubleFromObject("+nameAndField+")");
		}
	}
}
