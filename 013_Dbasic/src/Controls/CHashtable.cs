/*
 * Gives script code a string-to-string table control, both when the interpreter runs a script and
 * when a script is translated into C# source. addHashtable and ShortAdd create a
 * CEnhancedHashtable under a lower-cased name in CRunner.htControls. Property later finds it there
 * by name and runs the member the script names, reading arguments with CRunner.RunCode and moving
 * the shared Place cursor word by word. Tzor and TzorProperty do the same jobs at translation
 * time, writing declarations and expression text into StringBuilders instead of touching a live
 * table. Their output mirrors the interpreter's results, such as lower-case "true" or "false".
 */
namespace Dbasic.Controls
{
    using Dbasic;
    using Dbasic.EnhancedControls;
    using Dbasic.KeyWords;
    using System;
    using System.Reflection;
    using System.Text;

    public class CHashtable : CControls, ITzorControl
    {
        public CHashtable(CRunner CRunner) : base(CRunner)
        {
        }

        /// <summary>
        /// Handles the statement that creates a table. It evaluates the name expression after the
        /// keyword as a string and lower-cases it with the runner's culture, so later lookups by
        /// lower-cased name match. It then registers a new table wrapped with this handler and
        /// returns the cursor one word past the end of the expression.
        /// </summary>
        public MethodReturn addHashtable(Place place, ref Locals locals)
        {
            place.WordI++;
            RunReturn returnS = this.CRunner.RunCode(place, true, true, ref locals);
            place = returnS.place;
            string propName = returnS.vString.ToLower(CRunner.cul);
            place.WordI++;
            CEnhancedHashtable hashtable = new CEnhancedHashtable(propName);
            this.CRunner.htControls.Add(propName, new WrapControl(hashtable, this));
            return new MethodReturn(place);
        }

        public override void AddRunTimeEvent(object sender, string name)
        {
        }

