/*
 * Declares variables and arrays from a comma-separated list. Method walks the list: a plain name
 * becomes a local in locals.Reg holding an empty string, while a name followed by sizes becomes an
 * array of up to three dimensions in CRunner.globals.Arrays, of strings unless an "as" type
 * follows. TzorCodeKatan walks the same list to emit C# array allocations and records each array's
 * element type and rank in CMesharsher.htArrays.
 */
using System;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords
{
	public class CkwDim:CkeyWords
	{
		public CkwDim(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			Word word1;
			string strVar;
			int o=0;
			RunReturn run;
			while(true)
			{
				word1=CRunner.nextWord(true,ref place);
				strVar=word1.Value;
				if(CRunner.CheckNextWord(place))
				{
					if(CRunner.nextWord(true,ref place).Value==",")
					{
						locals.Reg.Add(strVar,"");
					}
					else//Array
					{
						// level counts the sizes given, from 1 to 3; o, i and j hold those sizes.
						int level=1;int i=0;int j=0;
						// Any earlier array of the same name is dropped first, so a repeated
						// declaration replaces the old array.
						CRunner.globals.Arrays.Remove(strVar);
						run=CRunner.RunCode(place,false,true,ref locals);
						place=run.place;
						o=(int)run.vDouble;
						if(CRunner.nextWord(true,ref place).Value==",")
						{
							level++;
							run=CRunner.RunCode(place,false,true,ref locals);
							place=run.place;
							i=(int)run.vDouble;
							if(CRunner.nextWord(true,ref place).Value==",")
							{
								level++;
								run=CRunner.RunCode(place,false,true,ref locals);
								place=run.place;
								j=(int)run.vDouble;
								place.WordI++;
							}
						}
						if(CRunner.CheckNextWord(place))
						{
							if(CRunner.nextWord(true,ref place).Value=="as")
							{
								string type=CRunner.nextWord(true,ref place).Value;
								char c=type[0];
								// The type name is normalised to one capital followed by
								// lowercase, for example "int32" becomes "Int32", then resolved as
								// System.Int32.
								type=(c.ToString(CRunner.cul)).ToUpper(CRunner.cul)+type.Substring(1).ToLower(CRunner.cul);
								int[] dims=null;
								switch(level)
								{
									case 1:
										dims=new int[]{o};
										break;
									case 2:
										dims=new int[]{o,i};
										break;
									case 3:
										dims=new int[]{o,i,j};
										break;
								}
								// Type.GetType returns null for a name that is no System type,
								// such as "Integer", and CreateInstance then throws.
								Type typee=Type.GetType("System."+type);
								// Each size is an element count: sizes 3 and 4 give a 3 by 4 array
								// with indexes 0 to 2 and 0 to 3.
								Array arr=Array.CreateInstance(typee,dims);
								CRunner.globals.Arrays.Add(strVar,arr);
								// Another word after the type means a further declaration follows,
								// so one word is stepped over and the loop reads the next name.
								if(CRunner.CheckNextWord(place))
								{
									place.WordI++;
								}
								else break;
							}
							else
							{
								// Without a type the array holds strings, matching the string
								// values given to plain variables.
								switch(level)
								{
									case 1:
										CRunner.globals.Arrays.Add(strVar,new string[o]);
										break;
									case 2:
										CRunner.globals.Arrays.Add(strVar,new string[o,i]);
										break;
									case 3:
										CRunner.globals.Arrays.Add(strVar,new string[o,i,j]);
										break;
								}
							}
						}
						else
						{
							switch(level)
							{
								case 1:
									CRunner.globals.Arrays.Add(strVar,new string[o]);
									break;
								case 2:
									CRunner.globals.Arrays.Add(strVar,new string[o,i]);
									break;
								case 3:
									CRunner.globals.Arrays.Add(strVar,new string[o,i,j]);
									break;
							}
							break;
						}
					}
				}
				else
				{
					locals.Reg.Add(strVar,"");
					break;
				}
			}

			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			Word word1;
			string strVar;
			// In the globals sub, plain names are recorded in htLocals and arrays get an object
			// field in the global buffer.
			bool globals=CRunner.CMesharsher.globalsSub;
			StringBuilder gl=CRunner.CMesharsher.global;
			while(true)
			{
				word1=CRunner.nextWord(true,ref place);
				strVar=CRunner.CMesharsher.FixVariableName(word1.Value);
				if(CRunner.CheckNextWord(place))
				{
					if(CRunner.nextWord(true,ref place).Value==",")
					{
						if(globals)
						{
							CRunner.CMesharsher.htLocals.Remove(strVar);
							CRunner.CMesharsher.htLocals.Add(strVar,0);
						}
					}
					else//Array
					{
						if(globals)gl.Append("object "+strVar+" = null;\r\n");
						data.Append(strVar+" = new ");
						// i1 marks where "string" starts, so an "as" clause can later replace
						// those six characters with the System type name.
						int i1=data.Length;
						data.Append("string[(int)(");
						CRunner.CMesharsher.TzorCode(ref place,false,data,true);
						data.Append(")");
						string addType="";
						if(CRunner.nextWord(true,ref place).Value==",")
						{
							addType=",";
							data.Append(",(int)(");
							CRunner.CMesharsher.TzorCode(ref place,false,data,true);
							data.Append(")");
							if(CRunner.nextWord(true,ref place).Value==",")
							{
								addType=",,";
								data.Append(",(int)(");
								CRunner.CMesharsher.TzorCode(ref place,false,data,true);
								data.Append(")");
								place.WordI++;
							}
						}
						data.Append("];\r\n");
						CRunner.CMesharsher.htArrays.Remove(strVar);
						// The recorded type shows the rank with commas: "String[]" for one size,
						// "String[,]" for two, "String[,,]" for three.
						CRunner.CMesharsher.htArrays.Add(strVar,"String["+addType+"]");						
						if(CRunner.CheckNextWord(place))
						{
							if(CRunner.nextWord(true,ref place).Value=="as")
							{
								string type=CRunner.nextWord(true,ref place).Value;
								char c=type[0];
								type=(c.ToString(CRunner.cul)).ToUpper(CRunner.cul)+type.Substring(1).ToLower(CRunner.cul);
								// For a name b with two sizes, "as double" turns b = new
								// string[...,...] into b = new System.Double[...,...] and records
								// Double[,].
								data.Remove(i1,6);data.Insert(i1,"System."+type);
								CRunner.CMesharsher.htArrays.Remove(strVar);
								CRunner.CMesharsher.htArrays.Add(strVar,type+"["+addType+"]");
								if(CRunner.CheckNextWord(place))
								{
									place.WordI++;
								}
								else break;
							}
						}
						else break;
					}
				}
				else
				{
					if(globals)
					{
						CRunner.CMesharsher.htLocals.Remove(strVar);
						CRunner.CMesharsher.htLocals.Add(strVar,0);
					}
					break;
				}
			}
		}
	}
}
