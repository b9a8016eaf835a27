/*
 * Implements an image-list object for the interpreted language: at run time it is an ArrayList of
 * Bitmaps stored in CRunner.htControls, and at build time it is C# source text that creates the
 * same list. addImageList and ShortAdd create and register a list. Property then serves each
 * interpreted member access (add, item, width and so on) by moving a Place cursor through the
 * tokenized line. Tzor emits the declaration and initialization of a designer-defined list, and
 * TzorProperty emits the C# expression for each member, so token skipping in Property and
 * TzorProperty must stay in step.
 */
using System;
using System.Text;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Dbasic.Other;
using Dbasic.KeyWords;

namespace Dbasic.Controls
{
	public class CImageList : CControls, ITzorControl
	{
		public CImageList(CRunner CRunner) : base(CRunner)
		{
		}

		/// <summary>
		/// Reads the member name in lowercase after skipping one token; an assignment skips one
		/// more token before the switch. The returned MethodReturn carries the place after every
		/// consumed token, and an unrecognised member yields a default MethodReturn.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			WrapControl wc = (WrapControl)CRunner.htControls[name];
#pragma warning disable 168
			ArrayList al = (ArrayList)wc.control;
#pragma warning restore 168
			int e;
			place.WordI++;
			string sProperty = CRunner.nextWord(true, ref place).Value;
#pragma warning disable 168
			RunReturn rt;
#pragma warning restore 168
			if (assign) place.WordI++;
			switch (sProperty)
			{
				case "add":
					{
						Word w = CRunner.GetWord(place.LineI, place.WordI);
						if (w.Value != "(") CRunner.ThrowError("Missing \"(\".", place.LineI);
						// Evaluates one string argument (STRING is true) and turns it into a
						// Bitmap; the WordI++ afterwards steps over the token that ends the
						// argument.
						rt = CRunner.RunCode(place, true, true, ref locals);
						place = rt.place;
						place.WordI++;
						al.Add(CRunner.BitmapFromString(rt.vString));
					}
					return new MethodReturn(place);

				case "insert":
					{
						Word w = CRunner.GetWord(place.LineI, place.WordI);
						if (w.Value != "(") CRunner.ThrowError("Missing \"(\".", place.LineI);
						// The index is evaluated numerically and cast, so 2.9 becomes 2;
						// ArrayList.Insert throws for an index below 0 or above Count, and an
						// index equal to Count appends.
						rt = CRunner.RunCode(place, false, true, ref locals);
						place = rt.place;
						place.WordI++;
						e = (int)rt.vDouble;
						rt = CRunner.RunCode(place, true, true, ref locals);
						place = rt.place;
						place.WordI++;

						al.Insert(e, CRunner.BitmapFromString(rt.vString));
					}
					return new MethodReturn(place);

				case "count":
					// Count takes no arguments, so place is returned unchanged and the number is
					// formatted with CRunner.cul.
					return new MethodReturn(place, al.Count.ToString(CRunner.cul), 0);

				case "removeat":
					{
						Word w = CRunner.GetWord(place.LineI, place.WordI);
						if (w.Value != "(") CRunner.ThrowError("Missing \"(\".", place.LineI);
						rt = CRunner.RunCode(place, false, true, ref locals);
						place = rt.place;
						place.WordI++;
						// The truncated index must lie in 0..Count-1, or ArrayList.RemoveAt
						// throws.
						al.RemoveAt((int)rt.vDouble);
					}
					return new MethodReturn(place);

				case "clear":
					al.Clear();
					return new MethodReturn(place);

				case "item":
					// On assignment the index is evaluated straight from place, then two tokens
					// are skipped before the string value that becomes the new Bitmap.
					if (assign)
					{
						rt = CRunner.RunCode(place, false, true, ref locals);
						place = rt.place;
						int iVar = (int)rt.vDouble;

						place.WordI++;
						place.WordI++;

						rt = CRunner.RunCode(place, true, true, ref locals);
						place = rt.place;

						al[iVar] = CRunner.BitmapFromString(rt.vString);

					}
					else
					{
						place.WordI++;
						rt = CRunner.RunCode(place, false, true, ref locals);
						place = rt.place;
						int iVar = (int)rt.vDouble;
						place.WordI++;

						CRunner.returnObject = al[iVar];

						// The Bitmap itself goes out through CRunner.returnObject, while the
						// returned text is a reference such as "~icons.2" for name "icons" and
						// index 2.
						return new MethodReturn(place, "~" + name + "." + iVar.ToString(CRunner.cul), 0);

					}

					return new MethodReturn(place);

				case "pixel":
					place.WordI++;
					rt = CRunner.RunCode(place, false, true, ref locals);
					place = rt.place;
					// Only the index is evaluated here; Cform.GetPixel receives the Bitmap and the
					// place, reads the remaining arguments and builds the result.
					return CRunner.Cform.GetPixel((Bitmap)al[(int)rt.vDouble], place, ref locals);

				case "width":
					place.WordI++;
					rt = CRunner.RunCode(place, false, true, ref locals);
					place = rt.place;
					place.WordI++;
					// Width and height return the Bitmap's pixel size as culture-formatted text;
					// the index is truncated in the same way as insert.
					return new MethodReturn(place, ((Bitmap)al[(int)rt.vDouble]).Width.ToString(CRunner.cul), 0);

				case "height":
					place.WordI++;
					rt = CRunner.RunCode(place, false, true, ref locals);
					place = rt.place;
					place.WordI++;
					return new MethodReturn(place, ((Bitmap)al[(int)rt.vDouble]).Height.ToString(CRunner.cul), 0);

			}
			return new MethodReturn();
		}
		/// <summary>
		/// Image lists hook no run-time events, so this override does nothing.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string name)
		{

		}
		/// <summary>
		/// Evaluates one string argument as the list name and stores it lowercased; Hashtable.Add
		/// throws if that name is already registered.
		/// </summary>
		public MethodReturn addImageList(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn rt = CRunner.RunCode(place, true, true, ref locals);
			place = rt.place;
			string sName = rt.vString.ToLower(CRunner.cul);
			place.WordI++;

			var al = new ArrayList();
			CRunner.htControls.Add(sName, new WrapControl(al, this));

			return new MethodReturn(place);
		}

