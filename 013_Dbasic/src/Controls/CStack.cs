/*
 * Provides the interpreted language's stack object, backed by a non-generic Stack of strings and
 * registered by name in CRunner.htControls. At run time, addStack (or ShortAdd, for an object
 * described by a designer string) creates and registers the Stack, and Property then serves its
 * members push, peek, pop, count and clear. For code generation, Tzor emits the declaration and
 * creation as C# source, and TzorProperty emits each member access as a C# expression.
 */
using System;
using System.Windows.Forms;
using Dbasic.KeyWords.AddObjects;
using System.Text;
using System.Collections;

namespace Dbasic.Controls
{
	public class CStack : CControls,ITzorControl
	{
		public CStack(CRunner CRunner) : base(CRunner)
		{

		}


		/// <summary>
		/// Finds the Stack under name, reads the member name after the dot and serves it. Values
		/// come back as strings with a numeric part of 0. The cast fails if the entry is not a
		/// WrapControl holding a Stack.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			Stack stack=(Stack)((WrapControl)CRunner.htControls[name]).control;

			place.WordI++;
			string propName=CRunner.nextWord(true,ref place).Value;
			// On assignment one more word is skipped after the member name before any argument is
			// read.
			if (assign)
				place.WordI++;
			RunReturn r;
			switch(propName)
			{
				case "push":
					// push needs "(" at the current word. The argument is evaluated by RunCode,
					// its string value is pushed, and the position steps one word past where
					// evaluation stopped.
					if(CRunner.GetWord(place.LineI,place.WordI).Value!="(")
						CRunner.ThrowError("Missing \"(\".",place.LineI);
					r=CRunner.RunCode(place,true,true,ref locals);
					place=r.place;
					place.WordI++;
					stack.Push(r.vString);
					break;
				case "peek":
					// Peek and Pop cast to string, which holds for items pushed here since push
					// stores r.vString. On an empty stack both throw InvalidOperationException.
					return new MethodReturn(place,(string)stack.Peek(),0d);
				case "count":
					return new MethodReturn(place,stack.Count.ToString(CRunner.cul),0d);
				case "pop":
					return new MethodReturn(place,(string)stack.Pop(),0d);
				case "clear":
					stack.Clear();
					break;
				// Unknown member names do nothing and return the position just after the name.
				default:
					break;
			}

			return new MethodReturn(place);
		}
    
		public override void AddRunTimeEvent(object sender, string name)
		{
			
		}


		/// <summary>
		/// Evaluates the name expression after one skipped word, lowercases it with CRunner.cul and
		/// registers a new empty Stack. Hashtable.Add throws if the name is already registered.
		/// </summary>
		public MethodReturn addStack(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn r=CRunner.RunCode(place,true,true,ref locals);
			place=r.place;
			string name=r.vString.ToLower(CRunner.cul);
			place.WordI++;
		
			Stack stack=new Stack();

			CRunner.htControls.Add(name,new WrapControl(stack,this));

		
			return new MethodReturn(place);
		}

		/// <summary>
		/// Builds a stack from a designer string. Only the second name output is used, lowercased
		/// and without the underscore prefix; position and size are ignored.
		/// </summary>
		public void ShortAdd(string s)
		{
			Stack stack=new Stack();

			int left,top,width,height;
			string arrayListName,controlName;
			CBuildDesigner.ArrayListGetProperties(s,out controlName,out arrayListName,out left, out top, out width, out height);

			CRunner.htControls.Add(arrayListName.ToLower(CRunner.cul),
				new WrapControl(stack,this));
		}

		/// <summary>
		/// Example: designer name "S" becomes key "_s". The emitted code is "Stack _s = null;" in
		/// global and "_s = new Stack();" plus its htControls registration in init.
		/// </summary>
		public void Tzor(StringBuilder global,StringBuilder init, string s)
		{
			int left,top,width,height;
			string arrayListName,controlName;
			CBuildDesigner.ArrayListGetProperties(s,out controlName,out arrayListName,out left, out top, out width, out height);
			
			arrayListName="_"+arrayListName.ToLower(CRunner.cul);

			// Removing first lets the same name be registered twice without Add throwing. The
			// registered control is null because the real Stack exists only in the generated code.
			CRunner.htControls.Remove(arrayListName);
			CRunner.htControls.Add(arrayListName,
				new WrapControl(null,this));
			
			global.Append("Stack "+arrayListName+" = null;\r\n");

			init.Append(arrayListName+" = new Stack();\r\n");

			init.Append("htControls.Add(\""+arrayListName+"\","+arrayListName+");\r\n");
	
			}

		/// <summary>
		/// Emits C# for one member access. In string context results are cast to string; in numeric
		/// context they are parsed or cast to double. Unknown members emit nothing.
		/// </summary>
		public void TzorProperty(StringBuilder data,ref Place place, bool rString, string name, bool assign)
		{
			place.WordI+=1; //dot
			string propertyName=CRunner.nextWord(true,ref place).Value;
			if (assign)
				place.WordI++;
			switch(propertyName)
			{
				case "push":
					data.Append(name+".Push(");
					CRunner.CMesharsher.TzorCode(ref place,true,data, true);
					data.Append(")");
					place.WordI++;
					break;
				case "pop":
					if(assign)
					{
						// Undoes the extra word skipped for assignment, so pop is read from the
						// same position as when assign is false. It then emits the raw object
						// result.
						place.WordI--;
						data.Append(name+".Pop()");
					}
					else
					{
						if (rString)
							data.Append("(string)"+name+".Pop()");
						else
							data.Append("double.Parse((string)"+name+".Pop())");
					}
					break;
				case "peek":
					if (rString)
						data.Append("(string)"+name+".Peek()");
					else
						data.Append("double.Parse((string)"+name+".Peek())");
					break;
				case "count":
					if (rString)
						data.Append(name+".Count.ToString(cul)");
					else
						data.Append("(double)"+name+".Count");
					break;
				case "clear":
					data.Append(name+".Clear()");
					break;
			}

		}
	}
}
