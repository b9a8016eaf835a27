/*
 * Lets a script create, read and change date-time picker controls, in one of two modes. In the
 * first mode the script runs directly. ShortAdd parses a designer description string into a
 * CEnhancedDateTime, registers it in CRunner.htControls under its lowercased name and hooks the
 * events that have matching subs. Property then runs reads and assignments against that live
 * control. In the second mode, Tzor and TzorProperty write C# source text instead: field
 * declarations, initialization statements and property expressions for the same control. Event
 * handlers find the sub named after the control plus a suffix and start it with a "sender" local.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip;
using QuaneniaSoftware.SyntaxEditor;
using System.Text;

namespace Dbasic.Controls
{
    /// <summary>
    /// The code here keeps no fields of its own; all state sits in CRunner's tables and in the
    /// controls, so one instance can serve every date-time control.
    /// </summary>
    public class CDateTime : CControls, ITzorControl
    {
        public CDateTime(CRunner CRunner)
            : base(CRunner) { }

        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
            EnhancedControls.CEnhancedDateTime cln;
            RunReturn rr;
            // The entry must be a WrapControl whose control is a CEnhancedDateTime, as ShortAdd
            // registers it; any other kind makes the cast throw.
            WrapControl wc = (WrapControl)CRunner.htControls[name];
            cln = (EnhancedControls.CEnhancedDateTime) wc.control;

            // Steps past the current word so that nextWord returns the property name.
            place.WordI++;
            Word word = CRunner.nextWord(true,ref place);
            string str = word.Value;
            // An assignment skips one more word before RunCode evaluates the right-hand side.
            if(assign) place.WordI++;
            switch (str)
            {
                #region format
                case "format":
                    if (assign)
                    {
                        // Passing true here pairs with reading rr.vString, while the numeric
                        // properties pass false and read rr.vDouble. The place RunCode returns is
                        // copied back so the caller resumes after the expression.
                        rr = CRunner.RunCode(place, true, true, ref locals);
                        place = rr.place;
                        cln.dateFormat = rr.vString;
                        // Refresh repaints the control so the new format shows at once.
                        cln.Refresh();
                        return new MethodReturn(place);
                    }
                    else
                        return new MethodReturn(place, cln.dateFormat, 0);
                #endregion
                #region value
                case "value":
                    if (assign)
                    {
                        // The value travels as a tick count held in a double; the cast to long
                        // drops any fraction before the DateTime is built.
                        rr = CRunner.RunCode(place, false, true, ref locals);
                        place = rr.place;
                        cln.Value = new DateTime((long)rr.vDouble);
                        return new MethodReturn(place);
                    }
                    else
                        return new MethodReturn(place, cln.Value.Ticks.ToString(), 0);
                #endregion
                #region firstday
                case "firstday":
                    if (assign)
                    {
                        rr = CRunner.RunCode(place, false, true, ref locals);
                        place = rr.place;
                        // Scripts count the first day from 1 and the picker from 0. Assigning 1
                        // stores 0, and a read adds 1 back, giving 1.
                        cln.m_dayPicker.firstDay = (int)rr.vDouble - 1;
                        return new MethodReturn(place);
                    }
                    else
                        return new MethodReturn(place, (cln.m_dayPicker.firstDay + 1).ToString(), 0);
                #endregion
                #region daysstring
                case "daysstring":
                    if (assign)
                    {
                        rr = CRunner.RunCode(place, true, true, ref locals);
                        place = rr.place;
                        cln.m_dayPicker.dow = rr.vString;
                        return new MethodReturn(place);
                    }
                    else
                        return new MethodReturn(place, cln.m_dayPicker.dow, 0);
                #endregion
                #region todaystring
                case "todaystring":
                    if (assign)
                    {
                        rr = CRunner.RunCode(place, true, true, ref locals);
                        place = rr.place;
                        cln.m_dayPicker.todayString = rr.vString;
                        return new MethodReturn(place);
                    }
                    else
                        return new MethodReturn(place, cln.m_dayPicker.todayString, 0);
                #endregion
                default:
                    // Other names fall through to the shared properties, except "text", which is
                    // excluded. An unmatched name returns the place with no value and raises no
                    // error, whereas TzorProperty throws in that case.
                    if(str!="text" && CRunner.htSharedProperties.Contains(str))
                        return CRunner.SharedProperties(cln, str, ref place, assign, ref locals);
                    return new MethodReturn(place);
            }
        }

        private void AddEvents(EnhancedControls.CEnhancedDateTime cln)
        {
            // A handler is attached only when a sub of the matching name exists, so the lookup in
            // the handler finds an entry. The names are lowercased by ShortAdd, so the sub keys
            // must match that case.
            if (CRunner.htSubs.Contains(cln.name + "_dropdown"))
                cln.DropDown += new EventHandler(DropDown);
            // CloseUp is tied to the "_close" suffix, not "_closeup".
            if (CRunner.htSubs.Contains(cln.name + "_close"))
                cln.CloseUp += new EventHandler(_Close);           
            if (CRunner.htSubs.Contains(cln.name + "_valuechanged"))
                cln.ValueChanged += new EventHandler(ValueChanged);            
        }

        /// <summary>
        /// Attaches a handler on request at run time. The name "valuechanged" wires ValueChanged,
        /// which then runs the name_valuechanged sub.
        /// </summary>
        public override void AddRunTimeEvent(object sender, string name)
        {
            // Unlike AddEvents, this does not check that the sub exists. Each call adds one more
            // subscription, so the sub then runs once per subscription. Unrecognized names attach
            // nothing.
            EnhancedControls.CEnhancedDateTime cln = (EnhancedControls.CEnhancedDateTime)sender;
            switch (name)
            {
                case "dropdown":
                    cln.DropDown += new EventHandler(DropDown);
                    break;
                case "close":
                    cln.CloseUp += new EventHandler(_Close);
                    break;
                case "valuechanged":
                    cln.ValueChanged += new EventHandler(ValueChanged);
                    break;
            }
        }

        private void DropDown(object sender, EventArgs e)
        {
            EnhancedControls.CEnhancedDateTime cln = (EnhancedControls.CEnhancedDateTime)sender;
            // Every handler gets a new local table holding "sender" set to the control's name, so
            // the sub can tell which control fired and no locals carry over between events.
            Place place = (Place)CRunner.htSubs[cln.name + "_dropdown"];
            Hashtable hLocalVars = new Hashtable();
            hLocalVars.Add("sender", cln.name);
            CRunner.StartSub(place, hLocalVars);
        }

        private void _Close(object sender, EventArgs e)
        {
            EnhancedControls.CEnhancedDateTime cln = (EnhancedControls.CEnhancedDateTime)sender;
            Place place = (Place)CRunner.htSubs[cln.name + "_close"];
            Hashtable hLocalVars = new Hashtable();
            hLocalVars.Add("sender", cln.name);
            CRunner.StartSub(place, hLocalVars);
        }

        private void ValueChanged(object sender, EventArgs e)
        {
            EnhancedControls.CEnhancedDateTime cln = (EnhancedControls.CEnhancedDateTime)sender;
            Place place = (Place)CRunner.htSubs[cln.name + "_valuechanged"];
            Hashtable hLocalVars = new Hashtable();
            hLocalVars.Add("sender", cln.name);
            CRunner.StartSub(place, hLocalVars);
        }

        public void ShortAdd(string s)
        {
            // Builds a live control from the description string s, then attaches it to its parent
            // and wires its events.
            EnhancedControls.CEnhancedDateTime cln = new EnhancedControls.CEnhancedDateTime();
            float fontsize;
            int left, top, width, height;
            string name, parentname;
            Color color, fontcolor;
            bool enabled, visible;
            string _format;
            CBuildDesigner.DateTimeGetProperties(s, out parentname, out name, out left, out top, out width, out height, out _format, out color, out fontcolor, out enabled, out visible,out fontsize);

            cln.name = name.ToLower(CRunner.cul);
            cln.Left = left; cln.Top = top;
            cln.Width = width; cln.Height = height;
            cln.BackColor = color;
            cln.ForeColor = fontcolor;
            // The description carries no date, so the control starts at the current time.
            cln.Value = DateTime.Now;
            cln.dateFormat = _format;
            cln.Enabled = enabled;
            cln.Visible = visible;
            // Keeps the current font face and style and takes only the size from the description.
            cln.Font = new Font(cln.Font.Name, fontsize, cln.Font.Style);
            // Hashtable.Add throws ArgumentException when the name is already registered. The
            // parent must be in htControls before this lookup, or the cast fails.
            CRunner.htControls.Add(cln.name, new WrapControl(cln, this));
            Control ctrl = (Control)((WrapControl)CRunner.htControls[parentname]).control;
            ctrl.Controls.Add(cln);
            AddEvents(cln);
        }

        public void Tzor(StringBuilder global, StringBuilder init, string s)
        {
            // The Contains check registers the key "DateTimePicker.cs" once, so a second date-time
            // control does not make Add throw.
            if (!CRunner.CMesharsher.htAddCode.Contains("DateTimePicker.cs"))
                CRunner.CMesharsher.htAddCode.Add("DateTimePicker.cs", null);

            float fontsize;
            int left, top, width, height;
            string name, parentname;
            Color color, fontcolor;
            bool enabled, visible;
            string _format;
            CBuildDesigner.DateTimeGetProperties(s, out parentname, out name, out left, out top, out width, out height, out _format, out color, out fontcolor, out enabled, out visible,out fontsize);

            // The name is lowercased and prefixed with an underscore, so "Date1" becomes "_date1".
            name = "_" + name.ToLower(CRunner.cul);
            // Remove before Add replaces any earlier entry, so repeating the call does not throw.
            // The WrapControl holds null because no live control exists in this mode.
            CRunner.htControls.Remove(name);
            CRunner.htControls.Add(name, new WrapControl(null, this));
            // The declaration goes into global and the setup statements go into init. For left =
            // 10 the init text gains "_date1.Left = 10;".
            global.Append("CEnhancedDateTime " + name + " = null;\r\n");
            init.Append(name + " = new CEnhancedDateTime(this);\r\n");
            init.Append(name + ".name = \"" + name + "\";\r\n");
            init.Append(name + ".Left = " + left.ToString(CRunner.cul) + ";\r\n");
            init.Append(name + ".Top = " + top.ToString(CRunner.cul) + ";\r\n");
            init.Append(name + ".Width = " + width.ToString(CRunner.cul) + ";\r\n");
            init.Append(name + ".Height = " + height.ToString(CRunner.cul) + ";\r\n");
            // The format is emitted as a verbatim string literal, so backslashes in it are not
            // read as escapes.
            init.Append(name + ".dateFormat = @\"" + _format + "\";\r\n");
            init.Append(name + ".Value = DateTime.Now;\r\n");
            // ToArgb packs the color into one int, and the generated Color.FromArgb call unpacks
            // it.
            init.Append(name + ".BackColor = Color.FromArgb(" + color.ToArgb().ToString(CRunner.cul) + ");\r\n");
            init.Append(name + ".ForeColor = Color.FromArgb(" + fontcolor.ToArgb().ToString(CRunner.cul) + ");\r\n");
            // bool.ToString gives "True" or "False"; lowercasing turns these into the C# literals
            // true and false.
            init.Append(name + ".Enabled = " + enabled.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
            init.Append(name + ".Visible = " + visible.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
            init.Append(name + ".Font = new Font(" + name + ".Font.Name,(float)" + fontsize.ToString(CRunner.cul) + "," + name + ".Font.Style);\r\n");
            init.Append(name + ".AddEvents();\r\n");
            // The parent is referenced as an underscore plus parentname as parsed, matching the
            // naming used for generated fields.
            init.Append("_" + parentname + ".Controls.Add(" + name + ");\r\n");
            init.Append("htControls.Add(\"" + name + "\"," + name + ");\r\n");
        }

        /// <summary>
        /// Handles the same property names as Property, but appends C# text to data instead of
        /// executing. rString says whether the surrounding expression needs a string.
        /// </summary>
        public void TzorProperty(StringBuilder data, ref Place place, bool rString, string name, bool assign)
        {
            place.WordI++;
            Word word = CRunner.nextWord(true, ref place);
            string str = word.Value;
            if (assign) place.WordI++;
            switch (str)
            {
                #region format
                case "format":
                    if (assign)
                    {
                        // The braces make the assignment and the Refresh call a single statement.
                        data.Append("{" + name + ".dateFormat=");
                        CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                        data.Append(";" + name + ".Refresh();}");
                    }
                    else
                        if (rString)
                            data.Append(name + ".dateFormat");
                        else
                            data.Append("double.Parse(" + name + ".dateFormat,cul)");
                    break;
                #endregion
                #region value
                case "value":
                    if (assign)
                    {
                        // For an expression E this emits "_date1.Value = new DateTime((long)(E))".
                        data.Append(name + ".Value = new DateTime((long)(");
                        CRunner.CMesharsher.TzorCode(ref place, false, data, true);
                        data.Append("))");
                    }
                    else
                    {
                        // A numeric read yields "(double)_date1.Value.Ticks"; a string read yields
                        // "_date1.Value.Ticks.ToString(cul)".
                        if (!rString)
                            data.Append("(double)");
                        data.Append(name + ".Value.Ticks");
                        if (rString)
                            data.Append(".ToString(cul)");
                    }
                    break;
                #endregion
                #region firstday
                case "firstday":
                    if (assign)
                    {
                        data.Append(name + ".m_dayPicker.firstDay = (int)(");
                        CRunner.CMesharsher.TzorCode(ref place, false, data, true);
                        // The "-1" follows the closing parenthesis, so an expression of 1 produces
                        // (int)(1)-1, which is 0.
                        data.Append(")-1");
                    }
                    else
                    {
                        if (!rString)
                            data.Append("(double)");
                        data.Append("(" + name + ".m_dayPicker.firstDay + 1)");
                        if (rString)
                            data.Append(".ToString(cul)");
                    }
                    break;
                #endregion
                #region daysstring
                case "daysstring":
                    if (assign)
                    {
                        data.Append(name + ".m_dayPicker.dow=");
                        CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                    }
                    else
                        if (rString)
                            data.Append(name + ".m_dayPicker.dow");
                        else
                            data.Append("double.Parse(" + name + ".m_dayPicker.dow,cul)");
                    break;
                #endregion
                #region todaystring
                case "todaystring":
                    if (assign)
                    {
                        data.Append(name + ".m_dayPicker.todayString=");
                        CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                    }
                    else
                        if (rString)
                            data.Append(name + ".m_dayPicker.todayString");
                        else
                            data.Append("double.Parse(" + name + ".m_dayPicker.todayString,cul)");
                    break;
                #endregion
                default:
                    // Unlike Property, an unknown name here throws, which stops code generation.
                    if(str!="text" && CRunner.htSharedProperties.Contains(str))
                        CRunner.CMesharsher.SharedProperties(str, data, ref place, rString, name, assign);
                    else
                        throw new Exception("Unknown property.");
                    break;
            }
        }
    }
}