		/// <summary>
		/// Builds a list from a designer description and fills it with one Bitmap per image string.
		/// It registers the list under the name ImageListGetProperties returns third, lowercased
		/// and without a "_" prefix.
		/// </summary>
		public void ShortAdd(string s)
		{
			var al = new ArrayList();

			int tileWidth;
			int tileHeight;
			int resizeWidth;
			int resizeHeight;
			string[] strImages;

			string sName;
			string parentName;

			CBuildDesigner.ImageListGetProperties(s, out sName, out parentName, out tileWidth, out tileHeight, out resizeWidth, out resizeHeight, out strImages);


			foreach (string img in strImages)
			{
				al.Add(CRunner.BitmapFromString(img));
			}

			CRunner.htControls.Add(parentName.ToLower(CRunner.cul), new WrapControl(al, this));
		}
		/// <summary>
		/// Registers a WrapControl with a null control under "_" plus the lowercased name, removing
		/// any older entry first so Add cannot throw. It also appends a field declaration to global
		/// and the filling code to init. For name "Icons" and image "a.bmp" it writes "ArrayList
		/// _icons = null;", then "_icons = new ArrayList();",
		/// "_icons.Add(Other.GetBitmapFromResource(@"b4p.a.bmp"));" and
		/// "htControls.Add("_icons",_icons);".
		/// </summary>
		public void Tzor(StringBuilder global, StringBuilder init, string s)
		{
			int tileWidth;
			int tileHeight;
			int resizeWidth;
			int resizeHeight;
			string[] strImages;

			string parentName;
			string sName;

			CBuildDesigner.ImageListGetProperties(s, out parentName, out sName, out tileWidth, out tileHeight, out resizeWidth, out resizeHeight, out strImages);


			sName = "_" + sName.ToLower(CRunner.cul);

			CRunner.htControls.Remove(sName);
			CRunner.htControls.Add(sName, new WrapControl(null, this));

			global.Append("ArrayList " + sName + " = null;\r\n");
			init.Append(sName + " = new ArrayList();\r\n");

			foreach (string img in strImages)
			{
				// Each image name is recorded once in lowercase, so lists that share an image
				// cannot cause a duplicate-key exception.
				if (!CRunner.CMesharsher.htEmbeddedImages.Contains(img.ToLower(CRunner.cul)))
					CRunner.CMesharsher.htEmbeddedImages.Add(img.ToLower(CRunner.cul), null);

				init.Append(sName + ".Add(Other.GetBitmapFromResource(@\"b4p." + img + "\"));\r\n");

			}

			init.Append("htControls.Add(\"" + sName + "\"," + sName + ");\r\n");
		}

