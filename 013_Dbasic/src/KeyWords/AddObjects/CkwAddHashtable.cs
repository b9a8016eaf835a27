/*
 * Handles the keyword that creates a hashtable. When interpreting, it passes the work to
 * CRunner.CHashtable.addHashtable and keeps only the returned position; when generating code, it
 * calls AddCollection with CEnhancedHashtable.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.AddObjects
{
	public class CkwAddHashtable : CkeyWords
	{
		public CkwAddHashtable(CRunner CRunner) : base(CRunner)
		{

		}


		#region CkeyWords Members

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return new MethodReturn(CRunner.CHashtable.addHashtable(place,ref locals).place);
		}

		#endregion

		#region CkeyWords Members


		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			AddCollection("CEnhancedHashtable",data,ref place,rString,CRunner);
		}
		/// <summary>
		/// Records "&lt;type&gt;.cs" in htAddCode once. It then emits a block that constructs type
		/// with "_" plus the lowercased name expression and registers it under btn.propName. Remove
		/// runs before Add so that re-creating replaces the entry. One word is skipped before the
		/// expression and one after it.
		/// </summary>
		public static void AddCollection(string type, StringBuilder data, ref Place place, bool rString,CRunner CRunner)
		{
			if (!CRunner.CMesharsher.htAddCode.Contains(type+".cs"))
				CRunner.CMesharsher.htAddCode.Add(type+".cs",null);
			data.Append("{\r\n");
			place.WordI+=1;
			data.Append(type+" btn = new "+type+"(");
			data.Append("\"_\"+(");
			CRunner.CMesharsher.TzorCode(ref place,true,data, true);
			data.Append(").ToLower(cul));\r\n");
			data.Append(";\r\nhtControls.Remove(btn.propName);\r\n");
			data.Append("htControls.Add(btn.propName,btn);\r\n");
			data.Append("}\r\n");
			place.WordI+=1;
		}
		#endregion
	}
}