        /// <summary>
        /// Runs one member call on the table stored under name, which must already be in
        /// htControls. The member word is read right after the table name, and when assign is set
        /// one more word is skipped before the arguments. Member names are compared exactly as
        /// written, in lower case; an unknown member returns the cursor unchanged with no result.
        /// </summary>
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
            CEnhancedHashtable control = (CEnhancedHashtable) ((WrapControl) this.CRunner.htControls[name]).control;
            place.WordI++;
            string value = this.CRunner.nextWord(true, ref place).Value;
            if (assign)
                place.WordI++;
            RunReturn returnS;
            string input;
            string key;
            switch (value)
            {
                case "add":
                    // add and addorupdate require the current word to be an opening parenthesis
                    // and report an error on that line otherwise. Each argument is evaluated as a
                    // string, and the word after it, the separator or the closing parenthesis, is
                    // skipped.
                    if (this.CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                    {
                        this.CRunner.ThrowError("Missing \"(\".", place.LineI);
                    }
                    returnS = this.CRunner.RunCode(place, true, true, ref locals);
                    place = returnS.place;
                    place.WordI++;
                    key = returnS.vString;
                    returnS = this.CRunner.RunCode(place, true, true, ref locals);
                    place = returnS.place;
                    place.WordI++;
                    // Adding a key that already exists goes through CEnhancedHashtable.Add, which
                    // uses Hashtable.Add and so throws; addorupdate below replaces the value
                    // instead.
                    control.Add(key, returnS.vString);
                    break;

                case "addorupdate":
                    if (this.CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                    {
                        this.CRunner.ThrowError("Missing \"(\".", place.LineI);
                    }
                    returnS = this.CRunner.RunCode(place, true, true, ref locals);
                    place = returnS.place;
                    place.WordI++;
                    input = returnS.vString;
                    returnS = this.CRunner.RunCode(place, true, true, ref locals);
                    place = returnS.place;
                    place.WordI++;
                    control.AddOrUpdate(input, returnS.vString);
                    break;

                case "remove":
                    // With the skip done when assign is set, exactly one word is passed over after
                    // the member name before the key expression in either case.
                    if (!assign)
                    {
                        place.WordI++;
                    }
                    returnS = this.CRunner.RunCode(place, true, true, ref locals);
                    place = returnS.place;
                    place.WordI++;
                    // The bool result is turned into lower-case text, so scripts see "true" or
                    // "false"; the numeric part is 0.
                    return new MethodReturn(place, control.Remove(returnS.vString).ToString(CRunner.cul).ToLower(CRunner.cul), 0d);

                case "contains":
                    place.WordI++;
                    returnS = this.CRunner.RunCode(place, true, true, ref locals);
                    place = returnS.place;
                    place.WordI++;
                    return new MethodReturn(place, control.Contains(returnS.vString).ToString(CRunner.cul).ToLower(CRunner.cul), 0d);

                case "count":
                    return new MethodReturn(place, control.Count.ToString(CRunner.cul), 0d);

                case "clear":
                    control.Clear();
                    return new MethodReturn(place);

                case "item":
                    place.WordI++;
                    returnS = this.CRunner.RunCode(place, true, true, ref locals);
                    place = returnS.place;
                    input = returnS.vString;
                    place.WordI++;
                    // A missing key yields an empty string from Item rather than an error.
                    return new MethodReturn(place, control.Item(input), 0d);

                case "getkey":
                    place.WordI++;
                    // The index is evaluated as a number and cast to int, which truncates toward
                    // zero, so 2.9 reads position 2. Positions follow insertion order, and one
                    // outside 0 to Count-1 makes the ArrayList throw.
                    returnS = this.CRunner.RunCode(place, false, true, ref locals);
                    place = returnS.place;
                    place.WordI++;
                    return new MethodReturn(place, control.GetKey((int) returnS.vDouble), 0d);

                case "getvalue":
                    place.WordI++;
                    returnS = this.CRunner.RunCode(place, false, true, ref locals);
                    place = returnS.place;
                    place.WordI++;
                    return new MethodReturn(place, control.GetValue((int) returnS.vDouble), 0d);
            }
            return new MethodReturn(place);
        }

        /// <summary>
        /// Registers a table from a designer definition string. ArrayListGetProperties splits the
        /// string, only the name is used, and the position and size values are ignored. The name is
        /// lower-cased the same way as in addHashtable.
        /// </summary>
        public void ShortAdd(string s)
        {
            int left;
            int top;
            int width;
            int height;
            string name;
            string parent;
            CBuildDesigner.ArrayListGetProperties(s, out parent, out name, out left, out top, out width, out height);
            CEnhancedHashtable hashtable = new CEnhancedHashtable(name.ToLower(CRunner.cul));
            this.CRunner.htControls.Add(name.ToLower(CRunner.cul), new WrapControl(hashtable, this));
        }

        /// <summary>
        /// Writes the translated-program code for one table defined by s. The table's source file
        /// is queued in htAddCode only once, however many tables exist. The name gets a leading
        /// underscore and is lower-cased, so "MyTable" becomes "_mytable". That produces the field
        /// "CEnhancedHashtable _mytable = null;" in global and the construction and htControls
        /// registration lines in init.
        /// </summary>
        public void Tzor(StringBuilder global, StringBuilder init, string s)
        {
            if (!this.CRunner.CMesharsher.htAddCode.Contains("CEnhancedHashtable.cs"))
            {
                this.CRunner.CMesharsher.htAddCode.Add("CEnhancedHashtable.cs", null);
            }
            int left;
            int top;
            int width;
            int height;
            string name;
            string parent;
            CBuildDesigner.ArrayListGetProperties(s, out parent, out name, out left, out top, out width, out height);
            name = "_" + name.ToLower(CRunner.cul);
            // The old entry is removed first so the following Add does not meet an existing key.
            // The entry carries no live table, only this handler, because the table exists only in
            // the generated program.
            this.CRunner.htControls.Remove(name);
            this.CRunner.htControls.Add(name, new WrapControl(null, this));
            global.Append("CEnhancedHashtable " + name + " = null;\r\n");
            init.Append(name + " = new CEnhancedHashtable(\"" + name + "\");\r\n");
            init.Append("htControls.Add(\"" + name + "\"," + name + ");\r\n");
        }

        /// <summary>
        /// Translates one member call into C# expression text appended to data, moving the cursor
        /// the same way Property does so both stay aligned. Arguments are translated by TzorCode,
        /// and the word after each argument is skipped. A comma is written between the two
        /// arguments of add and addorupdate.
        /// </summary>
        public void TzorProperty(StringBuilder data, ref Place place, bool rString, string name, bool assign)
        {
            place.WordI++;
            string value = this.CRunner.nextWord(true, ref place).Value;
            if (assign)
                place.WordI++;
            switch (value)
            {
                case "add":
                    data.Append($"{name}.Add(");
                    this.CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                    place.WordI++;
                    data.Append(",");
                    this.CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                    data.Append(")");
                    place.WordI++;
                    return;

                case "addorupdate":
                    data.Append($"{name}.AddOrUpdate(");
                    this.CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                    place.WordI++;
                    data.Append(",");
                    this.CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                    data.Append(")");
                    place.WordI++;
                    return;

                case "remove":
                    if (!assign)
                    {
                        place.WordI++;
                    }
                    // Matches the interpreter: the bool from Remove is turned into lower-case
                    // text.
                    data.Append($"({name}.Remove(");
                    this.CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                    place.WordI++;
                    data.Append(")).ToString(cul).ToLower(cul)");
                    return;

                case "item":
                    // Item, GetKey and GetValue return strings. When a number is wanted (rString
                    // false), the call is wrapped in Double.Parse(..., cul); for example, item on
                    // table _t becomes Double.Parse(_t.Item(key),cul).
                    if (!rString)
                    {
                        data.Append("Double.Parse(");
                    }
                    place.WordI++;
                    data.Append($"{name}.Item(");
                    this.CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                    data.Append(")");
                    place.WordI++;
                    if (!rString)
                    {
                        data.Append(",cul)");
                    }
                    return;

                case "getkey":
                    if (!rString)
                    {
                        data.Append("Double.Parse(");
                    }
                    place.WordI++;
                    data.Append($"{name}.GetKey((int)");
                    // The index is translated as a numeric expression and cast with (int), just as
                    // the interpreter casts vDouble.
                    this.CRunner.CMesharsher.TzorCode(ref place, false, data, true);
                    data.Append(")");
                    place.WordI++;
                    if (!rString)
                    {
                        data.Append(",cul)");
                    }
                    return;

                case "getvalue":
                    if (!rString)
                    {
                        data.Append("Double.Parse(");
                    }
                    place.WordI++;
                    data.Append($"{name}.GetValue((int)");
                    this.CRunner.CMesharsher.TzorCode(ref place, false, data, true);
                    data.Append(")");
                    place.WordI++;
                    if (!rString)
                    {
                        data.Append(",cul)");
                    }
                    return;

                case "contains":
                    place.WordI++;
                    data.Append($"({name}.Contains(");
                    this.CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                    place.WordI++;
                    // Like remove, contains is lower-cased in compiled output, so it gives
                    // "true" or "false" as the interpreter does.
                    data.Append(")).ToString(cul).ToLower(cul)");
                    return;

                case "count":
                    // count is written as a double cast when a number is wanted and as
                    // culture-formatted text otherwise.
                    if (!rString)
                    {
                        data.Append($"(double){name}.Count");
                    }
                    else
                    {
                        data.Append($"{name}.Count.ToString(cul)");
                    }
                    return;

                case "clear":
                    data.Append($"{name}.Clear()");
                    return;
            }
        }
    }
}