		/// <summary>
		/// Mirrors Property but appends C# text to data instead of running it. rString asks for a
		/// string result (".ToString(cul)") instead of a "(double)" cast, and every WordI++ must
		/// match Property's.
		/// </summary>
		public void TzorProperty(StringBuilder data, ref Place place, bool rString, string name, bool assign)
		{
			place.WordI++;
			string sProperty = CRunner.nextWord(true, ref place).Value;
			if (assign) place.WordI++;
			switch (sProperty)
			{
				case "add":

					data.Append(name + ".Add(Other.GetBitmapFromString(");
					using (new ForceObject())
					{
						CRunner.CMesharsher.TzorCode(ref place, true, data, true);
					}
					data.Append("))");
					place.WordI++;

					return;

				case "insert":

					// For index i and value s this emits
					// "name.Insert((int)(i),Other.GetBitmapFromString(s))".
					data.Append(name + ".Insert((int)(");
					CRunner.CMesharsher.TzorCode(ref place, false, data, true);
					using (new ForceObject())
					{
						data.Append("),Other.GetBitmapFromString(");
						place.WordI++;
						CRunner.CMesharsher.TzorCode(ref place, true, data, true);
					}
					data.Append("))");

					place.WordI++;
					return;

				case "count":

					if (rString)
					{
						data.Append(name + ".Count.ToString(cul)");
						return;
					}
					else
					{
						data.Append("(double)" + name + ".Count");
						return;
					}

				case "removeat":
					{
						data.Append(name + ".RemoveAt((int)(");
						CRunner.CMesharsher.TzorCode(ref place, false, data, true);
						place.WordI++;
						data.Append("))");
					}
					return;
				case "clear":

					data.Append(name + ".Clear()");
					return;

				case "item":

					if (assign)
					{
						data.Append(name + "[(int)(");
						CRunner.CMesharsher.TzorCode(ref place, false, data, true);
						data.Append(")] = ");
						place.WordI++;
						place.WordI++;
						using (new ForceObject())
						{
							CRunner.CMesharsher.TzorCode(ref place, true, data, true);
						}
					}
					else
					{
						place.WordI++;
						data.Append(name + "[(int)(");
						CRunner.CMesharsher.TzorCode(ref place, false, data, true);
						data.Append(")]");
						place.WordI++;
					}

					return;

				case "pixel":
					// The "(double)" prefix goes before the whole expression, so it also covers
					// the text TzorGetPixel appends.
					if (!rString) data.Append("(double)");
					place.WordI++;
					data.Append("((Bitmap)" + name + "[(int)(");
					CRunner.CMesharsher.TzorCode(ref place, false, data, true);
					data.Append(")])");
					CRunner.Cform.TzorGetPixel(data, ref place);

					if (rString)
						data.Append(".ToString(cul)");

					return;

				case "width":
					place.WordI++;
					if (!rString) data.Append("(double)");
					data.Append("((Bitmap)" + name + "[(int)(");
					CRunner.CMesharsher.TzorCode(ref place, false, data, true);
					data.Append(")]).Width");
					place.WordI++;

					if (rString)
						data.Append(".ToString(cul)");

					return;

				case "height":
					place.WordI++;
					if (!rString) data.Append("(double)");
					data.Append("((Bitmap)" + name + "[(int)(");
					CRunner.CMesharsher.TzorCode(ref place, false, data, true);
					data.Append(")]).Height");
					place.WordI++;
					if (rString)
						data.Append(".ToString(cul)");
					return;

			}

		}

	}
}
